/// <summary>
/// Fetches in-game notice documents from the Trident notice service and keeps them in static fields
/// for other code to read. FormatDocDic sends three separate asynchronous requests, one each for
/// the event, others and maintenance categories. Each success callback stores the returned list
/// both in its own field and under its category key in DictDocList. GetNewCateList then merges the
/// event and others lists into one content list, so it reflects only the results that have arrived
/// before it is called.
/// </summary>
public class UELineNoticeInGame
{
    /// <summary>
    /// Filled from the async callbacks in FormatDocDic, so a key is present only after its category
    /// request has succeeded. Entries are set by key, so a second successful fetch for the same
    /// category replaces the earlier list.
    /// </summary>
    public static System.Collections.Generic.Dictionary<Trident.IGNDocumentCategory, Trident.IGNDocumentList> DictDocList =
        new System.Collections.Generic.Dictionary<Trident.IGNDocumentCategory, Trident.IGNDocumentList>();
    /// <summary>
    /// Each of these three lists starts as an empty instance and is replaced by the service's list
    /// only when its request succeeds; on failure the previous value stays.
    /// </summary>
    public static Trident.IGNDocumentList EventDocList = new Trident.IGNDocumentList();         //save the document list by order
    public static Trident.IGNDocumentList OthersDocList = new Trident.IGNDocumentList();
    public static Trident.IGNDocumentList MaintenanceDocList = new Trident.IGNDocumentList();

    //get the document list from sdk by category
    public static void FormatDocDic()
    {
        // Without the service manager no request is sent, and all stored lists keep their current
        // contents.
        if (Trident.ServiceManager.getInstance() == null)
        {
            BelraVex.UELogMan.LogMsg("ServiceManager.getInstance() = null!", BelraVex.LoggerFile.LF_DEFAULT);
            return;
        }

        Trident.InGameNoticeService noticeService =
          Trident.ServiceManager.getInstance().getService<Trident.InGameNoticeService>(Trident.ServiceType.ServiceInGameNotice);

        // A null service also skips all three requests, but silently, unlike the null manager case
        // above, which is logged.
        if (noticeService != null)
        {
            //event
            System.Collections.ArrayList cateEvent = new System.Collections.ArrayList();
            cateEvent.Add(Trident.IGNDocumentCategory.CategoryEvent);

            // The single-element ArrayList is turned into a typed IGNDocumentCategory array for
            // the service call; the result arrives later in the delegate, not when this call
            // returns.
            noticeService.getDocumentList(0, (Trident.IGNDocumentCategory[])(cateEvent.ToArray(typeof(Trident.IGNDocumentCategory))),
              delegate (bool isSuccess, Trident.IGNDocumentList documentList, Trident.Error error)
              {
                  if (isSuccess)
                  {
                      // The field and the dictionary entry are set to the same list object. Each
                      // callback touches only its own category's field and key, so the three
                      // responses may complete in any order.
                      EventDocList = documentList;
                      DictDocList[Trident.IGNDocumentCategory.CategoryEvent] = documentList;
                      BelraVex.UELogMan.LogMsg("DlgLineNoticeBoard getDocumentList Event succeed! NUM =====" + documentList.getDocumentList().Count, BelraVex.LoggerFile.LF_DEFAULT);
                  }
                  else
                  {
                      BelraVex.UELogMan.LogMsg("DlgLineNoticeBoard getDocumentList Event failed!", BelraVex.LoggerFile.LF_DEFAULT);
                  }
              });

            //others
            System.Collections.ArrayList cateOthers = new System.Collections.ArrayList();
            cateOthers.Add(Trident.IGNDocumentCategory.CategoryOthers);

            noticeService.getDocumentList(0, (Trident.IGNDocumentCategory[])(cateOthers.ToArray(typeof(Trident.IGNDocumentCategory))),
              delegate (bool isSuccess, Trident.IGNDocumentList documentList, Trident.Error error)
              {
                  if (isSuccess)
                  {
                      OthersDocList = documentList;
                      DictDocList[Trident.IGNDocumentCategory.CategoryOthers] = documentList;
                      BelraVex.UELogMan.LogMsg("DlgLineNoticeBoard getDocumentList Others succeed! Num ===== " + documentList.getDocumentList().Count, BelraVex.LoggerFile.LF_DEFAULT);
                  }
                  else
                  {
                      BelraVex.UELogMan.LogMsg("DlgLineNoticeBoard getDocumentList Others failed!", BelraVex.LoggerFile.LF_DEFAULT);
                  }
              });

            //maintenance
            System.Collections.ArrayList cateMaintenance = new System.Collections.ArrayList();
            cateMaintenance.Add(Trident.IGNDocumentCategory.CategoryMaintenance);

            noticeService.getDocumentList(0, (Trident.IGNDocumentCategory[])(cateMaintenance.ToArray(typeof(Trident.IGNDocumentCategory))),
              delegate (bool isSuccess, Trident.IGNDocumentList documentList, Trident.Error error)
              {
                  if (isSuccess)
                  {
                      MaintenanceDocList = documentList;
                      DictDocList[Trident.IGNDocumentCategory.CategoryMaintenance] = documentList;
                      BelraVex.UELogMan.LogMsg("DlgLineNoticeBoard getDocumentList Maintenance succeed! Num === " + documentList.getDocumentList().Count, BelraVex.LoggerFile.LF_DEFAULT);
                  }
                  else
                  {
                      BelraVex.UELogMan.LogMsg("DlgLineNoticeBoard getDocumentList Maintenance failed!", BelraVex.LoggerFile.LF_DEFAULT);
                  }
              });
        }
    }    
    /// <summary>
    /// Event documents come first, followed by others documents; maintenance documents are not
    /// included. Before any callback has run, it reads the lists set at field initialization.
    /// </summary>
    public static Trident.IGNDocumentContentList GetNewCateList()
    {
        Trident.IGNDocumentContentList lstRes = new Trident.IGNDocumentContentList();
        if (lstRes != null)
        {
            lstRes.AddRange(EventDocList.getDocumentList());
            lstRes.AddRange(OthersDocList.getDocumentList());
        }
        return lstRes;
    }

}
