/*
 * Logs an item or skill event: the constructor keeps the UEItemParam and takes the log tag from
 * its TAG, and GetGrowthyStr reads the param's fields when called, appending ten key:value pairs
 * after the base class's string.
 */
using System.Text;

/// <summary>
/// Item log: an item or skill gained, used or changed, and why.
/// </summary>
public class UEGrowthyItemLog : UEGrowthyLog
{
    private UEItemParam mParam;

    public UEGrowthyItemLog(UEItemParam param)
    {
        mParam = param;
        mLTag = param.TAG.ToString();
    }

    public override string GetGrowthyStr()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(base.GetGrowthyStr());
        sb.Append(GetQuotationMark("L_ITEM_ID") + ":" + GetQuotationMark(mParam.ITEM_ID) + ",");
        sb.Append(GetQuotationMark("L_ITEM_NM") + ":" + GetQuotationMark(mParam.ITEM_NM) + ",");
        sb.Append(GetQuotationMark("L_ILV") + ":" + GetQuotationMark(mParam.ILV) + ",");
        sb.Append(GetQuotationMark("L_ILV_S") + ":" + GetQuotationMark(mParam.ILV_S) + ",");
        sb.Append(GetQuotationMark("L_ICAT") + ":" + GetQuotationMark(mParam.CAT.ToString()) + ",");
        sb.Append(GetQuotationMark("L_RSLT") + ":" + GetQuotationMark(mParam.RSLT.ToString()) + ",");
        sb.Append(GetQuotationMark("L_RSN") + ":" + GetQuotationMark(mParam.RSN.ToString()) + ",");
        // ITEM_C is the only value not passed through GetQuotationMark, so it is written as a bare
        // number.
        sb.Append(GetQuotationMark("L_ITEM_C") + ":" + mParam.ITEM_C + ",");
        sb.Append(GetQuotationMark("L_RSN_DTL") + ":" + GetQuotationMark(mParam.RSN_DTL) + ",");
        // The last pair has no trailing comma.
        sb.Append(GetQuotationMark("L_STR2") + ":" + GetQuotationMark(mParam.STR2));
        return sb.ToString();
    }
}
