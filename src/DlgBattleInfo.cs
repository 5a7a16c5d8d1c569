/*
 * Help panel opened by the battle panel's help button, adding nothing to DlgPanel.
 */
using UnityEngine;

public class DlgBattleInfo : DlgPanel
{
    //TIPS文本就在预制体上静态布置了
}
