/**
 * 
 * 兑换类型显示管理
 * 
 **/ 
using UnityEngine;

/// <summary>
/// Displays the header of one exchange currency type: its name, its icon, and the player's current
/// balance in that currency.
/// </summary>
public class DlgExchangeType : DlgChild {
	//点卡数量
	public UILabel NameLabel;
	public UILabel MoneyLabel;

	//货币
	public GameObject MoneyNode;
	public GameObject ItemNode;

	public UISprite Icon;
	public UISprite Icon1;

	private UIDataExchange mConfig;

	/// <summary>
	/// Must run before Refresh, because Refresh reads mConfig without a null check. Both Icon and
	/// Icon1 get the same sprite. MoneyNode is always hidden and ItemNode always shown here,
	/// whatever the token type.
	/// </summary>
	public void SetConfig(UIDataExchange config){
		mConfig = config;

		if (NameLabel != null) {
			NameLabel.text = mConfig.name;
		}
		
		if (Icon != null) {
			UEUITools.SetSpriteName(Icon, mConfig.icon);
		}
		
		if (Icon1 != null) {
			UEUITools.SetSpriteName(Icon1, mConfig.icon);
		}

		if(MoneyNode != null){
			MoneyNode.SetActive(false);
		}
		if(ItemNode != null){
			ItemNode.SetActive(true);
		}
	}

	/// <summary>
	/// Chooses where the balance comes from by token_type. For item and friendship types,
	/// MoneyLabel is left unchanged.
	/// </summary>
	public void Refresh(){
		// Cash uses the treasure's total cash string, while non-bound cash uses its money string.
		if (mConfig.token_type == (int)EXCHANGE_CONFIG.TOKEN_TYPE.TOKEN_TYPE_CASH) {
			if (MoneyLabel != null) {
				
				UEHostTreasure treasure = UEGlobal.GetHostTreasure ();
				if (treasure != null) {
					MoneyLabel.text = treasure.GetTotalCashStr();
				}
			}
		} else if(mConfig.token_type == (int)EXCHANGE_CONFIG.TOKEN_TYPE.TOKEN_TYPE_CASH_NOBIND){
			if (MoneyLabel != null) {
				UEHostTreasure treasure = UEGlobal.GetHostTreasure ();
				if (treasure != null) {
					MoneyLabel.text = treasure.GetMoneyStr();
				}
			}
		}else if(mConfig.token_type == (int)EXCHANGE_CONFIG.TOKEN_TYPE.TOKEN_TYPE_ITEM){
			
		}else if(mConfig.token_type == (int)EXCHANGE_CONFIG.TOKEN_TYPE.TOKEN_TYPE_POINT){
			// For point tokens, the balance is the pack count of the item whose id is token_id.
			// The value is cast to uint for the lookup.
			if (MoneyLabel != null) {
				UEHostPackSet pkgSet = UEGlobal.GetHostPackSet();
				if (pkgSet != null) {
					MoneyLabel.text = pkgSet.GetItemNum((uint)mConfig.token_id, true).ToString();
				}
			}
		}else if(mConfig.token_type == (int)EXCHANGE_CONFIG.TOKEN_TYPE.TOKEN_TYPE_FIRENDSHIP){
		
		}else if(mConfig.token_type == (int)EXCHANGE_CONFIG.TOKEN_TYPE.TOKEN_TYPE_STORE_EXP){
			// For store-exp tokens, the balance is the host player's StoreExp.
			if (MoneyLabel != null) {
				UEHostPlayer player = UEGlobal.GetHostPlayer();
				if (player != null) {
					MoneyLabel.text = player.StoreExp.ToString();
				}
			}
		}
	}
}
