/*
 * Displays one member in a PK watch grid: name, level, profession icon, HP bar and the name of the
 * member's selected target. SetData fills the fixed fields once, and RefreshMemberInfo updates HP
 * and target later. Tick redraws the target each frame and forces the HP bar to zero while the
 * player is dead.
 */
using UnityEngine;

// <summary>
// PK队伍成员
// </summary>
internal class DlgPKWatchCell : DlgGridCell
{
    public GameObject _memberInfo;
    public UILabel _nameLabel;
    public UILabel _lvLabel;
    public UISprite _professionSp;
    public UISlider _hpBar;

    public DlgGridView _parent;

    public GameObject TargetRoot;
    public UILabel TargetNamelLabel;

    /// <summary>
    /// 0 marks an empty cell; the panel's GetCellByRoleId matches cells on this value.
    /// </summary>
    public long playerId = 0;
    /// <summary>
    /// -1 means no target; Tick shows a target only for ids above zero.
    /// </summary>
    long mTargetId = -1;

    public override void OnInit()
    {
        base.OnInit();
    }
    // 设置数据
    public void SetData(UEPKMemberInfo meminfo)
    {
        if (meminfo == null)
        {
            // Clearing resets only the ids; the labels and icon keep their previous content until
            // new data is set.
            playerId = 0;
            mTargetId = -1;
        }
        else
        {
            playerId = meminfo.PlayerID;
            _nameLabel.text = UEGlobal.GetPlayerName(playerId, true);
            _lvLabel.text = meminfo.Level.ToString();
            UEUITools.SetSpriteName(_professionSp, UEPlayerUtil.GetProfIcon(meminfo.Profession));
            mTargetId = meminfo.SelTarget;
        }
    }

    // 刷新UI
    public void InitUI()
    {
      
    }

    void ShowLeader(bool isLeader)
    {

    }

    // 显示和关闭成员信息
    public void SetMemberInfoActive(bool active)
    {
        if (_memberInfo != null)
        {
            _memberInfo.SetActive(active);
        }

    }

    // 刷新成员血量信息
    public void RefreshMemberInfo(UEPKMemberInfo memberInfo)
    {
        if (_hpBar == null)
        {
            return;
        }
        // Fills the bar with the HP fraction; for example, 300 of 1200 gives 0.25.
        _hpBar.value = ((float)memberInfo.CurHp) / ((float)memberInfo.MaxHp);
        mTargetId = memberInfo.SelTarget;
    }

    // 显示或隐藏节点
    void DisableGameObjects(GameObject[] gs, bool isShow)
    {
        if (gs != null)
        {
            for (int i = 0; i < gs.Length; i++)
            {
                if (gs[i] != null)
                {
                    gs[i].SetActive(isShow);
                }
            }
        }
    }

    // 灰化节点
    public void GrayGameObjects(GameObject[] gs, bool isGray)
    {
        if (gs != null)
        {
            for (int i = 0; i < gs.Length; i++)
            {
                if (gs[i] != null)
                {
                    UEUITools.SetGameObjectGray(gs[i], isGray);
                }
            }
        }
    }

    protected override void Tick()
    {
        base.Tick();

        if (TargetRoot != null && TargetNamelLabel != null)
        {
            if (mTargetId > 0)
            {
                TargetNamelLabel.text = UEGlobal.GetPlayerName(mTargetId, true);
                TargetRoot.SetActive(true);
            }
            else
            {
                TargetRoot.SetActive(false);
            }
        }
        else if (TargetRoot != null)
        {
            TargetRoot.SetActive(false);
        }

        UEPlayer player = UEGlobal.GetPlayer(playerId);
        
        // This check runs after the target step, so a dead player's target row is hidden and the
        // bar reads 0 even when a target id is set.
        if (player != null && player.IsDead())
        {
            if (TargetRoot != null)
            {
                TargetRoot.SetActive(false);
            }
            if (_hpBar != null)
            {
                _hpBar.value = 0;
            }
        }
    }
}
