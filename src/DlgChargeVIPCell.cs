//////////////////////////////////////////////////////////////////////////
// VIP 充值单元
using UnityEngine;
using UEUI;

/// <summary>
/// One privilege row, drawn with one of two layouts. RootObj0 is used for rows that are not open
/// (page 0). RootObj is used for open rows, which switch between a reached view and a not-reached
/// view.
/// </summary>
public class DlgChargeVIPCell : DlgGridCell
{

	public GameObject		RootObj0;
	public GameObject		RootObj;

	public GameObject		HaveGotObj;
	public GameObject		HaventGotObj;

	public GameObject		GiftObj;
	public GameObject		OtherObj;

	public GameObject		HaveBoughtObj;
	public GameObject		HaventBoughtObj;

	public UISprite			BgSprite;

	public UISprite			LevelLabel0;
	public UILabel			PriDescLabel0;
	public UILabel			PriNameLabel0;
	public GameObject		IcoRecommand0;


	public UILabel			PriDescLabel;
	public UILabel			PriNameLabel;
	public GameObject		IcoRecommand;
	public UISprite			LevelLabelOther;

	public UILabel			PriNameLabelNtGot;
	public UISprite			LevelLabelNtGot;
	public UILabel			PriDescLabelNtGot;

	public void Init(DlgChargeVIP.ChargeVipData data,int index)
	{
		// If either root is unassigned, nothing in the cell is updated.
		if(RootObj0 == null || RootObj == null)
			return ;
		if (data.open)
		{
			RootObj0.SetActive(false);
			RootObj.SetActive(true);

			if (PriDescLabel != null)
			{
				PriDescLabel.text = data.vipPriDesc;
			}

			if (PriNameLabel != null)
			{
				PriNameLabel.text = data.vipPriName;
			}
			
			if (IcoRecommand != null)
			{
				IcoRecommand.SetActive(data.isRecommand > 0 ? true : false);
			}
			
			if(HaveGotObj != null && HaventGotObj != null)
			{
				if(data.isReached)
				{
					HaveGotObj.SetActive(true);
					HaventGotObj.SetActive(false);
					
					// On a reached page, the first row shows the gift block with its claimed or
					// unclaimed state. The other rows show a level sprite instead.
					if(index == 0)
					{
						GiftObj.SetActive(true);
						OtherObj.SetActive(false);
						
						if(data.isBought)
						{
							HaveBoughtObj.SetActive(true);
							HaventBoughtObj.SetActive(false);
						}
						else
						{
							HaveBoughtObj.SetActive(false);
							HaventBoughtObj.SetActive(true);
						}
					}
					else
					{
						GiftObj.SetActive(false);
						OtherObj.SetActive(true);
						if(LevelLabelOther != null)
						{
							// The sprite name comes from UIUtility.GetIconName for the row's own
							// vipLevel cast to uint.
							UEUITools.SetSpriteName(LevelLabelOther,  UIUtility.GetIconName((uint)data.vipLevel),UEUITools.SpriteSetType.None);
						}
					}
					
				}
				else
				{
					// Unreached pages show name, level sprite and description in the separate
					// not-reached widgets.
					HaveGotObj.SetActive(false);
					HaventGotObj.SetActive(true);

					if(PriNameLabelNtGot != null)
					{
						PriNameLabelNtGot.text = data.vipPriName;
					}
					
				
					if (LevelLabelNtGot != null)
					{ 
						UEUITools.SetSpriteName(LevelLabelNtGot, UIUtility.GetIconName((uint)data.vipLevel),UEUITools.SpriteSetType.None);
					}
					
					if(PriDescLabelNtGot != null)
					{
						PriDescLabelNtGot.text = data.vipPriDesc;
					}
				}
			}

		}
		else
		{

			RootObj0.SetActive(true);
			RootObj.SetActive(false);

			if (LevelLabel0 != null)
			{ 
				UEUITools.SetSpriteName(LevelLabel0, UIUtility.GetIconName((uint)data.vipLevel),UEUITools.SpriteSetType.None);
			}

			if (PriDescLabel0 != null)
			{
				PriDescLabel0.text = data.vipPriDesc;
			}
			
			if (PriNameLabel0 != null)
			{
				PriNameLabel0.text = data.vipPriName;
			}
			
			if (IcoRecommand0 != null)
			{
				IcoRecommand0.SetActive(data.isRecommand > 0 ? true : false);
			}
			
		}
		
		// The background sprite name comes from icoRecommand in every layout. It is grayed when
		// isGray is false: at VIP 5, rows on page 7 and above are grayed.
		if(BgSprite != null)
		{
			UEUITools.SetSpriteName(BgSprite, data.icoRecommand, UEUITools.SpriteSetType.None);
			if(!data.isGray)
			{
				BgSprite.SetGray(true);
			}
			else
			{
				BgSprite.SetGray(false);
			}
		}
		
	}
};
