// Tween groups of the skill perfusion dialog's effects, named after the effects
public enum UIWidgetIndex
{
    ton_qiehuanjiankun_cs1_001 = 1,
    ton_qiehuanjiankun_cs1_002,
    ton_jinruronggojiangtrongguo,
    ton_ronghuajieguo,
}
