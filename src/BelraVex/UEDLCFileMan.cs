/*
 * Keeps the version file in the persistent bundle directory in step with the version data shipped
 * with the client. LoadDLCFile does this synchronously from a Resources text asset. BeginCheckFile
 * starts an asynchronous StreamingAssets load that Update must keep pumping until OnLoadDLCFile
 * runs. Both paths read the persisted version into mPersistFile and parse the shipped one into
 * mStreamFile. When the shipped one should win, CopyFile wipes the bundle directory and writes
 * mStreamFile there. Each finished check ends in Release, which clears both versions and sets the
 * FINISHED state that IsFinished reports.
 */
using Confuse;
using System;
using System.IO;
using Update;
using UnityEngine;

namespace BelraVex 
{
    public class UEDLCFileMan
    {
        /// <summary>
        /// File name of the version file; it is the file written in the bundle directory and the
        /// name loaded from StreamingAssets.
        /// </summary>
        private const string VERSION_NAME = "version.txt";
        /// <summary>
        /// Resources path without extension, the form Resources.Load expects, of the text asset
        /// holding the shipped version bytes.
        /// </summary>
        private const string VERSION_PATH = "Version/version";

        public UEDLCFileMan()
        {
            mStreamFile = new Update.AssetVersion();
            mPersistFile = new Update.AssetVersion();
        }

        /// <summary>
        /// BeginCheckFile resets this to false; only SetIsSmallClient sets it to true, at the end
        /// of the asynchronous check.
        /// </summary>
        public bool IsSmallClient { get; set; }

        public bool IsFinished()
        {
            return mState == DLCFILE_STATE.FINISHED;
        }

        #region public methods

        /// <summary>
        /// Pumps the pending download each frame; once it reports CanDestroy it is released and
        /// dropped, so later calls do nothing.
        /// </summary>
        public void Update()
        {
            if (mFileDownLoading != null)
            {
                if(mFileDownLoading.CanDestroy()){
                    mFileDownLoading.Release();
                    mFileDownLoading = null;
                }
                else
                {
                    mFileDownLoading.Update();
                }
            }
        }

        /// <summary>
        /// Returns true on every path. A missing asset or unparsable bytes ends the check without
        /// copying. A different SepVersion forces a copy in either direction. Example: persisted
        /// Sep 1 Version 9 against shipped Sep 2 Version 3 copies. With equal SepVersion, a copy
        /// happens only when the persisted Version is zero or below or is older. Example: persisted
        /// 5 against shipped 7 copies.
        /// </summary>
        public bool LoadDLCFile()
        {
            mState = DLCFILE_STATE.BEGIN;
            // The persisted version is read first so that the comparisons below have something to
            // compare with.
            mPersistFile.LoadVersionForCheck(BelraVexFileUtil.BUNDLE_DIRECTORY + global::Update.UEUpdate.VersionName);
            TextAsset versionAsset = Resources.Load(VERSION_PATH) as TextAsset;
            if (null == versionAsset)
            {
                Release();
                return true;
            }

            if (!mStreamFile.LoadVersionFromBytes(versionAsset.bytes))
            {
                Release();
                return true;
            }

            if (mPersistFile.SepVersion != mStreamFile.SepVersion)
            {
                CopyFile(versionAsset.bytes);
            }
            else if (mPersistFile.Version <= 0 || mPersistFile.Version < mStreamFile.Version)
            {
                CopyFile(versionAsset.bytes);
            }
            

            Release();
            return true; 
        }

        /// <summary>
        /// Returns true even when the load cannot start. The outcome arrives later through
        /// OnLoadDLCFile, and the state stays LOADING until then. If a download object already
        /// exists, it is reused and this new param is not applied to it.
        /// </summary>
        public bool BeginCheckFile() 
        {
            mState = DLCFILE_STATE.BEGIN;
            IsSmallClient = false;
            mPersistFile.LoadVersionForCheck(BelraVexFileUtil.BUNDLE_DIRECTORY + VERSION_NAME);
            
            mState = DLCFILE_STATE.LOADING;
            UELoadParam param = new UELoadParam();
            param.Name = VERSION_NAME;
            param.CallAction = OnLoadDLCFile;
            param.FromStreamingAssets = true;

            if (mFileDownLoading == null)
            {
                mFileDownLoading = new UEDownLoading(param);
            }
            if (!mFileDownLoading.BeginLoad())
            {
                Release();
                return true;
            }
            // Pumps once immediately so the load makes progress before the next frame's Update.
            mFileDownLoading.Update();

            return true; 
        }
        
        /// <summary>
        /// Can be called more than once; the null check keeps a second call from touching a
        /// released download.
        /// </summary>
        public void Release() 
        {
            mStreamFile.Clear();
            mPersistFile.Clear();
            if (mFileDownLoading != null)
            {
                mFileDownLoading.Release();
                mFileDownLoading = null;
            }
            mState = DLCFILE_STATE.FINISHED;
        }

        //////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// load version file from www end
        /// </summary>
        private void OnLoadDLCFile(string name, UEDownLoading loading)
        {
            // Every failure still runs SetIsSmallClient and Release, so the state always reaches
            // FINISHED once the callback fires.
            if (loading == null || !loading.IsValid())
            {
                SetIsSmallClient();
                Release();
                return;
            }

            byte[] data = loading.WWWLoad.bytes;
            if (data == null)
            {
                SetIsSmallClient();
                Release();
                return;
            }

            if (!mStreamFile.LoadVersionFromBytes(data))
            {
                SetIsSmallClient();
                Release();
                return;
            }

            // Here the decision is left to AssetVersion.IsLess instead of the two separate checks
            // used in LoadDLCFile.
            if (AssetVersion.IsLess(mPersistFile, mStreamFile))
            {
                CopyFile(data);
            }

            // Must run before Release, because Release clears mStreamFile, which SetIsSmallClient
            // reads.
            SetIsSmallClient();
            Release();
        }
        #endregion

        #region private methods

        /// <summary>
        /// A shipped version whose SepVersion and Version are both zero marks the client as small.
        /// </summary>
        private void SetIsSmallClient()
        {
            if (mStreamFile.SepVersion == 0 && mStreamFile.Version == 0)
            {
                IsSmallClient = true;
            }
        }

        /// <summary>
        /// Creates the bundle directory if it is missing. Otherwise it resets attributes so
        /// read-only files can be deleted, then deletes only the top-level files; subdirectories
        /// stay. Exceptions are logged and swallowed, so CopyFile goes on to write even after a
        /// partial failure.
        /// </summary>
        private void CleanFile()
        {
            try
            {
                string path = BelraVexFileUtil.BUNDLE_DIRECTORY;
                path = Path.GetFullPath(path);
                DirectoryInfo dirInfo = new DirectoryInfo(path);
                if(!dirInfo.Exists){
                    dirInfo.Create();
                }else{
                    dirInfo.Attributes = FileAttributes.Normal;
                    FileInfo[] fileInfoArray = dirInfo.GetFiles();
                    foreach (FileInfo item in fileInfoArray)
                    {
                        item.Attributes = FileAttributes.Normal;
                        item.Delete();
                    }
                }
            }
            catch (Exception e)
            {
                UELogMan.LogException(e, LoggerFile.LF_DEFAULT);
            }
        }

        /// <summary>
        /// Clears the in-memory persisted version first, since the file behind it is about to be
        /// deleted. It then writes the already parsed mStreamFile through SaveVersion. Errors are
        /// logged, not rethrown.
        /// </summary>
        private void CopyFile(byte[] data)
        {
            try
            {
                mPersistFile.Clear();
                CleanFile();

                string path = Path.GetFullPath(BelraVexFileUtil.BUNDLE_DIRECTORY);
                // Appended by plain concatenation, so BUNDLE_DIRECTORY must already end with a
                // path separator.
                path += VERSION_NAME;
                mStreamFile.SaveVersion(path);
            }
            catch (System.Exception e)
            {
                UELogMan.LogException(e, LoggerFile.LF_DEFAULT);
            }
        }
        #endregion

        #region private variables

        /// <summary>
        /// Version parsed from the shipped or StreamingAssets data.
        /// </summary>
        private Update.AssetVersion mStreamFile;

        /// <summary>
        /// Version read from the persistent bundle directory.
        /// </summary>
        private Update.AssetVersion mPersistFile;

        /// <summary>
        /// Pending asynchronous load; it is null when idle.
        /// </summary>
        private UEDownLoading mFileDownLoading;

        /// <summary>
        /// Check progress: BEGIN, then LOADING for the async path, then FINISHED via Release.
        /// </summary>
        private DLCFILE_STATE mState;
        #endregion
    }
}
