/*
 * Notice board tab content. On init it asks the in-game notice service for the new-document
 * counts, the bottom banners and one document list per category. Each successful list is stored in
 * mDictDocList under its category as the callbacks arrive. ResetContent switches the shown
 * category and rebuilds the folding scroll view with that category's count, and OnCreateScrollCell
 * fills each cell from the same cached list. New takes its count from the fetchInfo result instead
 * of a document list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Trident;

public class DlgLineNoticeBoard : DlgPanel
{
    public DlgFoldingScrollView ScrollView;

    DlgLineNoticeBoardMain.ChildPanelEnum curType;

    /// <summary>
    /// Replaced as a whole when fetchInfo succeeds; until then it is the instance created here.
    /// </summary>
    NewDocumentCountWithCategoryList newDocList = new NewDocumentCountWithCategoryList();

    Dictionary<DlgLineNoticeBoardMain.ChildPanelEnum, IGNDocumentList> mDictDocList = new Dictionary<DlgLineNoticeBoardMain.ChildPanelEnum, IGNDocumentList>();
    
    public override void OnInit()
    {   
        base.OnInit();
        mDictDocList.Clear();

        InGameNoticeService igs = ServiceManager.getInstance().getService<InGameNoticeService>(ServiceType.ServiceInGameNotice);
        if (igs != null)
        {
            // On failure the previous count list is kept and only an error is logged.
            igs.fetchInfo(
                (bool isSuccess, IGNFetchedInfo fetchedInfo, Error error) =>
                {
                    if (isSuccess)
                    {
                        newDocList = fetchedInfo.getNewDocumentCountList();
                    }
                    else
                    {
                        BelraVex.UELogMan.LogError("fetch info failded!", BelraVex.LoggerFile.LF_DEFAULT);
                    }
                }
            );



            igs.getBanners("bottom", 
                (bool isSuccess, IGNBannerInfoList bannerInfoList, Error error) => 
                {
                }
            );

            // Requests run for each category from Event up to but not including Others, so Others
            // gets no cached list here.
            for (DlgLineNoticeBoardMain.ChildPanelEnum cate = DlgLineNoticeBoardMain.ChildPanelEnum.Event; cate < DlgLineNoticeBoardMain.ChildPanelEnum.Others; cate++)
            {
                // Copies the loop variable because a C# for-loop variable is shared by every
                // closure made in the loop; without the copy a callback could store its list under
                // a later category.
                DlgLineNoticeBoardMain.ChildPanelEnum category = cate;
                System.Collections.ArrayList categoryList = new System.Collections.ArrayList();
                categoryList.Add(cate);
                igs.getDocumentList(
                    0,
                    (IGNDocumentCategory[])categoryList.ToArray(typeof(IGNDocumentCategory)),
                    (bool isSuccess, IGNDocumentList documentList, Error error) =>
                    {
                        if (isSuccess)
                        {
                            mDictDocList[category] = documentList;
                        }
                        else
                        {

                        }
                    }
                );
            }


            if (ScrollView != null)
            {
                // curType is still New, its default, unless ResetContent ran before this point.
                if (curType == DlgLineNoticeBoardMain.ChildPanelEnum.New)
                {
                    ScrollView.Init(newDocList.Count, OnCreateScrollCell);
                    ScrollView.UpdateView();
                }
                else
                {
                    ScrollView.Init(mDictDocList[curType].getDocumentList().Count, OnCreateScrollCell);
                    ScrollView.UpdateView();
                }
            }

        }
    }

    public void ResetContent(DlgLineNoticeBoardMain.ChildPanelEnum type)
    {
        // Values at or beyond COUNT are ignored and leave the current view unchanged.
        if (type < DlgLineNoticeBoardMain.ChildPanelEnum.COUNT)
        {
            curType = type;
            if (curType == DlgLineNoticeBoardMain.ChildPanelEnum.New)
            {
                ScrollView.Init(newDocList.Count, OnCreateScrollCell);
                ScrollView.UpdateView();
            }
            else
            {
                IGNDocumentList docList;
                // A category whose list has not arrived, or whose request failed, shows zero cells
                // instead of throwing.
                int count = mDictDocList.TryGetValue(curType, out docList) ? docList.getDocumentList().Count : 0;
                ScrollView.Init(count, OnCreateScrollCell);
                ScrollView.UpdateView();
            }
        }
    }

    public void OnCreateScrollCell(DlgGridCell item, int index)
    {
        DlgLineNoticeCell cell = item.GetComponent<DlgLineNoticeCell>();
        // Always reads the current category's list, so switching tabs must call ResetContent
        // before cells are rebuilt; New has no list of its own, and its cells are left as they are.
        IGNDocumentList docList;
        if (cell != null && mDictDocList.TryGetValue(curType, out docList))
        {
            cell.Init(index, docList.getDocumentList()[index]);
        }
    }
}
