// Stand-in for the Trident SDK (sign-in, in-game notices, Growthy logs): signed in on this machine, the banners of its
// Notices folder (a plain file a position, a line a banner), no notice documents, logs written to a local file.
using System;
using System.Collections.Generic;

namespace Trident
{
    public class TridentSDK
    {
        static TridentSDK sInstance = new TridentSDK();

        public static TridentSDK getInstance()
        {
            return sInstance;
        }

        /// <summary>
        /// The SDK starts at once here, so it is never part way through starting.
        /// </summary>
        public bool isInitializing()
        {
            return false;
        }
    }

    public enum ServiceType
    {
        ServiceGrowthy,
        ServiceInGameNotice,
    }

    public class ServiceManager
    {
        static ServiceManager sInstance = new ServiceManager();

        Dictionary<ServiceType, object> mServices = new Dictionary<ServiceType, object>();

        public static ServiceManager getInstance()
        {
            return sInstance;
        }

        public T getService<T>(ServiceType type) where T : class
        {
            object service;
            if (!mServices.TryGetValue(type, out service))
            {
                if (type == ServiceType.ServiceInGameNotice)
                {
                    service = new InGameNoticeService();
                }
                else if (type == ServiceType.ServiceGrowthy)
                {
                    service = new GrowthyService();
                }
                mServices[type] = service;
            }
            return service as T;
        }
    }

    public enum AuthProvider
    {
        AuthProviderGuest,
        AuthProviderLINE,
        AuthProviderGoogle,
    }

    /// <summary>
    /// The sign-in: the account of this machine's user with the provider chosen (its name before
    /// the user's, e.g. line_someone), signed in at once. The provider of the last sign-in is kept
    /// on this machine (PlayerPrefs) until a logout; before one, and after it, it is the guest's.
    /// </summary>
    public class AuthManager
    {
        static AuthManager sInstance = new AuthManager();

        public static AuthManager getInstance()
        {
            return sInstance;
        }

        const string PROVIDER_KEY = "TridentProvider";

        string mUserId = null;

        public AuthProvider getProviderId()
        {
            return (AuthProvider)UnityEngine.PlayerPrefs.GetInt(PROVIDER_KEY, (int)AuthProvider.AuthProviderGuest);
        }

        // Signs in the account of this machine with the provider at once.
        public void login(AuthProvider provider, Action<bool, string, Error> callback)
        {
            UnityEngine.PlayerPrefs.SetInt(PROVIDER_KEY, (int)provider);
            mUserId = provider.ToString().Substring("AuthProvider".Length).ToLowerInvariant() + "_" + Environment.UserName;
            if (callback != null)
            {
                callback(true, mUserId, null);
            }
        }

        public void logout()
        {
            mUserId = null;
            UnityEngine.PlayerPrefs.DeleteKey(PROVIDER_KEY);
        }

        public string getUserId()
        {
            return mUserId;
        }
    }

    /// <summary>
    /// The store: no payment can be made here, so every purchase answers unpaid.
    /// </summary>
    public class PurchaseManager
    {
        static PurchaseManager sInstance = new PurchaseManager();

        public static PurchaseManager getInstance()
        {
            return sInstance;
        }

        public void purchase(string productId, Action<bool, Error> callback)
        {
            if (callback != null)
            {
                Error error = new Error();
                error.code = 1;
                error.message = "unpaid";
                callback(false, error);
            }
        }
    }

    /// <summary>
    /// What a failed request reports.
    /// </summary>
    public class Error
    {
        public int code;
        public string message;
    }

    // Numbered as the notice board's tabs.
    public enum IGNDocumentCategory
    {
        CategoryEvent = 1,
        CategoryMaintenance = 5,
        CategoryOthers = 6,
    }

    public class IGNDocumentContent
    {
        string mTitle = string.Empty;
        string mSubText = string.Empty;
        string mListDisplayType = string.Empty;
        string mBannerImageUrl1 = string.Empty;
        string mBannerImageUrl2 = string.Empty;
        string mLandingUrl = string.Empty;

        public string getTitle() { return mTitle; }
        public string getSubText() { return mSubText; }
        public string getListDisplayType() { return mListDisplayType; }
        public string getBannerImageUrl1() { return mBannerImageUrl1; }
        public string getBannerImageUrl2() { return mBannerImageUrl2; }
        public string getLandingUrl() { return mLandingUrl; }
    }

    public class IGNDocumentContentList : List<IGNDocumentContent>
    {
    }

    public class IGNDocumentList
    {
        IGNDocumentContentList mDocuments = new IGNDocumentContentList();

        public IGNDocumentContentList getDocumentList()
        {
            return mDocuments;
        }
    }

    public class NewDocumentCountWithCategory
    {
        public IGNDocumentCategory category;
        public int count;
    }

    public class NewDocumentCountWithCategoryList : List<NewDocumentCountWithCategory>
    {
    }

    public class IGNFetchedInfo
    {
        NewDocumentCountWithCategoryList mNewDocumentCounts = new NewDocumentCountWithCategoryList();

        public NewDocumentCountWithCategoryList getNewDocumentCountList()
        {
            return mNewDocumentCounts;
        }
    }

    public class IGNBannerInfoList : List<string>
    {
    }

    /// <summary>
    /// The notice service: no notice server is reached from here, so every request answers at
    /// once, successfully: the banners of a position are the lines of Notices/position.txt beside
    /// this stand-in (none without the file); there are no documents.
    /// </summary>
    public class InGameNoticeService
    {
        public void fetchInfo(Action<bool, IGNFetchedInfo, Error> callback)
        {
            if (callback != null)
            {
                callback(true, new IGNFetchedInfo(), null);
            }
        }

        public void getBanners(string position, Action<bool, IGNBannerInfoList, Error> callback)
        {
            IGNBannerInfoList banners = new IGNBannerInfoList();
            string file = System.IO.Path.Combine(AppContext.BaseDirectory, "Notices", position + ".txt");
            if (System.IO.File.Exists(file))
            {
                banners.AddRange(System.IO.File.ReadAllLines(file));
            }
            if (callback != null)
            {
                callback(true, banners, null);
            }
        }

        public void getDocumentList(int page, IGNDocumentCategory[] categories, Action<bool, IGNDocumentList, Error> callback)
        {
            if (callback != null)
            {
                callback(true, new IGNDocumentList(), null);
            }
        }
    }

    /// <summary>
    /// The Growthy log service: events wait in a queue until flushed; with no log server here a
    /// flush writes them to growthy.log in the persistent folder, a line each (category, tab,
    /// event). The last profile sent is kept.
    /// </summary>
    public class GrowthyService
    {
        List<KeyValuePair<string, string>> mPending = new List<KeyValuePair<string, string>>();
        string mProfile;

        public void trackCustomizedEvent(string data, string category)
        {
            mPending.Add(new KeyValuePair<string, string>(category, data));
        }

        public void flushCustomizedEvents()
        {
            using (System.IO.StreamWriter log = System.IO.File.AppendText(System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, "growthy.log")))
            {
                for (int i = 0; i < mPending.Count; i++)
                {
                    log.WriteLine(mPending[i].Key + "\t" + mPending[i].Value);
                }
            }
            mPending.Clear();
        }

        public void sendProfile(string profile, bool immediately)
        {
            mProfile = profile;
        }
    }
}
