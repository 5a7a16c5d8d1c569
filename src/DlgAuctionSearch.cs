using UnityEngine;

/// <summary>
/// Searching the auction house by item name: the name goes to the auction search (by name, from
/// the first page) and the results show in the buying page.
/// </summary>
public class DlgAuctionSearch : DlgPanel
{
    public UIInput NameInput;
    public DlgButton SearchBtn;

    public override void OnPostInit()
    {
        base.OnPostInit();
        if (SearchBtn != null)
        {
            SearchBtn.SetOnClickCallback(OnSearchClick);
        }
    }

    void OnSearchClick()
    {
        UEAuctionMan man = UEGlobal.GetAuctionMan();
        string name = NameInput != null ? NameInput.value.Trim() : string.Empty;
        if (man == null || name.Length == 0)
        {
            return;
        }
        man.CurSearchType = UEAuctionMan.SearchType.Name;
        man.CurSearchName = name;
        man.CurPage = 0;
        man.AuctionSearch();
        Close();
    }
}
