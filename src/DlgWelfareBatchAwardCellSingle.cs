/*
 * Specialises the award row for a single reward. After the base Init fills the row, OnInitAward
 * shows the first ProfAwards entry in AwardCell, and clicking the row opens that cell's hover.
 * ShowEffect creates the effect under EffectNode on first demand and afterwards only toggles its
 * visibility.
 */
using UnityEngine;

/// <summary>
/// package类型派奖单行显示（单个奖励）
/// </summary>
public class DlgWelfareBatchAwardCellSingle : DlgWelfareBatchAwardCellBase
{
    /// <summary>
    /// 奖励单元
    /// </summary>
    public DlgAwardCell AwardCell;

    /// <summary>
    /// 特效挂点
    /// </summary>
    public Transform EffectNode;

    /// <summary>
    /// Set only when the load callback runs; until then, ShowEffect cannot toggle visibility, and
    /// each show request asks for a load.
    /// </summary>
    private UIEffect mEffect;
    public string EffectPath = "UI_ChongZhiJiangLi";

    /// <summary>
    /// 初始化奖励项
    /// </summary>
    protected override void OnInitAward()
    {
        // Rows with a null or empty ProfAwards list leave AwardCell untouched; only entry 0 is
        // ever shown.
        if (AwardCell != null && mBatchAward != null && mBatchAward.ProfAwards != null
            && mBatchAward.ProfAwards.Count > 0)
        {
            AwardCell.OnInit();

            InitAwardCell(AwardCell, mBatchAward.ProfAwards[0]);
        }
    }

    public void ShowEffect(bool isShow)
    {
        if (EffectNode != null)
        {
            if (isShow)
            {
                if (mEffect == null)
                {
                    UEGlobal.AddUIEffect(EffectPath, EffectNode, EffectObjLoadedCallBack);
                }
            }

            if (mEffect != null)
            {
                mEffect.SetVisible(isShow);
            }
        }
    }

    private void EffectObjLoadedCallBack(UIEffect effect)
    {
        mEffect = effect;
    }

    protected override void OnClick()
    {
        base.OnClick();

        if (AwardCell != null)
        {
            AwardCell.ShowAwardHover();
        }
    }
}
