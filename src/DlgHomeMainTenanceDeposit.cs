/*
 * Lets the player choose a whole-number deposit between a minimum and a maximum, then sends it to
 * the server after a confirmation box. The text input, slider, plus/minus buttons and min/max
 * buttons all drive the same amount: each path clamps or corrects the value, writes price_Input
 * and calls UpdateSlider so the slider matches. SetInfo must run after OnInit to supply the range;
 * until then both bounds are 0. Separately, the host's held count of data id 2523 is shown next to
 * that entry's icon and re-read about once per second from Tick.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using USpeedUI;
using USpeedUI.UWidgets;

public class DlgHomeMainTenanceDeposit : DlgPanel
{
    /// <summary>
    /// Refresh interval for the held-count label, in milliseconds, since Tick feeds the counter
    /// deltaTime times 1000.
    /// </summary>
    const int FRESH_PERIOD = 1000;
    /// <summary>
    /// Hard cap applied only while typing, in OnPriceInputChange; it is independent of maxPrice,
    /// which is enforced on submit, on buy and by the buttons.
    /// </summary>
    const  int HOME_PRICE_UPPER_LIMIT = 100000000;

    public UILabel homeCash_Label;
    public DlgButton homeCash_Button;
    public UISprite homeCash_Sprite;
    /// <summary>
    /// Accumulates elapsed milliseconds between refreshes of homeCash_Label; created and started in
    /// OnInit.
    /// </summary>
    private UECounter fresh_counter;

    public DlgButton buy_Btn;
    public DlgButton add_Btn;
    public DlgButton reduce_Btn;
    public UIInput price_Input;
    private EventDelegate onChange_del;
    private EventDelegate onSubmit_del;

    public UISlider price_Slider;
    public UILabel minPrice_Label;
    public UILabel maxPrice_Label;

    public DlgButton minPrice_Btn;
    public DlgButton maxPrice_Btn;

    /// <summary>
    /// Inclusive bounds set by SetInfo; both stay 0 until then, so on buy every positive amount is
    /// out of range and is replaced with 0.
    /// </summary>
    private int minPrice;
    private int maxPrice;
    public DlgHomeMainTenanceDeposit()
    {
    }
    public override void OnInit()
    {
        base.OnInit();
        
        // The counter is configured and unpaused here so Tick can start accumulating time right
        // away.
        fresh_counter = new UECounter();
        fresh_counter.period = FRESH_PERIOD;
        fresh_counter.Reset(false);
        fresh_counter.pause = false;

        if (minPrice_Btn != null)
        {
            minPrice_Btn.SetOnClickCallback(MinPriceButtonClickCallBack);
        }
        if (maxPrice_Btn != null)
        {
            maxPrice_Btn.SetOnClickCallback(MaxPriceButtonClickCallBack);
        }

        if (homeCash_Button != null)
        {
            homeCash_Button.SetOnClickCallback(OnHomeCashButtionClick);            
        }

        DATA_TYPE data_type;
        // The essence entry 2523 is looked up only for its icon; the held amount of the same id is
        // read in UpdateHomeCashInfo. If the lookup returns null the sprite keeps whatever it had.
        DATA_ESSENCE data_essence = (DATA_ESSENCE)UEGlobal.GetDataMan().GetData(2523u, ID_SPACE.ID_SPACE_ESSENCE, out data_type);
        if (data_essence != null && homeCash_Sprite != null)
        {
            UEUITools.SetSpriteName(homeCash_Sprite, UIUtility.GetIconName(data_essence.item_prop.icon_path), UEUITools.SpriteSetType.None);
        }

        if (buy_Btn != null)
        {
            buy_Btn.SetOnClickCallback(OnBuyBtnClick);
        }

        if (add_Btn != null)
        {
            add_Btn.SetOnClickCallback(OnAddBtnClick);
        }

        if (reduce_Btn != null)
        {
            reduce_Btn.SetOnClickCallback(OnReduceBtnClick);
        }

        if (price_Input != null)
        {
            price_Input.inputType = UIInput.InputType.Standard;
            // Integer validation limits what the field accepts while typing; the handlers still
            // use int.TryParse because the text can be empty.
            price_Input.validation = UIInput.Validation.Integer;
            price_Input.onReturnKey = UIInput.OnReturnKey.Default;
            onChange_del = new EventDelegate(OnPriceInputChange);
            onSubmit_del = new EventDelegate(OnPriceInputSubmit);
            // onSubmit corrects the amount into [minPrice, maxPrice], while onChange only guards
            // against negatives and the hard cap, so values between 0 and the cap stay as typed
            // until submit or buy.
            price_Input.onSubmit.Add(onSubmit_del);
            price_Input.onChange.Add(onChange_del);
        }

        if (price_Slider != null)
        {
            // Starts at the left end; SetInfo later moves it to match the minimum.
            price_Slider.value = 0;
            EventDelegate.Add(price_Slider.onChange, OnPriceSliderChange);
        }

        // First read, so the label is filled before the first refresh period ends.
        UpdateHomeCashInfo();
    }

    /// <summary>
    /// Receives the allowed range and resets the UI to the minimum. A negative min, or min above
    /// max, closes the dialog instead and leaves the previous bounds in place; min equal to max is
    /// accepted and puts the slider at its right end.
    /// </summary>
    public void SetInfo(int min,int max)
    {
        if (min < 0 || min > max)
        {
            Close();
            return;
        }

        minPrice = min;
        maxPrice = max;

        if(minPrice_Label != null)
        {
            minPrice_Label.text = min.ToString();
        }
        if(maxPrice_Label != null)
        {
            maxPrice_Label.text = max.ToString();
        }
        if(price_Input != null)
        {
            price_Input.value = min.ToString();
        }
        UpdateSlider(min);
    }

    /// <summary>
    /// Validates the typed amount and, when it lies in [minPrice, maxPrice] and is above zero,
    /// opens an OK/Cancel box whose answer goes to OnConfirmClick. Out-of-range values are replaced
    /// with the nearest bound and unparsable text with minPrice, each with an error notice, and
    /// nothing is sent. An amount of 0 with minPrice 0 matches neither limit check, so the click
    /// then has no visible effect.
    /// </summary>
    void OnBuyBtnClick()
    {
        if (price_Input == null)
        {
            return;
        }

        int input;
        if (int.TryParse(price_Input.value,out input))
        {
            if (input >= minPrice && input <= maxPrice && input > 0)
            {
                // The chosen amount is passed as the box's first extra argument; OnConfirmClick
                // unboxes it back to int.
                UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, 
                    string.Format(UEGlobal.GetString("HOME_MAINTAIN_SAVEMONEY"), input), 
                    UEGlobal.GetString("HOME_MAINTAIN_SAVE_TITLE"),
                    OnConfirmClick,input);
            }
            else
            {
                if (input < minPrice)
                {
                    UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("HOME_MIN_PRICE_LIMIT"), minPrice), DlgTipMan.MessageType.ERROR, false);
                    price_Input.value = minPrice.ToString();
                    UpdateSlider(minPrice);
                    return;
                }
                if (input > maxPrice)
                {
                    UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("HOME_MAX_PRICE_LIMIT"), maxPrice), DlgTipMan.MessageType.ERROR, false);
                    price_Input.value = maxPrice.ToString();
                    UpdateSlider(maxPrice);
                    return;
                }
            }
        }
        else
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("HOME_PRICE_NOT_VALID"), DlgTipMan.MessageType.ERROR, false);
            price_Input.value = minPrice.ToString();
            UpdateSlider(minPrice);
            return;
        }
    }

    /// <summary>
    /// Only the OK button sends the deposit and closes this dialog; any other button leaves it open
    /// with the amount unchanged. info1 must be the boxed int from OnBuyBtnClick, or the cast
    /// throws.
    /// </summary>
    void OnConfirmClick(DlgMsgBox.MB_BUTTON whichBtn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
        {
            int num = (int)info1;
            UEC2SCmd.HomeMainTainSaveMoney(num);
            Close();
        }
    }

    /// <summary>
    /// Raises the amount by one while keeping it at or below maxPrice. Example with range 10..20:
    /// 15 becomes 16, 20 stays 20 with a notice, and text that does not parse is replaced with 20.
    /// </summary>
    void OnAddBtnClick()
    {
        if (price_Input != null)
        {
            int input;
            if (int.TryParse(price_Input.value, out input))
            {
                if (input > maxPrice)
                {
                    price_Input.value = minPrice.ToString();
                    UEGlobal.ShowNotify(string.Format( UEGlobal.GetString("HOME_MAX_PRICE_LIMIT"),maxPrice), DlgTipMan.MessageType.ERROR, false);
                    UpdateSlider(minPrice);
                    return;
                }
                else
                {
                    if (input + 1 > maxPrice)
                    {
                        UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("HOME_MAX_PRICE_LIMIT"),maxPrice), DlgTipMan.MessageType.ERROR, false);
                        return;
                    }
                    input++;
                    price_Input.value = input.ToString();
                    UpdateSlider(input);
                }
            }
            else
            {
                price_Input.value = maxPrice.ToString();
                UpdateSlider(maxPrice);
                return;
            }
        }
    }

    /// <summary>
    /// Lowers the amount by one, never below minPrice. With range 10..20: 15 becomes 14, 10 stays
    /// 10 with a notice, a value under 10 is reset to 10, and unparsable text becomes 10.
    /// </summary>
    void OnReduceBtnClick()
    {
        if (price_Input != null)
        {
            int input;
            if (int.TryParse(price_Input.value, out input))
            {
                if (input < minPrice)
                {
                    price_Input.value = minPrice.ToString();
                    UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("HOME_MIN_PRICE_LIMIT"), minPrice), DlgTipMan.MessageType.ERROR, false);
                    UpdateSlider(minPrice);
                    return;
                }
                else
                {
                    if (input - 1 < minPrice)
                    {
                        UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("HOME_MIN_PRICE_LIMIT"), minPrice), DlgTipMan.MessageType.ERROR, false);
                        return;
                    }
                    input--;
                    price_Input.value = input.ToString();
                    UpdateSlider(input);
                }
            }
            else
            {
                price_Input.value = minPrice.ToString();
                UpdateSlider(minPrice);
                return;
            }
        }
    }

    /// <summary>
    /// Runs on each edit of the field. It only rejects negatives, resetting them to minPrice, and
    /// values at or above HOME_PRICE_UPPER_LIMIT, setting them to that cap; any other parsed value
    /// just moves the slider. Unparsable text is left as is.
    /// </summary>
    void OnPriceInputChange()
    {
        if (price_Input != null)
        {
            int input;
            if (int.TryParse(price_Input.value, out input))
            {
                if (input < 0)
                {
                    UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("HOME_MIN_PRICE_LIMIT"),0), DlgTipMan.MessageType.ERROR, false);
                    input = minPrice;
                    price_Input.value = input.ToString();
                    UpdateSlider(minPrice);
                    return;
                }
                else
                {
                    if (input >= HOME_PRICE_UPPER_LIMIT)
                    {
                        UEGlobal.ShowNotify(UEGlobal.GetString("HOME_PRICE_UPPERLIMIT"), DlgTipMan.MessageType.ERROR, false);
                        input = HOME_PRICE_UPPER_LIMIT;
                        price_Input.value = input.ToString();
                        // UpdateSlider clamps to 1 whenever the value is at or above maxPrice, so
                        // values between maxPrice and the cap show a full slider while the text
                        // keeps the typed number.
                        UpdateSlider(input);
                    }
                    else
                    {
                        UpdateSlider(input);
                    }
                }
            }
            else
            {
                return;
            }
        }
    }

    /// <summary>
    /// On submit the parsed amount is clamped into [minPrice, maxPrice] with a notice, and
    /// unparsable text falls back to minPrice; an in-range value is kept, and nothing is sent until
    /// the buy button.
    /// </summary>
    void OnPriceInputSubmit()
    {
        if (price_Input != null)
        {
            int input;
            if (int.TryParse(price_Input.value, out input))
            {
                if (input < minPrice)
                {
                    UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("HOME_MIN_PRICE_LIMIT"), minPrice), DlgTipMan.MessageType.ERROR, false);
                    input = minPrice;
                    price_Input.value = input.ToString();
                    UpdateSlider(minPrice);
                    return;
                }
                else
                {
                    if (input > maxPrice)
                    {
                        UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("HOME_MAX_PRICE_LIMIT"), maxPrice), DlgTipMan.MessageType.ERROR, false);
                        input = maxPrice;
                        price_Input.value = input.ToString();
                        UpdateSlider(maxPrice);
                        return;
                    }
                }
            }
            else
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("HOME_PRICE_NOT_VALID"), DlgTipMan.MessageType.ERROR, false);
                price_Input.value = minPrice.ToString();
                UpdateSlider(minPrice);
                return;
            }
        }

    }

    /// <summary>
    /// Maps the slider's 0..1 position linearly onto the range and truncates. Example: min 100, max
    /// 300, slider 0.42 gives 0.42 * 200 + 100 = 184. Only the text is written here, not the
    /// slider.
    /// </summary>
    void OnPriceSliderChange()
    {
        if (price_Input != null && price_Slider != null)
        {
            float num = price_Slider.value * (maxPrice - minPrice) + minPrice;
            price_Input.value = ((int)num).ToString();            
        }
    }

    void OnHomeCashButtionClick()
    {
        UEGlobal.GetLinkOperateMan().LinkOperate(UELinkOperateMan.LinkID.HomeWelfare);
    }

    /// <summary>
    /// Called once from OnInit and then by Tick each time the refresh period elapses.
    /// </summary>
    void UpdateHomeCashInfo()
    {
        int myCash = UEGlobal.GetHostPackSet().GetItemNum(2523u, true);
        if(homeCash_Label != null)
        {
            homeCash_Label.text =myCash.ToString();
        }
    }

    protected override void Tick()
    {
        base.Tick();
        if (fresh_counter != null)
        {
            // deltaTime is in seconds; multiplying by 1000 and truncating gives whole
            // milliseconds, matching FRESH_PERIOD, so a frame under 1 ms contributes 0.
            int dt = (int)(Time.deltaTime * 1000);
            if (fresh_counter.IncCounter((uint)dt))
            {
                UpdateHomeCashInfo();
                fresh_counter.Reset(false);
            }
        }
    }

    /// <summary>
    /// Places the slider for an amount in [minPrice, maxPrice], clamping outside values to 0 or 1.
    /// The clamps run before the division, so when minPrice equals maxPrice every value is caught
    /// by one of them and the divisor is never zero. Example: min 100, max 300, value 150 gives
    /// (150-100)/200 = 0.25.
    /// </summary>
    void UpdateSlider(int value)
    {
        if (price_Slider == null)
        {
            return;
        }

        // When min equals max this sets 1, and the value >= maxPrice check below sets 1 again for
        // any value at or above it; a value below min still ends at 0.
        if(minPrice == maxPrice)
        {
            price_Slider.value = 1;
        }

        if (value >=maxPrice)
        {
            price_Slider.value = 1;
            return;
        }
        if(value<=minPrice)
        {
            price_Slider.value = 0;
            return;
        }
        price_Slider.value = (float)(value - minPrice) / (float)(maxPrice - minPrice);
    }

    void MinPriceButtonClickCallBack()
    {
        SetToPrice(minPrice);
    }

    void MaxPriceButtonClickCallBack()
    {
        SetToPrice(maxPrice);
    }

    /// <summary>
    /// Clamps the requested price into [minPrice, maxPrice] and writes it to both the slider and
    /// the input; the min and max buttons pass the bounds themselves, so for them the clamp changes
    /// nothing.
    /// </summary>
    void SetToPrice(int price)
    {
        int newPrice = price;
        if(newPrice <= minPrice)
        {
            newPrice = minPrice;
        }
        else if(maxPrice <= newPrice)
        {
            newPrice = maxPrice;
        }

        UpdateSlider(newPrice);
        if(price_Input != null)
        {
            price_Input.value = newPrice.ToString();
        }

    }
}
