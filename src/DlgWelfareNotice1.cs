/*
 * Declares a separate panel type with all behaviour inherited from DlgWelfareBase.
 */
using UnityEngine;

public class DlgWelfareNotice1 : DlgWelfareBase {

}
