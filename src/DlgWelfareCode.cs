/*
 * Redeems a gift-card code. The prize button is enabled only while the input is non-empty, and
 * clicking it validates the code and sends it as bytes.
 */
using UnityEngine;

public class DlgWelfareCode : DlgWelfareBase
{
    public UIInput	CodeInput;
    public DlgButton GetPrizeBtn;

    public override void OnInit()
    {
        base.OnInit();
        if (GetPrizeBtn != null)
        {
            GetPrizeBtn.SetOnClickCallback(PrizeBtnOnClick);
        }
    }

    void PrizeBtnOnClick()
    {
        if (CodeInput != null)
        {
            if (string.IsNullOrEmpty(CodeInput.value))
            {
                return;
            }
            else
            {
                // Every character must be a letter or digit; otherwise an error notice is shown
                // and nothing is sent. Each character is upper-cased and stored as one byte, so
                // "ab1" becomes 65, 66, 49.
                char[] chars = CodeInput.value.ToCharArray();
                byte[] nums = new byte[chars.Length];
                for (int i = 0; i < nums.Length; i++)
                {
                    if (!CommonUtility.IsLetterOrNum(chars[i]))
                    {
                        UEGlobal.ShowNotify(UEGlobal.GetString("WELFARE_GIFT_CARD_NUM_INVALIDE"), DlgTipMan.MessageType.ERROR, false);
                        return;
                    }
                    chars[i] = System.Char.ToUpper(chars[i]);
                    nums[i] = (byte)chars[i];
                }
                UEC2SCmd.UseGiftCard(nums);
            }
        }
    }

    protected override void Tick()
    {
        base.Tick();
        if (GetPrizeBtn != null && CodeInput != null)
        {
            GetPrizeBtn.SetEnable(!string.IsNullOrEmpty(CodeInput.value), true);
        }
    }
}
