/// <summary>
/// Fills one grid cell of the DlgMidas list from a MidasData entry: diamond cost, gold received and
/// the diamond icon. When critNum exceeds 1 the gold text is goldNum plus critFactor, then " X "
/// and critNum (goldNum 100, critFactor 20, critNum 3 gives "120 X 3"); otherwise it is getMoney;
/// bind picks the blue icon.
/// </summary>
public class DlgMidasCell : DlgGridCell
{
    const string BindDiamond = "common_ico_diamond_blue";
    const string Diamond = "common_ico_diamond_gold";

    public UILabel DiamondConsumeLabel;
    public UILabel GetGoldLabel;
    public UISprite DiamondSprite;

    public void Init(int index, DlgMidas.MidasData data)
    {
        Index = index;
        if (DiamondConsumeLabel != null)
        {
            DiamondConsumeLabel.text = data.diamondNum.ToString();
        }
        if (GetGoldLabel != null)
        {
            if (data.critNum > 1)
            {
                GetGoldLabel.text = string.Format("{0} X {1}", data.goldNum + data.critFactor, data.critNum);
            }
            else
            {
                GetGoldLabel.text = data.getMoney.ToString();
            }
        }

        if(data.bind && DiamondSprite != null)
        {
            DiamondSprite.spriteName = BindDiamond;
        }
        else if (DiamondSprite != null)
        {
            DiamondSprite.spriteName = Diamond;
        }
    }
}
