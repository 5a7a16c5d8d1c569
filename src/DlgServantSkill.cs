/*
 * Shows the servants of the summon slots on fixed cells, with cell i holding slot i, and lists the
 * initial skills of the picked servant on the skill cells. mSelect keeps the pick, and OnShow
 * refills every servant cell before reselecting it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The skills of the servants out in the summon slots: one row a servant with its skills.
/// </summary>
public class DlgServantSkill : DlgPanel
{
    public DlgServantCell[] ServantCells;
    public DlgServantSkillCell[] SkillCells;

    private int mSelect = 0;

    public override void OnInit()
    {
        base.OnInit();
        for (int i = 0; ServantCells != null && i < ServantCells.Length; i++)
        {
            // The copy gives each click delegate its own slot index; capturing i would leave every
            // delegate with the loop's final value.
            int index = i;
            if (ServantCells[i] != null)
                ServantCells[i].SetOnClickCallback(delegate() { Select(index); });
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        UEHostServant hostServant = UEGlobal.GetHostServant();
        for (int i = 0; ServantCells != null && i < ServantCells.Length; i++)
        {
            if (ServantCells[i] != null)
                ServantCells[i].Init(hostServant != null ? hostServant.GetSummonServant(i) : null);
        }
        Select(mSelect);
    }

    private void Select(int index)
    {
        mSelect = index;
        UEHostServant hostServant = UEGlobal.GetHostServant();
        UEHostServant.ServantItem item = hostServant != null ? hostServant.GetSummonServant(index) : null;
        // An empty slot gets an empty list, so every skill cell hides; with three skills and five
        // cells, cells 3 and 4 hide.
        List<SERVANT_CONFIG.SERVANT_SKILL> skills = item != null ? item.GetInitServantSkills() : new List<SERVANT_CONFIG.SERVANT_SKILL>();
        for (int i = 0; SkillCells != null && i < SkillCells.Length; i++)
        {
            if (SkillCells[i] == null)
                continue;
            SkillCells[i].Show(i < skills.Count);
            if (i < skills.Count)
                SkillCells[i].InitSkill(skills[i]);
        }
    }
}
