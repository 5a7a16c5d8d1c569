// Tween groups, pages, material slots and cool-down ids of the wing dialog (DlgWing)

// Tween groups on DlgWing, in the order the prefab lists its tweens
public enum DlgWingTweenIndex
{
    y_PanelIn = 0,
    y_PanelBack,
    y_ItemUpgrade,
    y_Eff_Break_Succeed_k,
}

// Tween group on the material root
public enum DlgWingMaterialTweenIndex
{
    TWEENINDEX_MATERIAL = 0,
}

// Pages of DlgWing: unlock, upgrade, fully upgraded, break
public enum WING_PAGE
{
    WING_PAGE_ONE = 1,
    WING_PAGE_TWO = 2,
    WING_PAGE_TREE = 3,     // DlgWing.mNowPage == 3 is the break page (UEHostWing.SetWingInfo)
    WING_PAGE_OK = 4,
}

// The five upgrade material slots
public enum WingUpgradeIndex
{
    item1 = 0,
    item2,
    item3,
    item4,
    item5,
}

// Normal cool-down slots (below 100, see UEHostCoolTime.GetCoolTime) of the wing requests
public enum E_COOLTIME
{
    COOLTIME_WING_UPGRADE = 20,
    COOLTIME_WING_BREAK = 21,
}

// Tabs of DlgWingMain
public enum TABINDEX_MAIN
{
    WINGHOST = 0,
    WINGQUENCHING = 1,
}
