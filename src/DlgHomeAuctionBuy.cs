/*
 * Lets the player enter and send a bid price for a house auction. SetInfo stores the world and
 * house ids and shows the house name and icon. SetPrice sets the minimum bid, the starting input
 * text and the upper limit. The input, step buttons and confirm button all keep the price between
 * that minimum and the host's count of item 2523, and they notify the player and rewrite the text
 * when it falls outside. Only a confirmed price that passes every check is sent with the stored
 * ids, after which the dialog closes and Close clears the manager's bid info.
 */
using System.Text;
using UnityEngine;

public class DlgHomeAuctionBuy : DlgPanel
{
    /// <summary>
    /// SetInfo assigns this to house_id only in its branch for a null config.
    /// </summary>
    private const int ERROR_HOUSE_ID = -100;
    public UILabel homeName_label;
    public UISprite homeIcon_Sprite;
    public DlgButton addButtion;
    public DlgButton reduceButtion;
    public UIInput Input;
    EventDelegate onChange_del;
    EventDelegate onSubmit_del;
    public DlgButton confirmButton;
    public GameObject showCashAndHomeCashNode;
    public UILabel cashLabel;
    public UILabel homeCashLabel;

    /// <summary>
    /// These keep their starting values until SetInfo runs, so a confirm before that call sends
    /// these ids.
    /// </summary>
    int world_id = -1;
    int house_id = -2;
    int minprice;
    /// <summary>
    /// Starts at one hundred million, but SetPrice replaces it with the item count at that moment,
    /// so later checks use the count read in SetPrice.
    /// </summary>
    int HOME_PRICE_UPPER_LIMIT = 100000000;
    int homeCashNum ; //戎装别墅币数量
    int CashNum ; //角色现金数量
    /// <summary>
    /// Registers the button callbacks and the integer-validated input's submit and change handlers
    /// once. The split-payment node starts hidden.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();

        onChange_del = new EventDelegate(OnInputChange);
        onSubmit_del = new EventDelegate(OnInputSubmit);

        homeCashNum = 0;
        CashNum = 0;

        if(addButtion != null)
        {
            addButtion.SetOnClickCallback(OnAddButtionClick);
        }

        if(reduceButtion != null)
        {
            reduceButtion.SetOnClickCallback(OnReduceButtionClick);
        }

        if (confirmButton != null)
        {
            confirmButton.SetOnClickCallback(OnConfirmButtionClick);
        }

        if (Input != null)
        {
            Input.inputType = UIInput.InputType.Standard;
            Input.validation = UIInput.Validation.Integer;
            Input.onReturnKey = UIInput.OnReturnKey.Default;
            Input.onSubmit.Add(onSubmit_del);
            Input.onChange.Add(onChange_del);
        }

        if(showCashAndHomeCashNode != null)
        {
            if(showCashAndHomeCashNode.activeSelf)
            {
                showCashAndHomeCashNode.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Name, icon and ids are only updated when config is non-null; otherwise every field keeps its
    /// previous value.
    /// </summary>
    public void SetInfo(HOME_CONFIG config, int input_world_id)
    {
        if(config != null)
        {
            if(homeName_label!= null)
            {
                homeName_label.text =  UEGlobal.GetDataMan().GetTextByID((uint)config.house_id_name);
            }

            world_id = input_world_id;
            if(config != null)
            {
                house_id = config.house_id;
                if(homeIcon_Sprite != null)
                {
                    UEUITools.SetSpriteName(homeIcon_Sprite, UIUtility.GetIconName((uint)config.house_id_icon), UEUITools.SpriteSetType.None);
                }
            }
            else
            {
                house_id = ERROR_HOUSE_ID;
            }
        }
    }

    /// <summary>
    /// Call after SetInfo so the dialog opens with the floor price already typed in.
    /// </summary>
    public void SetPrice(int price)
    {
        minprice = price;
        HOME_PRICE_UPPER_LIMIT = GetHostTotalCash();
        if (Input != null)
        {
            Input.value = minprice.ToString();
        }
    }

    /// <summary>
    /// A valid send needs three things: the text parses, the price lies in [minprice, limit], and
    /// it does not exceed a fresh item count. Example: minprice 500 and limit 800. Text 300 shows
    /// the minimum notice and resets to 500. Text 900 shows the limit notice and also resets to
    /// 500. Text 600 with a current count of 550 is clamped to 550 and nothing is sent.
    /// </summary>
    void OnConfirmButtionClick()
    {
        int price;
        if (int.TryParse(Input.value, out price))
        {
            if (price >= minprice && price <= HOME_PRICE_UPPER_LIMIT)
            {
                // The count is read again because it may have dropped since SetPrice stored the
                // limit.
                int total = GetHostTotalCash();
                if (price > total)
                {
                    //超出持有的总现金时给出提示
                    price = total;
                    if (Input != null)
                    {
                        Input.value = price.ToString();
                    }
                    UEGlobal.ShowNotify(UEGlobal.GetString("HOME_PRICE_UPPERLIMIT2"),DlgTipMan.MessageType.ERROR,false);
                    return;
                }
                // Close is reached only after this send; every rejection path returns or skips it,
                // so the dialog stays open for correction.
                UEC2SCmd.HomeAuction(world_id, house_id, price);
            }
            else
            {

                if (price < minprice)
                {
                    UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("HOME_MIN_PRICE_LIMIT"), minprice), DlgTipMan.MessageType.ERROR, false);
                    Input.value = (minprice).ToString();
                    return;
                }
                else if (price > HOME_PRICE_UPPER_LIMIT)
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("HOME_PRICE_UPPERLIMIT2"),DlgTipMan.MessageType.ERROR,false);
                    Input.value = (minprice).ToString();
                    return;
                }
            }
            Close();
        }
        else
        {
            // TryParse fails on text that does not fit an int, such as an empty field or a number
            // too long.
            UEGlobal.ShowNotify(UEGlobal.GetString("HOME_PRICE_NOT_VALID"),DlgTipMan.MessageType.ERROR,false);
            Input.value = (minprice).ToString();
        }
    }

    /// <summary>
    /// Steps up by one while the value is below the current item count. For example, at a count of
    /// 800, a value of 800 shows the notice and stays unchanged.
    /// </summary>
    void OnAddButtionClick()
    {
        int curValue;
        if (Input != null && int.TryParse(Input.value, out curValue))
        {
            int total = GetHostTotalCash();
            if (curValue < total)
            {
                curValue ++;

                Input.value = curValue.ToString();
            }
            else
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("HOME_PRICE_UPPERLIMIT2"), DlgTipMan.MessageType.ERROR, false);
            }
        }
        
    }

    void OnReduceButtionClick()
    {
        int curValue;
        if (Input != null && int.TryParse(Input.value, out curValue))
        {
            // With minprice 500, a value of 500 gives 499, which is below the floor, so it shows
            // the notice instead of stepping.
            if(curValue - 1 < minprice)
            {
                UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("HOME_MIN_PRICE_LIMIT"), minprice), DlgTipMan.MessageType.ERROR, false);
            }
            else
            {
                curValue--;

                Input.value = curValue.ToString();
            }
        }
    }

    /// <summary>
    /// Clearing the manager's bid info follows the base close on every path, whether or not a bid
    /// was sent.
    /// </summary>
    public override void Close()
    {
        base.Close();
        UEHomeLandMan man = UEGlobal.GetHomelandMan();
        if (man != null)
        {
            man.ClearOnBidHouseInfo();
        }
    }

    /// <summary>
    /// Runs on each edit. It only blocks negative values (resetting to minprice) and values above
    /// the stored limit (clamping to it); the minimum bid is enforced later by submit and confirm.
    /// </summary>
    void OnInputChange()
    {
        int price;
        if (Input != null && int.TryParse(Input.value, out price))
        {
            if (price < 0)
            {
                UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("HOME_MIN_PRICE_LIMIT"), 0), DlgTipMan.MessageType.ERROR, false);
                price = minprice;
                Input.value = price.ToString();
            }
            else if (price > HOME_PRICE_UPPER_LIMIT)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("HOME_PRICE_UPPERLIMIT2"), DlgTipMan.MessageType.ERROR, false);
                price = HOME_PRICE_UPPER_LIMIT;
                Input.value = price.ToString();
            }
        }
    }

    /// <summary>
    /// On return key it clamps below-minimum text up to minprice and above-count text down to the
    /// fresh count. Unparsable text resets to minprice, but nothing is sent from here.
    /// </summary>
    void OnInputSubmit()
    {
        if (Input != null)
        {
            int price;
            if (int.TryParse(Input.value, out price))
            {
                if (price < minprice)
                {
                    UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("HOME_MIN_PRICE_LIMIT"), minprice), DlgTipMan.MessageType.ERROR, false);
                    price = minprice;
                    Input.value = price.ToString();
                }
                else
                {
                    int total = GetHostTotalCash();
                    if (price > total)
                    {
                        UEGlobal.ShowNotify(UEGlobal.GetString("HOME_PRICE_UPPERLIMIT2"), DlgTipMan.MessageType.ERROR, false);
                        price = total;
                        Input.value = price.ToString();
                    }
                }
            }
            else
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("HOME_PRICE_NOT_VALID"), DlgTipMan.MessageType.ERROR, false);
                Input.value = minprice.ToString();
            }
        }
    }

    /// <summary>
    /// Splits a target price into the part covered by item 2523 and the remainder. Example: target
    /// 1000 with 600 held gives remainder 400 and 600 shown in the two labels. A target of zero or
    /// below hides the node without reading the pack.
    /// </summary>
    void AdjustNum(int targetPrice)
    {
        if (targetPrice <= 0)
        {
            if (showCashAndHomeCashNode != null)
            {
                if (showCashAndHomeCashNode.activeSelf)
                {
                    showCashAndHomeCashNode.SetActive(false);
                }
            }
            return;
        }
        int homeCash = UEGlobal.GetHostPackSet().GetItemNum(2523u, true);
        if (targetPrice > homeCash)
        {
            CashNum = targetPrice - homeCash;
            homeCashNum =  homeCash;
            if (showCashAndHomeCashNode != null)
            {
                if(!showCashAndHomeCashNode.activeSelf)
                {
                    showCashAndHomeCashNode.SetActive(true);
                }
                if (cashLabel != null)
                {
                    cashLabel.text = CashNum.ToString();
                }

                if(homeCashLabel != null)
                {
                    homeCashLabel.text = homeCashNum.ToString();
                }
            }
        }
        else
        {
            if (showCashAndHomeCashNode != null)
            {
                if (showCashAndHomeCashNode.activeSelf)
                {
                    showCashAndHomeCashNode.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// This count is both the cap used by SetPrice, add, submit and confirm and the amount
    /// AdjustNum treats as covered.
    /// </summary>
    int GetHostTotalCash()
    {
        int hasHomeCash = UEGlobal.GetHostPackSet().GetItemNum(2523u, true);

        return hasHomeCash;
    }
}
