/*
 * Base dialog for a league activity push with two buttons. Init stores the ready flag, line, map
 * and position, and shows the gray button when not ready or the gold button when ready. Subclasses
 * decide authority: with it, either button calls ChooseTarget; without it, gray shows a notice
 * while gold starts navigation to the stored position.
 */
using UnityEngine;
using BelraVex;
using GNET.Common;
using GNET.Rpcdata;
using GNET.GameLeagueCS2;

public abstract class DlgLeagueActivityPush : DlgPanel
{
	public DlgButton GrayBtn;

	public DlgButton GoldBtn;

	protected bool mIsReady = false;

	protected int mLine;

	protected int mMapID;

	protected Vector3 mPos;

	protected abstract bool HasAuthority();
	protected abstract void ChooseTarget();
	protected abstract void ShowNotify();
	public override void OnInit()
	{
		base.OnInit();
		if (GrayBtn != null)
		{
			GrayBtn.SetOnClickCallback(GrayBtnOnClick);
		}
		if (GoldBtn != null)
		{
			GoldBtn.SetOnClickCallback(ReadyBtnOnClick);
		}
	}

	void GrayBtnOnClick()
	{
		if (HasAuthority())
		{
			ChooseTarget();
		}
		else
		{
			ShowNotify();
		}
	}

    protected virtual void ReadyBtnOnClick()
	{
		if (HasAuthority())
		{
			ChooseTarget();
		}
		else
		{
			StartNavgate();
		}
	}

	public virtual void Init(bool isReady, int line, int mapID, Vector3 pos)
	{
		mIsReady = isReady;
		mLine = line;
		mMapID = mapID;
		mPos = pos;

		if (GrayBtn != null)
		{
			GrayBtn.Show(!mIsReady);
		}

		if (GoldBtn != null)
		{
			GoldBtn.Show(mIsReady);
		}
	}

    public void StartNavgate()
	{
        if (UEGlobal.GetHostPlayer() != null)
        {
            UEHostInstr instr = null;
            // A line of 0 or less means no line change, and navigation then starts with a null
            // instruction.
            if (mLine > 0)
            {
                // 先换线
                instr = new UEHostInstr(UEHostInstr.INSTR_TYPE.INSTR_CHANGE_LINE, UEHostInstr.WAIT_TYPE.WAIT_TIME, 0);
                instr.lineID = mLine;
            }

            // 在导航
            UEGlobal.GetHostPlayer().NavToPos(mPos, mMapID, instr, true, true, false);
        }
	}
}
