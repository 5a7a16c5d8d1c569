/*
 * Drives the experience progress bar and its text. Tick runs at most every 500 ms. It reads the
 * player's exp ratio, moves the slider, and writes either a short percentage label (main view) or
 * a detailed "Exp:cur/need(pct%)" label (other view). At the level cap with a full bar, the other
 * view swaps its label for a full-level node showing StoreExp and reveals the exchange button,
 * which opens the full-exp shop. ShowLabelInMain picks which of the two views is active.
 */
using UnityEngine;
using System;
using System.Text;


class DlgExpProgress : DlgPanel
{
    public UISlider ExpProgress;
    public GameObject _InMain;
    public GameObject _InOther;
    public GameObject _ExpFullLevel;
    public UILabel Explabel_Main;
    public UILabel Explabel_Other;
    public UILabel Explabel_FullLevel;
    public DlgButton ExChangeBtn;
    public DlgButton ExpHelpBtn;
    /// <summary>
    /// When set, the panel hides itself on the first tick that updates the slider.
    /// </summary>
    public bool Once = false;

    //link operate id
    public int linkOperateId = 162;

    /// <summary>
    /// Starts at -1, which is outside the slider range, so the first tick always writes the main
    /// label.
    /// </summary>
    private float mProgressValue = -1;
    /// <summary>
    /// Reused across ticks for the detailed label. Setting Length to 0 clears it before each build.
    /// </summary>
    private StringBuilder builder = new StringBuilder();
    private UECounter tickCounter = new UECounter();

    public override void OnInit()
    {
        base.OnInit();

        // A 500 ms period, fed with frame milliseconds in Tick.
        tickCounter.period = 500;

        if (ExChangeBtn != null)
        {
            ExChangeBtn.SetOnClickCallback(ExChangeBtnOnclick);
        }

        if (ExpHelpBtn != null)
        {
            ExpHelpBtn.SetOnClickCallback(ExpHelpBtnOnclick);
        }
    }
    public void ExpHelpBtnOnclick()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgExpHelp>(false);
    }
    public void ExChangeBtnOnclick()
    {
        // The shop is selected and the red point cleared only when the link operation succeeds,
        // which is expected to open DlgExchange.
        if (UEGlobal.GetLinkOperateMan().LinkOperate(linkOperateId, string.Empty))
        {
            DlgExchange exchangeDlg = UEGlobal.GetUIMan().GetDialog<DlgExchange>();
            if (exchangeDlg != null)
            {
                exchangeDlg.SelectShop(DlgExchange.FULL_EXP_SHOP_ID);
            }
            if (UEGlobal.GetRedPointMan() != null)
            {
                UEGlobal.GetRedPointMan().ShowNewRedPoint(UERedPointMan.RedPointNewType.FullExpExchange, false);
            }
            
        }
    }
    /// <summary>
    /// Both objects must be bound, otherwise neither view is toggled.
    /// </summary>
    public void ShowLabelInMain(bool main)
    {
        if (main)
        {
            if (_InMain != null && _InOther != null)
            {
                _InMain.active = true;
                _InOther.active = false;
            }
        }
        else
        {
            if (_InMain != null && _InOther != null)
            {
                _InMain.active = false;
                _InOther.active = true;
            }
        }
    }  
    public void SetExChangeBtnActive(bool isactive)
    {
        if (ExChangeBtn != null)
        {
            ExChangeBtn.gameObject.SetActive(isactive);
        }
    }
    protected override void Tick()
    {
        base.Tick();
        if (!tickCounter.IncCounter((uint)(Time.deltaTime * 1000)))
        {
            return;
        }
        // Resetting after each firing starts a new 500 ms window.
        tickCounter.Reset(false);
        if (ExpProgress != null)
        {
            long exp = 0;
            long curExp = 0;
            float value = UEPlayerUtil.GetExp(out curExp, out exp);

            DlgCommonExp CommonExp = UEGlobal.GetUIMan().GetDialog<DlgCommonExp>();
            // While DlgCommonExp is active, the slider waits for its large-exp animation to finish
            // before updating, and also when _largeExp is null.
            if (CommonExp != null && CommonExp.active)
            {
                if (CommonExp._largeExp != null && !CommonExp._largeExp.IsPlaying)
                {
                    if (Once)
                    {
                        Hide();
                    }
                    ExpProgress.value = value;
                }
            }
            else
            {
                if (Once)
                {
                    Hide();
                }
                ExpProgress.value = value;
            }

            if (Explabel_Main != null && Explabel_Main.active)
            {
                // The main label is rebuilt only when the slider value has changed.
                if (mProgressValue != ExpProgress.value)
                {
                    mProgressValue = ExpProgress.value;
                    // Truncates to one decimal. For example, 0.12345 * 1000 = 123.45, which
                    // becomes 123, then 12.3, shown as "12.3%".
                    float slider = (int)(this.mProgressValue * 1000) / 10f;
                    string explabel_Main = slider.ToString("0.0") + "%";
                    if (!Explabel_Main.text.Equals(explabel_Main))
                    {
                        Explabel_Main.text = explabel_Main;
                    }
                }
            }
            else if (_InOther != null && _InOther.active)
            {
                if (Explabel_Other != null && Explabel_Other.active)
                {
                    // Truncates to two decimals. For example, 0.12345 * 10000 = 1234.5, which
                    // becomes 1234, then 12.34, shown as "(12.34%)".
                    float slider = ((int)(ExpProgress.value * 10000)) / 100.0f;

                    // The detailed label is assigned only when its text differs from what is
                    // shown.
                    builder.Length = 0;
                    builder.Append("Exp:");
                    builder.Append(curExp.ToString());
                    builder.Append("/");
                    builder.Append(exp.ToString());
                    builder.Append("(");
                    builder.Append(slider.ToString("0.00"));
                    builder.Append("%)");
                    string explabel_Other = builder.ToString();
                    if (!Explabel_Other.text.Equals(explabel_Other))
                    {
                        Explabel_Other.text = explabel_Other;
                    }
                }
                if (_ExpFullLevel != null && Explabel_FullLevel != null)
                {
                    UEHostPlayer player = UEGlobal.GetHostPlayer();
                    if (player != null)
                    {
                        bool isExpFullLevel = false;

                        // Below the level cap, the exchange button stays hidden and the normal
                        // label is shown.
                        if (player.Level >= UEGlobal.GetPlayerMaxLevelLimit())
                        {
                            long curExp2 = 0;
                            long exp2 = 0;
                            // At the cap, the exchange button is revealed and the full-level node
                            // replaces the label only when the two exp outputs are equal.
                            UEPlayerUtil.GetExp(out exp2, out curExp2);
                            if (exp2 == curExp2)
                            {
                                SetExChangeBtnActive(true);
                                isExpFullLevel = true;
                            }
                            else
                            {
                                SetExChangeBtnActive(false);
                            }
                        }
                        else
                        {
                            SetExChangeBtnActive(false);
                        }
                        // Explabel_FullLevel is refreshed with StoreExp on every tick, whether or
                        // not its node is shown.
                        _ExpFullLevel.SetActive(isExpFullLevel);
                        Explabel_Other.gameObject.SetActive(!isExpFullLevel);
                        Explabel_FullLevel.text = player.StoreExp.ToString();

                    }
                }
            }
        }
    }
}
