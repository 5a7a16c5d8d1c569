/*
 * Shows a grid that compares the host player's stats with those of an observed player, one stat
 * per cell. OnInit hooks the check box to CheckOnClick and gives the grid OnInitCallBack as its
 * fill callback. OnShow refreshes the grid and sets the box checked. The fill callback reads both
 * players' values from UEGlobal and UEObserveMan on every call. It writes the observed value into
 * Value1 and the host value into Value2, coloured by comparison. The check box state is kept in
 * mIsShowdes, and ShowDes uses it to switch each cell between the Value1/Value2 pair and a single
 * Value label.
 */
using System.Collections.Generic;
using UnityEngine;

public class DlgObservePlayerProp : DlgPanel
{
    public DlgSimpleGridView _gridView;
    public DlgCheckBox _check;
    /// <summary>
    /// Last check box state: true shows the Value1/Value2 comparison labels in every cell, false
    /// shows the single Value label instead.
    /// </summary>
    private bool mIsShowdes;

    public override void OnInit()
    {
        base.OnInit();
        _check.SetOnCheckCallback(this.CheckOnClick);
        _gridView.Init(OnInitCallBack);
    }

    public override void OnShow()
    {
        base.OnShow();
        _gridView.UpdateView();
        _check.SetChecked(true);
    }


    /// <summary>
    /// Fills one cell, with index choosing the stat: 0 is max HP and 1 the damage range. 2 to 6 are
    /// the five propDmg slots, and 7 to 12 are def, attack, armor, luckDmgRate, critRate and
    /// impairCritRate. 13 and 14 are ratios shown as percents, 15 and 16 are hpGen[1] then
    /// hpGen[0], 17 to 21 are master[0..4] and 22 to 26 are resist[0..4]. An index above 26 only
    /// restarts the tweens and leaves the text as it was.
    /// </summary>
    public void OnInitCallBack(DlgGridCell cell, int index)
    {
        UEHostPlayer player = UEGlobal.GetHostPlayer();
		
		// Without a host player or its extended props nothing is compared, so the cell keeps its
		// old text and its tweens are not restarted.
		if (player == null || player.ExtProp == null)
		{
			return;
		}
        // With no observed extended props, only cell 0 with a zero observed MaxHP carries on to be
        // filled.
        UEHostDef.HostProp obprop = UEObserveMan.Get().ExtProp;
        if (obprop == null)
        {
            if (UEObserveMan.Get().MaxHP != 0 || index != 0) return;
        }

        // Each cell must carry children named Value1 and Value2, since their gameObject is used
        // straight away below.
        UILabel value1 = UEMonoTools.GetComponentInChildrenByName<UILabel>(cell.gameObject, "Value1");
        UILabel value2 = UEMonoTools.GetComponentInChildrenByName<UILabel>(cell.gameObject, "Value2");

        // The tweens are reset before they are played, so the value animation starts over each
        // time the cell is filled.
        UEUITools.ResetTween(value1.gameObject, 1, true, false);
        UEUITools.ResetTween(value2.gameObject, 1, true, false);

        UEUITools.PlayTween(value1, 1, true);
        UEUITools.PlayTween(value2, 1, true);

        // isWeak is true only when the host value is strictly lower than the observed one, so
        // equal values are shown in green.
        bool isWeak = false;

        switch (index)
        {
            case 0:
                // Example: a host MaxHP of 900 against an observed 1000 gives isWeak true, so
                // Value2 reads 900 in red and Value1 reads 1000.
                isWeak = player.MaxHP < UEObserveMan.Get().MaxHP;
                value2.text = setLabelColor(isWeak, player.MaxHP.ToString());
                value1.text = UEObserveMan.Get().MaxHP.ToString();
                break;
            case 1:
                // The low and high ends are coloured separately. Host 10-20 against observed 12-18
                // shows 10 in red and 20 in green, joined by an uncoloured dash.
                value2.text =
                    setLabelColor(player.ExtProp.dmgLow < obprop.dmgLow, player.ExtProp.dmgLow.ToString()) + "-" + setLabelColor(player.ExtProp.dmgHigh < obprop.dmgHigh, player.ExtProp.dmgHigh.ToString());
                value1.text = obprop.dmgLow + "-" + obprop.dmgHigh;
                break;
            case 2:
                isWeak = player.ExtProp.propDmg[0] < obprop.propDmg[0];
                value2.text = setLabelColor(isWeak, player.ExtProp.propDmg[0].ToString());
                value1.text = obprop.propDmg[0].ToString();
                break;
            case 3:
                isWeak = player.ExtProp.propDmg[1] < obprop.propDmg[1];
                value2.text = setLabelColor(isWeak, player.ExtProp.propDmg[1].ToString());
                value1.text = obprop.propDmg[1].ToString();
                break;
            case 4:
                isWeak = player.ExtProp.propDmg[2] < obprop.propDmg[2];
                value2.text = setLabelColor(isWeak, player.ExtProp.propDmg[2].ToString());
                value1.text = obprop.propDmg[2].ToString();
                break;
            case 5:
                isWeak = player.ExtProp.propDmg[3] < obprop.propDmg[3];
                value2.text = setLabelColor(isWeak, player.ExtProp.propDmg[3].ToString());
                value1.text = obprop.propDmg[3].ToString();
                break;
            case 6:
                isWeak = player.ExtProp.propDmg[4] < obprop.propDmg[4];
                value2.text = setLabelColor(isWeak, player.ExtProp.propDmg[4].ToString());
                value1.text = obprop.propDmg[4].ToString();
                break;
            case 7:
                isWeak = player.ExtProp.def < obprop.def;
                value2.text = setLabelColor(isWeak, player.ExtProp.def.ToString());
                value1.text = obprop.def.ToString();
                break;
            case 8:
                isWeak = player.ExtProp.attack < obprop.attack;
                value2.text = setLabelColor(isWeak, player.ExtProp.attack.ToString());
                value1.text = obprop.attack.ToString();
                break;
            case 9:
                isWeak = player.ExtProp.armor < obprop.armor;
                value2.text = setLabelColor(isWeak, player.ExtProp.armor.ToString());
                value1.text = obprop.armor.ToString();
                break;
            case 10:
                isWeak = player.ExtProp.luckDmgRate < obprop.luckDmgRate;
                value2.text = setLabelColor(isWeak, player.ExtProp.luckDmgRate.ToString());
                value1.text = obprop.luckDmgRate.ToString();
                break;
            case 11:
                isWeak = player.ExtProp.critRate < obprop.critRate;
                value2.text = setLabelColor(isWeak, player.ExtProp.critRate.ToString());
                value1.text = obprop.critRate.ToString();
                break;
            case 12:
                isWeak = player.ExtProp.impairCritRate < obprop.impairCritRate;
                value2.text = setLabelColor(isWeak, player.ExtProp.impairCritRate.ToString());
                value1.text = obprop.impairCritRate.ToString();
                break;
            case 13:
                isWeak = player.ExtProp.critDmgRatio < obprop.critDmgRatio;
                // The ratio is multiplied by 100 only for display, so 1.5 becomes 150%; the
                // comparison uses the unscaled ratios.
                value2.text = setLabelColor(isWeak, (player.ExtProp.critDmgRatio*100).ToString()+"%");
                value1.text = (obprop.critDmgRatio * 100).ToString()+"%";
                break;
            case 14:
                isWeak = player.ExtProp.impairCritDmgRatio < obprop.impairCritDmgRatio;
                value2.text = setLabelColor(isWeak, (player.ExtProp.impairCritDmgRatio * 100).ToString()+"%");
                value1.text = (obprop.impairCritDmgRatio * 100).ToString()+"%";
                break;
            case 15:
                // Row 15 shows hpGen[1] and row 16 shows hpGen[0], the reverse of index order.
                isWeak = player.ExtProp.hpGen[1] < obprop.hpGen[1];
                // SPEED_UNIT_HP is a localized format string that takes the regen value as its
                // single argument, on both sides.
                value2.text = setLabelColor(isWeak, string.Format(UEGlobal.GetString("SPEED_UNIT_HP"), player.ExtProp.hpGen[1].ToString()));
                value1.text = string.Format(UEGlobal.GetString("SPEED_UNIT_HP"), obprop.hpGen[1].ToString());
                break;
            case 16:
                isWeak = player.ExtProp.hpGen[0] < obprop.hpGen[0];
                value2.text = setLabelColor(isWeak, string.Format(UEGlobal.GetString("SPEED_UNIT_HP"), player.ExtProp.hpGen[0].ToString()));
                value1.text = string.Format(UEGlobal.GetString("SPEED_UNIT_HP"), obprop.hpGen[0].ToString());
                break;
            case 17:
                // Rows from here on return early, leaving the cell unfilled, when the host player,
                // its props or its master array is missing.
                if(player == null || player.ExtProp == null || player.ExtProp.master == null)
                    return;
				isWeak = player.ExtProp.master[0] < obprop.master[0];
                // The host text comes from GetHostMatsterStr by slot, while the observed side
                // formats its raw master value through GetMasterOrResistString. The colour still
                // follows the raw comparison.
                value2.text = setLabelColor(isWeak, UEGlobal.GetHostMatsterStr(0));
                value1.text = UEGlobal.GetMasterOrResistString(obprop.master[0]);
                break;
            case 18:
                if (player == null || player.ExtProp == null || player.ExtProp.master == null)
                    return;
				isWeak = player.ExtProp.master[1] < obprop.master[1];
                value2.text = setLabelColor(isWeak, UEGlobal.GetHostMatsterStr(1));
                value1.text = UEGlobal.GetMasterOrResistString(obprop.master[1]);
                break;
            case 19:
                if (player == null || player.ExtProp == null || player.ExtProp.master == null)
                    return;
				isWeak = player.ExtProp.master[2] < obprop.master[2];
                value2.text = setLabelColor(isWeak, UEGlobal.GetHostMatsterStr(2));
                value1.text = UEGlobal.GetMasterOrResistString(obprop.master[2]);
                break;
            case 20:
                if (player == null || player.ExtProp == null || player.ExtProp.master == null)
                    return;
				isWeak = player.ExtProp.master[3] < obprop.master[3];
                value2.text = setLabelColor(isWeak, UEGlobal.GetHostMatsterStr(3));
                value1.text = UEGlobal.GetMasterOrResistString(obprop.master[3]);
                break;
            case 21:
                if (player == null || player.ExtProp == null || player.ExtProp.master == null)
                    return;
				isWeak = player.ExtProp.master[4] < obprop.master[4];
                value2.text = setLabelColor(isWeak, UEGlobal.GetHostMatsterStr(4));
                value1.text = UEGlobal.GetMasterOrResistString(obprop.master[4]);
                break;
            case 22:
                if (player == null || player.ExtProp == null || player.ExtProp.master == null)
                    return;
                isWeak = player.ExtProp.resist[0] < obprop.resist[0];
                // Resist slots follow the same pattern: the host text comes from GetHostResistStr
                // and the observed text from the raw resist value.
                value2.text = setLabelColor(isWeak, UEGlobal.GetHostResistStr(0));
                value1.text = UEGlobal.GetMasterOrResistString(obprop.resist[0]);
                break;
            case 23:
                if (player == null || player.ExtProp == null || player.ExtProp.master == null)
                    return;
                isWeak = player.ExtProp.resist[1] < obprop.resist[1];
                value2.text = setLabelColor(isWeak, UEGlobal.GetHostResistStr(1));
                value1.text = UEGlobal.GetMasterOrResistString(obprop.resist[1]);
                break;
            case 24:
                if (player == null || player.ExtProp == null || player.ExtProp.master == null)
                    return;
                isWeak = player.ExtProp.resist[2] < obprop.resist[2];
                value2.text = setLabelColor(isWeak, UEGlobal.GetHostResistStr(2));
                value1.text = UEGlobal.GetMasterOrResistString(obprop.resist[2]);
                break;
            case 25:
                if (player == null || player.ExtProp == null || player.ExtProp.master == null)
                    return;
                isWeak = player.ExtProp.resist[3] < obprop.resist[3];
                value2.text = setLabelColor(isWeak, UEGlobal.GetHostResistStr(3));
                value1.text = UEGlobal.GetMasterOrResistString(obprop.resist[3]);
                break;
            case 26:
                if (player == null || player.ExtProp == null || player.ExtProp.master == null)
                    return;
                isWeak = player.ExtProp.resist[4] < obprop.resist[4];
                value2.text = setLabelColor(isWeak, UEGlobal.GetHostResistStr(4));
                value1.text = UEGlobal.GetMasterOrResistString(obprop.resist[4]);
                break;
        }
    }

    /// <summary>
    /// Check box callback: stores the new state and applies it to every existing cell at once.
    /// </summary>
    private void CheckOnClick(bool b)
    {
        mIsShowdes = b;
        ShowDes();
    }

    /// <summary>
    /// Wraps text in an NGUI colour tag, red when isWeak and green otherwise. The closing [-]
    /// restores the previous colour, so the joined dash in the damage row stays uncoloured.
    /// </summary>
    private string setLabelColor(bool isWeak, string MyProp)
    {
        if (isWeak)
        {
            return "[ff0000]" + MyProp + "[-]";
        }
        return "[00ff00]" + MyProp + "[-]";
    }


    /// <summary>
    /// Changes label visibility only, not text, so it works without refilling the grid. It returns
    /// early while the grid has no cell list.
    /// </summary>
    void ShowDes()
    {
        List<DlgGridCell> ctl = _gridView.GetCellList();
        if (ctl == null)
        {
            return;
        }
        UILabel value, value1, value2;
        for (int i = 0; i < ctl.Count; i++)
        {
            value = UEMonoTools.GetComponentInChildrenByName<UILabel>(ctl[i].gameObject, "Value");
            value1 = UEMonoTools.GetComponentInChildrenByName<UILabel>(ctl[i].gameObject, "Value1");
            value2 = UEMonoTools.GetComponentInChildrenByName<UILabel>(ctl[i].gameObject, "Value2");
            // A cell missing any of the three labels is left unchanged.
            if (value != null && value1 != null && value2 != null)
            {
                if (mIsShowdes)
                {
                    value1.enabled = true;
                    value2.enabled = true;
                    value.enabled = false;
                }
                else
                {
                    value1.enabled = false;
                    value2.enabled = false;
                    value.enabled = true;
                }
            }

        }

    }

}
