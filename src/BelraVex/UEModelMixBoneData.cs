/*
 * Pair of bone-name lists, one for the upper body and one for the lower body, that a skeleton uses
 * to limit which bones an animation drives. Setting UpName or DownName fills the matching list
 * from a prefab found in Resources: the prefab is instantiated, the names of the transforms under
 * its root are collected, and the copy is destroyed. Only the lists are saved and loaded, each as
 * a count followed by that many strings, upper list first; UpName and DownName are not part of the
 * stream. Clone copies both lists from another instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    public class UEModelMixBoneData
    {
        public const string Format_MixBoneCount = "MixBoneCount: ";
        public const string Format_MixBone = "MixBone: ";

        public const string msUpBoneExt = "_UpBone";
        public const string msDownBoneExt = "_DownBone";

        protected string mUpName = string.Empty;
        protected string mDownName = string.Empty;
        protected string[] mUpBoneList;
        protected string[] mDownBoneList;
        /// <summary>
        /// Scratch list shared by both setters; it is cleared before and after each use.
        /// </summary>
        List<string> nlist = new List<string>();
        public UEModelMixBoneData()
        {
            // The lists start empty rather than null, so readers get zero-length arrays until
            // Clear or Load replaces them.
            mDownBoneList = new string[0];
            mUpBoneList = new string[0];
        }

        [UEDisplayName("上半身融合骨骼名字")]
        [UEEditorField(UEEditorFieldTypes.NameOfObject)]
        public string UpName
        {
            get { return mUpName; }
            // Assigning the name rebuilds UpBoneList at once; if the resource is not found, the
            // previous list stays.
            set { mUpName = value; SetUpBoneName(mUpName); }
        }


        [UEDisplayName("上半身融合骨骼")]
        [UEPropertyShow(UEPropertyShowType.ReadOnly)]
        public string[] UpBoneList
        {
            get { return mUpBoneList; }
            set { mUpBoneList = value; }
        }

        [UEEditorField(UEEditorFieldTypes.NameOfObject)]
        [UEDisplayName("下半身融合骨骼名字")]
        public string DownName
        {
            get { return mDownName; }
            set { mDownName = value; SetDownBoneName(mDownName); }
        }

        [UEPropertyShow(UEPropertyShowType.ReadOnly)]
        [UEDisplayName("下半身融合骨骼")]
        public string[] DownBoneList
        {
            get { return mDownBoneList; }
            set { mDownBoneList = value; }
        }

        protected void Clear()
        {
            // Nulls both lists; Load and Clone assign new arrays right after.
            UpBoneList = null;
            DownBoneList = null;
        }

        public bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null || fs.Reader == null)
            {
                return false;
            }

            Clear();
            // The count is read as an Int32; zero yields an empty array.
            int cnt = fs.Reader.ReadInt32();

            UpBoneList = new string[cnt];
            for (int i = 0; i < cnt; ++i)
            {
                UpBoneList[i] = EditSLBinary.LoadString(fs);
            }
            cnt = fs.Reader.ReadInt32();
            DownBoneList = new string[cnt];
            for (int i = 0; i < cnt; ++i)
            {
                DownBoneList[i] = EditSLBinary.LoadString(fs);
            }
            return true;
        }

        public bool Save(UEBinaryFile fs)
        {
            if (fs == null || fs.Writer == null)
            {
                return false;
            }
            // A null list is written as count 0, which Load reads back as an empty array, not
            // null.
            int cnt = UpBoneList == null ? 0 : UpBoneList.Length;
            fs.Writer.Write(cnt);
            for (int i = 0; i < cnt; ++i)
            {
                EditSLBinary.SaveString(fs, UpBoneList[i]);
            }
            cnt = DownBoneList == null ? 0 : DownBoneList.Length;
            fs.Writer.Write(cnt);
            for (int i = 0; i < cnt; ++i)
            {
                EditSLBinary.SaveString(fs, DownBoneList[i]);
            }
            return true;
        }

        internal bool Clone(UEModelMixBoneData data)
        {
            Clear();
            // Both source lists must be non-null, because their Length is read. UpName and
            // DownName are not copied. The strings go into new arrays, so later changes to the
            // source arrays do not reach this instance.
            int cnt = data.UpBoneList.Length;
            UpBoneList = new string[cnt];
            for (int i = 0; i < cnt; ++i)
            {
                UpBoneList[i] = data.UpBoneList[i];
            }

            cnt = data.DownBoneList.Length;
            DownBoneList = new string[cnt];
            for (int i = 0; i < cnt; ++i)
            {
                DownBoneList[i] = data.DownBoneList[i];
            }

            return true;
        }

        public void SetUpBoneName(string name)
        {
            // A failed lookup, or an instance that is not a GameObject, leaves UpBoneList
            // unchanged.
            UnityEngine.Object obj = BelraVexRoot.ResMgr.GetObjectInResources(name);
            if (null != obj)
            {
                GameObject go = UEGameObjectUtil.Instantiate(obj) as GameObject;
                if (null != go)
                {
                    nlist.Clear();
                    // Passing true includes inactive children. The root is skipped by name, and so
                    // is any child that shares the root's name. Example: root Bip01 with children
                    // Spine and Bip01 gives [Spine].
                    Transform[] ts = go.GetComponentsInChildren<Transform>(true);
                    foreach (Transform t in ts)
                    {
                        if (t.name == go.transform.name) continue;
                        nlist.Add(t.name);
                    }
                    UpBoneList = nlist.ToArray();
                    // The temporary copy is destroyed as soon as its names have been read.
                    UEGameObjectUtil.Destroy(go, false);
                    nlist.Clear();
                }
            }

        }

        public void SetDownBoneName(string name)
        {
            // Same steps as SetUpBoneName, but it fills DownBoneList.
            UnityEngine.Object obj = BelraVexRoot.ResMgr.GetObjectInResources(name);
            if (null != obj)
            {
                GameObject go = UEGameObjectUtil.Instantiate(obj) as GameObject;
                if (null != go)
                {
                    nlist.Clear();
                    Transform[] ts = go.GetComponentsInChildren<Transform>(true);
                    foreach (Transform t in ts)
                    {
                        if (t.name == go.transform.name) continue;
                        nlist.Add(t.name);
                    }
                    DownBoneList = nlist.ToArray();
                    UEGameObjectUtil.Destroy(go, false);
                    nlist.Clear();
                }
            }
        }
    }
}//namespace
