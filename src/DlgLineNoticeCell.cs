/*
 * List cell for one notice document: Init writes its title and subtext and loads one banner image
 * chosen by display type, and expanding the cell loads the document's landing page. Init must run
 * before the cell is expanded, since OnExtend reads the stored document.
 */
using UnityEngine;
using Trident;

public class DlgLineNoticeCell : DlgFoldingScrollCell
{
    public UILabel TitlelLabel;
    public UILabel SubTextLabel;
    public DlgWebView WebViewImage1;
    public DlgWebView WebViewImage2;
    public DlgWebView LandingPage;

    IGNDocumentContent mData;


    public void Init(int index, IGNDocumentContent data)
    {
        mData = data;
        if (TitlelLabel != null)
        {
            TitlelLabel.text = data.getTitle();
        }
        if (SubTextLabel != null)
        {
            SubTextLabel.text = data.getSubText();
        }
        // Only "banner1" and "banner2" load an image; any other display type leaves both image
        // views untouched.
        if (data.getListDisplayType() == "banner1")
        {
            WebViewImage1.OpenURL(data.getBannerImageUrl1(), true);
        }
        else if (data.getListDisplayType() == "banner2")
        {
            WebViewImage2.OpenURL(data.getBannerImageUrl2(), true);
        }
    }

    public override void OnExtend(bool isExtend)
    {
        base.OnExtend(isExtend);

        if (isExtend && LandingPage != null)
        {
            LandingPage.OpenURL(mData.getLandingUrl(), true);
        }
    }
}
