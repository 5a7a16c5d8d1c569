/*
 * Shows the combo chain of a shortcut skill as a row of numbered cells and retracts the row when
 * the chain ends. ShowSkillSeq is the entry point. It rebuilds the grid only when the shortcut
 * object changes, ordering skills by following each skill's premise skill. It then marks the cells
 * before, at and after the current skill with their use state and plays the appear tween.
 * playToHide slides the later cells onto the first and hides the panel when the last slide
 * finishes; it is reached from StopSkill, from a finished appear tween, or from a cell whose time
 * window ran out.
 */
using System.Collections.Generic;
using UnityEngine;

public class DlgSkillSequence : DlgChild
{
    public DlgGridView _skillGridView;
    public UIPlayTween _hidePlayTween;
    public List<SkillNode> skillList = new List<SkillNode>();

    #region 内存相关

    /// <summary>
    /// The shortcut the grid was last built for; comparing against it decides between a full
    /// rebuild and a state refresh.
    /// </summary>
    UEShortcutSkill mShortCut;
    int mSkillId;
    int mcurrIndex;                 //服务器返回的currentIndex
    bool isLastSkill = false;      //当前技能是不是最后一个技能

	#endregion
	
	#region soulmate methods

    /// <summary>
    /// 显示魂技连招按钮
    /// </summary>
    /// <param name="shortcut"></param>
    /// <param name="skillId"></param>
    public void ShowSkillSeq(UEShortcutSkill shortcut, int skillId)
    {
        // The chain is shown only for shortcuts that hold at least two skills; otherwise the panel
        // is hidden.
        if (shortcut == null)
        {
            Hide();
            return;
        }

        if (shortcut.GetShortcutCellDic().Count <= 1)
        {
            Hide();
            return;
        }

        isLastSkill = shortcut.IsEndSkill(skillId);
        UESkill skill = UEGlobal.GetHostUserSkill() != null ? UEGlobal.GetHostUserSkill().GetSkill(skillId) : null;
        mSkillId = skillId;
        Show();

        UpdateSkillGrid(shortcut);
        
        // 强制刷新以免出现刷新顺序上的问题
        List<DlgGridCell> cellsList = _skillGridView.GetCellList();
        for (int i = 0; i < cellsList.Count; ++i)
        {
            DlgSkillSequenceCell sequenceCell = cellsList[i].GetComponent<DlgSkillSequenceCell>();
            if (sequenceCell != null)
            {
                //技能是瞬发技能并且是最后一个技能关闭连招技能槽
                if (skill != null && skill.IsInstant() && isLastSkill)
                {
                    // For an instant final skill, each cell's appear tween retracts the chain when
                    // it finishes. In every other case the finish callbacks are cleared so that an
                    // earlier registration does not retract it.
                    sequenceCell._playTween.onFinished.Add(new EventDelegate(playToHide));
                }
                else
                {
                    sequenceCell._playTween.onFinished.Clear();
                }
                sequenceCell.PlayTween();
            }
        }
    }


    /// <summary>
    /// Retracts only when skillId is the final skill of the stored chain; nothing happens before a
    /// chain has been shown.
    /// </summary>
    public void StopSkill(int skillId)
    {
        if (mShortCut == null)
            return;

        if (mShortCut.IsEndSkill(skillId) == false)
            return;

        playToHide();
    }

    /// <summary>
    /// 打到技能的最后一个的时候收回技能槽
    /// </summary>
    public void playToHide() 
    {
        List<DlgGridCell> cellsList = _skillGridView.GetCellList();
        for (int i = 0; i < cellsList.Count; ++i)
        {
            DlgSkillSequenceCell sequenceCell = cellsList[i].GetComponent<DlgSkillSequenceCell>();
            if (sequenceCell == null)
            {
                continue;
            }

            // Cell 0 stays put as the target, and every later cell slides from its own position to
            // cell 0's. Only the last cell carries TweenFinish, so the panel hides once, after the
            // last slide.
            if (i != 0)
            {
                sequenceCell._hideTweenPostion.from = cellsList[i].transform.localPosition;
                sequenceCell._hideTweenPostion.to = cellsList[0].transform.localPosition;
                //如果是最后一个需要添加动效完成事件
                if (i == cellsList.Count-1)
                {
                    sequenceCell._hideTweenPostion.AddOnFinished(TweenFinish);
                }
                else
                {
                    sequenceCell._hideTweenPostion.onFinished.Clear();
                }
            }
            // Lines are hidden on every cell, the first included, before the shared hide tween is
            // restarted.
            sequenceCell.HideLine();
        }
        _hidePlayTween.ResetTween();
        _hidePlayTween.Play();
    }

    /// <summary>
    /// Resets and stops the shared hide tween before hiding, so it starts clean on the next
    /// playToHide.
    /// </summary>
    private void TweenFinish()
    {
        _hidePlayTween.ResetTween();
        _hidePlayTween.StopAll();
        Hide();
    }

    private void UpdateSkillGrid(UEShortcutSkill shortcut)
    {
        //第一次打开
        if (shortcut != this.mShortCut)
        {
            // A new shortcut stops any running retract, re-sorts the chain and recreates the grid
            // with one cell per sorted skill.
            _hidePlayTween.StopAll();
            _hidePlayTween.ResetTween();

            this.mShortCut = shortcut;
            //按照前置技能的顺序对技能进行排序
            SortSkill();

            // mcurrIndex falls back to 0 when mSkillId is not in the chain; with duplicate ids,
            // the last match wins.
            mcurrIndex = 0;
            for (int i = 0; i < skillList.Count; i++)
            {
                if (skillList[i].skillId == mSkillId)
                {
                    mcurrIndex = i;
                }
            }

            _skillGridView.Init(skillList.Count, createSkillCell, null);

            _skillGridView.UpdateView();

            Vector3 postion = _skillGridView.transform.localPosition;
            // Shifts the row left by 30 units per skill; for example, 4 skills put the grid at x =
            // -120.
            postion.x = -skillList.Count * 30;
            _skillGridView.transform.localPosition = postion;
        }
        else
        {
            mcurrIndex = 0;
            for (int i = 0; i < skillList.Count; i++)
            {
                if (skillList[i].skillId == mSkillId)
                {
                    mcurrIndex = i;
                }
            }

            _skillGridView.UpdateView();
        }


        List<DlgGridCell> cellsList = _skillGridView.GetCellList();
        for (int i = 0; i < cellsList.Count; ++i)
        {
            DlgSkillSequenceCell sequenceCell = cellsList[i].GetComponent<DlgSkillSequenceCell>();
            if (sequenceCell != null)
            {
                // States are set by position relative to mcurrIndex. With mcurrIndex 1 and four
                // cells, cell 0 is complete, 1 isUsing, 2 canUse and 3 unUse.
                if (i < mcurrIndex)
                {
                    sequenceCell.UseState = DlgSkillSequenceCell.USE_STATE.complete;
                }
                else if (i == mcurrIndex)
                {
                    sequenceCell.UseState = DlgSkillSequenceCell.USE_STATE.isUsing;
                }
                else if (i == mcurrIndex + 1)
                {
                    sequenceCell.UseState = DlgSkillSequenceCell.USE_STATE.canUse;
                    
                    if (i >= 0 && i < skillList.Count)
                    {
                        // activeTime is in milliseconds and divided as an unsigned integer, so
                        // 2500 becomes 2 seconds before it reaches the cell's countdown.
                        sequenceCell.ActiveTime = skillList[i].activeTime / 1000;
                    }
                }
                else if (i > mcurrIndex + 1)
                {
                    sequenceCell.UseState = DlgSkillSequenceCell.USE_STATE.unUse;
                }

                sequenceCell.UpdateInfo();
                // Keeps the retract slide idle while the chain is shown.
                sequenceCell._hideTweenPostion.enabled = false;
            }
        }
    }



    /// <summary>
    /// Grid cell callback. Indices 0 to 4 get numbered gold and gray index sprites, and later
    /// indices keep their existing sprites. Only the last index is flagged isEnd, which keeps its
    /// connecting lines hidden.
    /// </summary>
    void createSkillCell(DlgGridCell cell, int index)
    {
        DlgSkillSequenceCell sequenceCell = cell.GetComponent<DlgSkillSequenceCell>();
        if (sequenceCell == null)
        {
            return;
        }

        switch (index)
        {
            case 0:
                sequenceCell._finishIndexSp.spriteName = "Main_Skillsequence_GoldOne";
                sequenceCell._unfinishIndexSp.spriteName = "Main_Skillsequence_GrayOne";
                break;
            case 1:
                sequenceCell._finishIndexSp.spriteName = "Main_Skillsequence_GoldTwo";
                sequenceCell._unfinishIndexSp.spriteName = "Main_Skillsequence_GrayTwo";
                break;
            case 2:
                sequenceCell._finishIndexSp.spriteName = "Main_Skillsequence_GoldThree";
                sequenceCell._unfinishIndexSp.spriteName = "Main_Skillsequence_GrayThree";
                break;
            case 3:
                sequenceCell._finishIndexSp.spriteName = "Main_Skillsequence_GoldFour";
                sequenceCell._unfinishIndexSp.spriteName = "Main_Skillsequence_GrayFour";
                break;
            case 4:
                sequenceCell._finishIndexSp.spriteName = "Main_Skillsequence_GoldFive";
                sequenceCell._unfinishIndexSp.spriteName = "Main_Skillsequence_GrayFive";
                break;
            default:
                break;
        }

        if (index == skillList.Count - 1)
        {
            sequenceCell.isEnd = true;
        }
        else
        {
            sequenceCell.isEnd = false;
        }
    }

    /// <summary>
    /// Builds one SkillNode per shortcut entry, links each node from its premise skill through
    /// nextId, then walks the links from the node whose premiseSkillId is 0 or less. For entries A
    /// (premise 0), B (premise A) and C (premise B), the result is A, B, C. If several nodes have
    /// no premise, the last one enumerated becomes the head.
    /// </summary>
    void SortSkill()
    {
        //获取起始技能
        SkillNode node = null;

        Dictionary<int, SkillNode> tempNode = new Dictionary<int, SkillNode>();
        Dictionary<int, ShortcutCellData>.Enumerator it = mShortCut.GetShortcutCellDic().GetEnumerator();
        while (it.MoveNext())
        {
            if (!tempNode.ContainsKey(it.Current.Key))
            {
                SkillNode temp = new SkillNode();
                temp.skillId = it.Current.Key;
                temp.preId = it.Current.Value.baseData.premiseSkillId;
                temp.activeTime = it.Current.Value.baseData.premiseSkillActiveTime;
                temp.nextId = -1;
                tempNode.Add(it.Current.Key, temp);

            }
        }

        Dictionary<int, SkillNode>.Enumerator itNode = tempNode.GetEnumerator();
        while (itNode.MoveNext())
        {
            if (itNode.Current.Value.preId > 0)
            {
                SkillNode preNode = null;
                tempNode.TryGetValue(itNode.Current.Value.preId, out preNode);
                if (preNode != null)
                {
                    preNode.nextId = itNode.Current.Key;
                }
            }
            else
            {
                node = itNode.Current.Value;
            }
        }
        skillList.Clear();
        skillList.Add(node);


        // The walk stops at a nextId of -1 or 0, or when a nextId has no node.
        while (node != null && node.nextId > 0)
        {
            tempNode.TryGetValue(node.nextId, out node);
            if (node != null)
            {
                skillList.Add(node);
            }
        }
    }


    #endregion

    /// <summary>
    /// Stops the retract tween and tears down each cell's effect and appear tween.
    /// </summary>
    public override void OnHide()
    {
        base.OnHide();
        _hidePlayTween.StopAll();
        if (_skillGridView != null)
        {
            List<DlgGridCell> list = _skillGridView.GetCellList();
            if (list == null)
            {
                return;
            }
            for (int i = 0; i < list.Count; i++)
            {
                DlgSkillSequenceCell cell = list[i].GetComponent<DlgSkillSequenceCell>();
                if (cell == null)
                {
                    continue;
                }
                cell.clear();
            }
        }
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        skillList = null;
    }

    #region internal types

    /// <summary>
    /// One chain entry. nextId is -1 until a later skill names this one as its premise, and
    /// activeTime is copied in milliseconds from premiseSkillActiveTime.
    /// </summary>
    public class SkillNode
    {
        public int skillId;
        public int preId;
        public int nextId;
        public uint activeTime;
    }
    #endregion
}
