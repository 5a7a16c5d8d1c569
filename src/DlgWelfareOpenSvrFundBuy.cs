/*
 * Declares a separate panel type that inherits all behaviour from DlgWelfareCashBuy unchanged.
 */
using UnityEngine;

public class DlgWelfareOpenSvrFundBuy : DlgWelfareCashBuy
{
}
