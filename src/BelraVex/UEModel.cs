/*
 * Builds and runs a character model out of parts: one skeleton plus skins, attachments, animation
 * and a dynamic part, all kept in one component list and saved to or loaded from a versioned
 * binary layout. Loading is a chain of callbacks. LoadModel asks the resource manager for data,
 * and OnLoadData clones or parses it and drops any parts the actor asks to skip. SetSkeleton loads
 * the skeleton, OnSkeletonLoaded indexes its bones and starts every other part, and OnCompLoaded
 * waits until every part is loaded, merges skins and hands the skeleton object to the entity.
 * LoadingState records how far this chain got, and SendLoadCallBack reports failures and
 * skeleton-only models to the entity.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
	/// <summary>
	/// Model component of an entity: it owns the part list, the bone lookup tables and the action
	/// managers, and the per-frame Update and LateUpdate calls pass through it to every part.
	/// </summary>
	public class UEModel : UEEntityComponent
	{	
		#region model attribute
		/// <summary>
		/// Uniform scale stored with the model data; Load overwrites it from the file and CloneData
		/// copies it from the source model.
		/// </summary>
		protected float mScale = 1.0f;
		/// <summary>
		/// Progress marker for the asynchronous load chain; Reset puts it back to INIT and
		/// SendLoadCallBack reads it to decide success or failure.
		/// </summary>
		internal MODEL_LOAD_STATE LoadingState { get; set; }	
		/// <summary>
		/// Skin path taken from a skin part that was dropped because of the actor's skip flags,
		/// kept so SetDefaultSkin can load it later.
		/// </summary>
		internal string SkinPath { get; set; }
		/// <summary>
		/// Set when a skin part arrives through LoadComp or CloneData; Reset clears it.
		/// </summary>
		internal bool HasDefaultSkin { get; set; }
		internal string ModelName { get; private set; }	
		
		[UEDisplayName("缩放")]
		public float Scale
		{
			get { return mScale; }
			set { mScale = value; }
		}
		
		[UEEditorField(UEEditorFieldTypes.HasOneChild)]
		public UEModelAABBInfo AABBInfo
		{
			get {return mAABBInfo;}
			set{ mAABBInfo = value; }
		}
		
		[UEEditorField(UEEditorFieldTypes.HasChildren)]
		public List<UEModelComponent> ListComponent
		{
			get {return mListObjectComponent;}
			set{ mListObjectComponent = value; }
		}
		
		internal UEModelSkeleton Skeleton { get { return mSkeleton; } }
		
		[UEEditorField(UEEditorFieldTypes.UnEditable)]
		public UEModelAnimation ModelAnimation {get;set;}		
						
		[UEEditorField(UEEditorFieldTypes.UnEditable)]
		public UEModelDynCov ModelDynCov {get;set;}
		
		/// <summary>
		/// Null until the skeleton part exists and has created its object, so callers must check
		/// the result.
		/// </summary>
		internal Transform ModelTransform
		{ get{ return (Skeleton != null && Skeleton.CompObject != null ) ? Skeleton.CompObject.transform : null; } }

		[UEEditorField(UEEditorFieldTypes.UnEditable)]
		public UEActionMan ActionMan
		{
			get{ return mCurActionMan;}
			set{ mCurActionMan = value;}
		}
		
		[UEEditorField(UEEditorFieldTypes.UnEditable)]
		public UELogicActionBarMan ActionBarMan { get; set; }
		
		internal UEActorEntity ActorEntity { get{return Entity as UEActorEntity; }}		
		#endregion
		
		#region Actions
		/// <summary>
		/// Returns the live dictionary rather than a copy, so callers see later changes made by
		/// SetupTransforms and Reset.
		/// </summary>
		public Dictionary<string, Transform > GetSkeletonTransforms()
		{
			return mDictSkeletonTransforms;
		}
		
		/// <summary>
		/// Returns null for an unknown bone name instead of throwing.
		/// </summary>
		internal Transform GetSkeletonTransform(string name)
		{
			Transform tf = null;
			mDictSkeletonTransforms.TryGetValue(name, out tf);
			return tf;
		}
		
		/// <summary>
		/// Picks the "BJ_" bone closest to curPos. With no skeleton object it returns null; with no
		/// BJ bones it falls back to the skeleton root; with one it returns it without measuring.
		/// Squared distances are compared because they keep the same order as real ones: points 3
		/// and 4 units away give 9 and 16, so the first wins.
		/// </summary>
		internal Transform GetNearestBJHangPoint(Vector3 curPos)
		{
			if(null == Skeleton || null == Skeleton.CompObject )
			{
				return null;
			}
			Transform tf = Skeleton.CompObject.transform;
			if( mListBJHangPointTransforms.Count <= 0 )
			{
				return tf;
			}
			if(mListBJHangPointTransforms.Count == 1 )
			{
				return mListBJHangPointTransforms[0];
			}			
			float compdist = float.MaxValue;
			for(int i = 0; i < mListBJHangPointTransforms.Count; ++i )
			{
				Vector3 offsetpos = mListBJHangPointTransforms[i].position-curPos ;
				float mag = offsetpos.sqrMagnitude;
				if( mag < compdist )
				{
					compdist = mag;
					tf = mListBJHangPointTransforms[i];
				}
			}
			return tf;			
		}
		
		/// <summary>
		/// Matches anywhere in the bone name, not just at the start: a prename of "Hand" matches
		/// both "L_Hand" and "HandTip".
		/// </summary>
		public List<string> GetBoneListByPreName(string prename)
		{
			List<string> list_name = new List<string>();		
			foreach(KeyValuePair<string,Transform> kv in mDictSkeletonTransforms)
			{
				if(kv.Key.Contains(prename))
				{
					list_name.Add(kv.Key);
				}
			}
			
			return list_name;
		}

        /// <summary>
        /// The action manager and AABB info are created here, and Reset and Save call them without
        /// a null check.
        /// </summary>
        public UEModel()
        {
        	mCurActionMan = new UEActionMan(this);
        	mAABBInfo = new UEModelAABBInfo(this);
        	LoadingState = MODEL_LOAD_STATE.INIT;
        	ActionBarMan = new UELogicActionBarMan(this);
        	isHideWeapon = false;
        }

        /// <summary>
        /// Order per frame: base entity logic, then each part, then actions, then the action bar,
        /// then the head-name mover that follows a hang point.
        /// </summary>
        internal override void Update()
        {
            base.Update();
			for (int i = 0; i < mListObjectComponent.Count; ++i)
			{
				mListObjectComponent[i].Update();
			}
			
			if(null != mCurActionMan)
			{
				mCurActionMan.Update();
			}

			if (ActionBarMan != null)
			{
				ActionBarMan.Update();
			}
			
			UpdateSpecialHanger();			
        }

        /// <summary>
        /// Only the parts get LateUpdate; the managers are ticked in Update alone.
        /// </summary>
        public override void LateUpdate()
        {
            for (int i = 0; i < mListObjectComponent.Count; ++i)
			{
				mListObjectComponent[i].LateUpdate();
			}			
        }

        /// <summary>
        /// Reset runs first, while the skeleton is still known, so parts and meshes can be torn
        /// down; then the name mover is dropped and OnLoadData is detached from ModelName's asset
        /// request.
        /// </summary>
        internal override void OnDestroy()
        {
			base.OnDestroy();
            Reset();
			
			if (mNameMove != null)
			{
				mNameMove.Reset();
				mNameMove = null;
			}
			mAABBInfo = null;
            BelraVexRoot.ResMgrImp.ReleaseAssetCallback(ModelName, OnLoadData );
        }
		
		/// <summary>
		/// Forwards a hanger change to both managers; the action bar is optional, so it is
		/// null-checked.
		/// </summary>
		internal void DoChangeHanger()
		{
            if (null != mCurActionMan)
            {
                mCurActionMan.DoChangeHanger();
            }
            if (null == ActionBarMan)
            {
                return;
            }
            ActionBarMan.DoChangeHanger();
        }
		
        /// <summary>
        /// Order matters here. DestroyRenderMesh needs the skeleton's renderer, so it runs before
        /// mSkeleton is nulled.
        /// </summary>
        private void Reset()
        {
            // The animation part is destroyed with false and taken out of the list before the loop
            // below destroys the remaining parts with true.
            LoadingState = MODEL_LOAD_STATE.INIT;
            if (ActionBarMan != null)
            {
				ActionBarMan.Destroy();
			}
            mCurActionMan.Destroy();
            mAABBInfo.Destroy();
            UEModelAnimation animation = this.GetUEModelComponent<UEModelAnimation>();
            if (null != animation)
            {
                animation.Destroy(false);
                mListObjectComponent.Remove(animation);
            }

            // Attachment definitions set aside by the skip flags are released and forgotten, so
            // SetDefaultAttacher has nothing to restore afterwards.
            for (int i = 0; i < mLstAttachData.Count; ++i)
            {
                mLstAttachData[i].ReleaseData();
            }
            mLstAttachData.Clear();

            DestroyRenderMesh();
            HasDefaultSkin = false;
            SkinPath = null;
            mSkeleton = null;
            ModelAnimation = null;
            ModelDynCov = null;

            for (int i = 0; i < mListObjectComponent.Count; ++i)
            {
                mListObjectComponent[i].Destroy(true);
            }
            mDictSkeletonTransforms.Clear();
            mListBJHangPointTransforms.Clear();
            mListObjectComponent.Clear();
        }

        /// <summary>
        /// Gives the directory part of the skeleton's name, or an empty string when there is no
        /// skeleton.
        /// </summary>
        public string GetModelPath()
        {
            if (Skeleton != null)
            {
                return BelraVexFileUtil.GetFileDirByPathName(Skeleton.Name);
            }
            return string.Empty;
        }

        internal bool GetEntityVisible()
        {
            return Entity == null ? false : Entity.Visible;
        }

        internal int GetEntityLayer()
        {
            return Entity == null ? 0 : Entity.Layer;
        }

        /// <summary>
        /// A null part is refused. A part marked CanMulity can always be added; any other part only
        /// when no part of exactly the same runtime type is already in the list.
        /// </summary>
        public bool CanAddComponent(UEModelComponent comp)
        {
            if (comp == null)
            {
                return false;
            }

            if (comp.CanMulity == true)
            {
                return true;
            }

            for (int i = 0; i < mListObjectComponent.Count; ++i)
            {
                if (mListObjectComponent[i].GetType() == comp.GetType())
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Adds a ready-made part and records the skeleton, animation or dynamic part in its
        /// shortcut field. Unlike the generic overload, it does not register OnCompLoaded.
        /// </summary>
        public void AddUEModelComponent(UEModelComponent comp)
		{
			comp.Owner = this;
			ListComponent.Add(comp);
			if(comp.GetType() == typeof(UEModelSkeleton))
			{
				mSkeleton = comp as UEModelSkeleton;
			}
			else if(comp.GetType() == typeof(UEModelAnimation))
			{
				ModelAnimation = comp as UEModelAnimation;
			}
			else if(comp.GetType() == typeof(UEModelDynCov))
			{
				ModelDynCov = comp as UEModelDynCov;
			}
		}

        /// <summary>
        /// Every part except the skeleton gets OnCompLoaded as its loaded action, so each part that
        /// finishes loading re-runs the all-loaded check. The skeleton instead reports through
        /// OnSkeletonLoaded once SetSkeleton subscribes to it.
        /// </summary>
        public T AddUEModelComponent<T>() where T : UEModelComponent, new()
        {
            T comp = new T();
            comp.Owner = this;
            mListObjectComponent.Add(comp);
            if (typeof(T) == typeof(UEModelSkeleton))
            {
                mSkeleton = comp as UEModelSkeleton;
            }
            else
            {
                comp.AddLoadedAction(OnCompLoaded);
                if (typeof(T) == typeof(UEModelAnimation))
                {
                    ModelAnimation = comp as UEModelAnimation;
                }
            }
            return comp;
        }

        /// <summary>
        /// Uses an "as" cast, so subclasses of T are included; GetUEModelComponent below matches
        /// the exact type only. The result is never null, only possibly empty.
        /// </summary>
        public T[] GetUEModelComponents<T>() where T : UEModelComponent
        {
            List<T> comps = new List<T>();
            for (int i = 0; i < mListObjectComponent.Count; ++i)
            {
                UEModelComponent comp = mListObjectComponent[i];
                T tcomp = comp as T;
                if (null != tcomp)
                {
                    comps.Add(tcomp);
                }
            }
            return comps.ToArray();
        }

        /// <summary>
        /// First part whose runtime type is exactly T, or null.
        /// </summary>
        public T GetUEModelComponent<T>() where T : UEModelComponent
        {
            for (int i = 0; i < mListObjectComponent.Count; ++i)
            {
                if (mListObjectComponent[i].GetType() == typeof(T))
                {
                    return mListObjectComponent[i] as T;
                }
            }
            return null;
        }

        /// <summary>
        /// Scans from the end, so with two parts of the same type the later one is removed. It gets
        /// ReleaseData rather than Destroy and is handed back to the caller.
        /// </summary>
        public UEModelComponent RemoveComps(UEMODEL_TYPE type)
        {
            for (int i = mListObjectComponent.Count - 1; i >= 0; --i)
            {
                UEModelComponent comp = mListObjectComponent[i];
                if (comp.ModelType == type)
                {
                    comp.ReleaseData();
                    mListObjectComponent.RemoveAt(i);
                    return comp;
                }
            }
            return null;
        }

		public int GetUEModelComponentCount()
		{
			return mListObjectComponent.Count; 
		}
		
		public UEModelComponent GetUEModelComponentByIndex(int index)
		{
			return ListComponent[index]; 
		}
		
        /// <summary>
        /// An index outside the list is ignored silently.
        /// </summary>
        public void DelUEModelComponentByIndex(int index)
        {
			if(index >= 0 && index < mListObjectComponent.Count )
			{
                mListObjectComponent[index].Destroy(true);
				mListObjectComponent.RemoveAt(index);
			}
			return ; 
        }
		
        /// <summary>
        /// Only parts whose ModelType is ATTACH are compared, and the first with a matching hanger
        /// name wins.
        /// </summary>
        public UEModelAttach GetUEModelAttachByHangerName(string name)
        {
            for (int i = 0; i < mListObjectComponent.Count; ++i)
            {
                if (mListObjectComponent[i].ModelType != UEMODEL_TYPE.ATTACH)
                {
                    continue;
                }

                UEModelAttach attach = mListObjectComponent[i] as UEModelAttach;
                if (null != attach && attach.HangerName == name)
                {
                    return attach;
                }
            }
            return null;
        }

        /// <summary>
        /// Removes at most one attachment, destroying it before taking it out of the list; the loop
        /// stops right away, so the shifted indices are never read.
        /// </summary>
        public void RemoveAttachByHangerName(string name)
        {
            for (int i = 0; i < mListObjectComponent.Count; ++i)
            {
                if (mListObjectComponent[i].ModelType != UEMODEL_TYPE.ATTACH)
                {
                    continue;
                }

                UEModelAttach attach = mListObjectComponent[i] as UEModelAttach;
                if (null != attach && attach.HangerName == name)
                {                   
                    mListObjectComponent[i].Destroy(true);
                    mListObjectComponent.Remove(mListObjectComponent[i]);
                    break;
                }
            }
        }

        /// <summary>
        /// Skin parts store their type as the enum member's name, so the enum value is turned into
        /// that name before comparing.
        /// </summary>
        public UEModelSkin GetUESkinModelCompByType( SkinModelType type)
        {
            for (int i = 0; i < mListObjectComponent.Count; ++i)
            {
                if (mListObjectComponent[i].ModelType != UEMODEL_TYPE.SKIN)
                {
                    continue;
                }

                UEModelSkin skin = mListObjectComponent[i] as UEModelSkin;
                if (null != skin && skin.SkinType == Enum.GetName(typeof(SkinModelType), type))
                {
                    return skin;
                }
            }
            return null;
        }

        /// <summary>
        /// Null when the model has no animation part.
        /// </summary>
        public UEModelAnimationData GetAnimDataByClipName(string clipname)
        {
            UEModelAnimation animation = this.GetUEModelComponent<UEModelAnimation>();
            if (null != animation)
            {
                return animation.GetAnimDataByClipName(clipname);
            }
            return null;
        }

        public UEModelAnimationData GetAnimDataByName(string clipname)
        {
            UEModelAnimation animation = this.GetUEModelComponent<UEModelAnimation>();
            if (null == animation)
            {
                return null;
            }

            return animation.GetAnimDataByClipName(clipname);
        }

        public List<UEModelAnimationClipData> GetAnimClipDataListByClipName(string clipname)
        {
            UEModelAnimation animation = this.GetUEModelComponent<UEModelAnimation>();
            if (null == animation)
            {
                return null;
            }
            
            for (int i = 0; i < animation.ClipData.Count; ++i)
            {
                if (animation.ClipData[i].AnimDataClipName.Equals(clipname))
                {
					
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null when there is no entity, no game object or no animation part, which callers
        /// must tell apart from an empty list.
        /// </summary>
        public List<string> GetAnimationClipList()
        {
            if (null == Entity
                || null == Entity.GameObject )
            {
                return null;
            }
            UEModelAnimation anim = this.GetUEModelComponent<UEModelAnimation>();
            if (null == anim)
            {
                return null;
            }
            List<string> clipnames = new List<string>();
            for (int i = 0; i < anim.ClipData.Count; ++i)
            {
                clipnames.Add(anim.ClipData[i].AnimDataClipName);
            }
            return clipnames;
        }

        /// <summary>
        /// Same checks as GetAnimationClipList, but it collects each clip's AnimName instead of its
        /// clip name.
        /// </summary>
        public List<string> GetAnimationClipPathNameList()
        {
            if (null == Entity
                || null == Entity.GameObject)
            {
                return null;
            }
            UEModelAnimation anim = this.GetUEModelComponent<UEModelAnimation>();
            if (null == anim)
            {
                return null;
            }
            List<string> clipnames = new List<string>();
            for (int i = 0; i < anim.ClipData.Count; ++i)
            {
                clipnames.Add(anim.ClipData[i].AnimName);
            }
            return clipnames;
        }

        /// <summary>
        /// The mover is created and started the first time the entity asks for head-name updates,
        /// then ticked every frame after that; OnDestroy resets and drops it.
        /// </summary>
        protected void UpdateSpecialHanger()
        {
			if (!Entity.UpdateHeadName )
			{
				return;
			}
			
			if (mNameMove == null)
			{
				mNameMove = new UETransformMove(this);
				mNameMove.Begin();
			}
			mNameMove.TickMove();		
		}

        /// <summary>
        /// Counts the skeleton as one list entry, so more than one entry means some other part
        /// needs loading.
        /// </summary>
        internal bool HasChildExceptSkeleton()
        {
            return mListObjectComponent.Count > 1;
        }

        /// <summary>
        /// Returns true when there are no parts of type T, and then sets needcombine to false.
        /// Otherwise it returns false at the first part still loading. It only ever sets
        /// needcombine to true, so a true value left from an earlier call stays unless this call
        /// finds no parts.
        /// </summary>
        protected bool IsAllCompLoaded<T>(ref bool needcombine) where T : UEModelComponent
        {
            T[] comps = this.GetUEModelComponents<T>();
            if (null == comps || comps.Length <= 0)
            {
                needcombine = false;
                return true;
            }

            for (int i = 0; i < comps.Length; ++i)
            {
                if (!comps[i].IsLoaded())
                {
                    return false;
                }
                if (comps[i].NeedCombine)
                {
                    needcombine = true;
                }
            }
            return true;
        }

        /// <summary>
        /// Editor-only: reloads the whole model from ModelName. ApplyAnim below does the same.
        /// </summary>
        public void ApplyModel()
        {
            if (!BelraVexRoot.IsEditor)
            {
                return;
            }
            LoadModel(ModelName);
        }

        /// <summary>
        /// Editor-only: reloads every skin part in place from its stored data.
        /// </summary>
        public void ApplySkin()
        {
            if (!BelraVexRoot.IsEditor)
            {
                return;
            }
            UEModelSkin[] skins = this.GetUEModelComponents<UEModelSkin>();
            for (int i = 0; i < skins.Length; ++i)
            {
                skins[i].LoadModelPart(OnCompLoaded, string.Empty);
            }
        }

        public void ApplyAttach()
        {
            if (!BelraVexRoot.IsEditor)
            {
                return;
            }
            UEModelAttach[] attachs = this.GetUEModelComponents<UEModelAttach>();
            for (int i = 0; i < attachs.Length; ++i)
            {
                attachs[i].LoadModelPart(OnCompLoaded, string.Empty);
            }
        }

        public void ApplyAnim()
        {
            if (!BelraVexRoot.IsEditor)
            {
                return;
            }
            LoadModel(ModelName);
        }

        /// <summary>
        /// Remembers a request to hide the weapon so SetVisibleWithEntity keeps it hidden.
        /// OnCompLoaded clears it once all attachments have loaded.
        /// </summary>
        bool isHideWeapon;

        /// <summary>
        /// Only attachments hung by the child point "CC_Weapon" are affected, and the flag changes
        /// only if such an attachment exists.
        /// </summary>
        public void SetIsHideWeapon(bool hideWeapon)
        {
            for (int i = 0; i < mListObjectComponent.Count; ++i)
            {
                UEModelComponent component = mListObjectComponent[i];
                if (component.GetType() == typeof(UEModelAttach) && (component as UEModelAttach).ChildHangPoint == "CC_Weapon")
                {
                    isHideWeapon = hideWeapon;
                    component.SetVisible(!isHideWeapon);
                }
            }
        }


        /// <summary>
        /// Applies entity visibility to attachment parts only; a hidden weapon stays hidden
        /// whatever bv is.
        /// </summary>
        internal  void SetVisibleWithEntity( bool bv)
        {
            
            for (int i = 0; i < mListObjectComponent.Count; ++i)
            {
                 UEModelComponent component = mListObjectComponent[i];
                  if (component.GetType() == typeof(UEModelAttach))
                  {
                      if (isHideWeapon && ((component as UEModelAttach).ChildHangPoint == "CC_Weapon"))
                      {
                          component.SetVisible(false);
                      }
                      else
                      {
                          component.SetVisible(bv);
                      }
                  
                  }
            }

		}

        /// <summary>
        /// False when the AABB info has already been released by OnDestroy.
        /// </summary>
        internal bool GetModelAABB(ref AABB aabb)
        {
            if (mAABBInfo == null)
            {
                return false;
            }
            return mAABBInfo.GetAABB(ref aabb);
        }

        /// <summary>
        /// Sections are read in a fixed order that must match Save: version, scale, then skeleton,
        /// skin, attachment and animation blocks. A dynamic-part block follows only when the
        /// version is above 14, an AABB block only from version 8 on, and the actions come last. A
        /// version 10 file therefore has no dynamic-part block but has an AABB block.
        /// </summary>
        public bool Load(UEBinaryFile fs)
        {
            if (null == fs || null == fs.Reader)
            {
                return false;
            }

            mVersion = fs.Reader.ReadInt32();
            mScale = fs.Reader.ReadSingle();
            // The part list is emptied before reading, but the shortcut fields are left as they
            // are until a part of that type is read.
            mListObjectComponent.Clear();
            bool b = true;
            b &= LoadComp<UEModelSkeleton>(fs, (uint)mVersion);
            b &= LoadComp<UEModelSkin>(fs, (uint)mVersion);
            b &= LoadComp<UEModelAttach>(fs, (uint)mVersion);
            b &= LoadComp<UEModelAnimation>(fs, (uint)mVersion);
            if(mVersion > 14)
            {
				b &= LoadComp<UEModelDynCov>(fs, (uint)mVersion);
			}
			
            if (mVersion >= 8)
            {
                b &= mAABBInfo.Load(fs);
            }

            // A non-short-circuit "&" is used, so the actions are always read even after an
            // earlier section failed.
            return b & mCurActionMan.Load(fs, (uint)mVersion);
        }

        public bool Save(UEBinaryFile fs)
        {
            if (null == fs || null == fs.Writer)
            {
                return false;
            }
            // Always writes version 15, so every saved file has the dynamic-part and AABB sections
            // that Load expects above versions 14 and 8.
            fs.Writer.Write(15u);
            fs.Writer.Write(mScale);
            bool b = true;
            b &= SaveComp<UEModelSkeleton>(fs);
            b &= SaveComp<UEModelSkin>(fs);
            b &= SaveComp<UEModelAttach>(fs);
            b &= SaveComp<UEModelAnimation>(fs);
			b &= SaveComp<UEModelDynCov>(fs);

            b &= mAABBInfo.Save(fs);
            return b & mCurActionMan.Save(fs);
        }

        /// <summary>
        /// Writes the count of T parts first and then each part; LoadComp reads the same count
        /// back. The subclass-inclusive lookup means a subclass of T is saved inside T's block.
        /// </summary>
        private bool SaveComp<T>(UEBinaryFile fs) where T : UEModelComponent
        {
            T[] comps = this.GetUEModelComponents<T>();
            fs.Writer.Write(comps.Length);
            bool b = true;
            for (int i = 0; i < comps.Length; ++i)
            {
                b &= comps[i].Save(fs);
            }
            return b;
        }

        /// <summary>
        /// Each part is created by reflection from T's full name, so T needs a public parameterless
        /// constructor. Parts are added in file order, and the shortcut fields point at the last
        /// one read of each kind.
        /// </summary>
        private bool LoadComp<T>(UEBinaryFile fs, uint version) where T : UEModelComponent
        {
            bool b = true;
            Type type = typeof(T);
            int num = fs.Reader.ReadInt32();
            for (int i = 0; i < num; ++i)
            {
                T comp = type.Assembly.CreateInstance(type.FullName) as T;

                if (comp != null)
                {
                    comp.Owner = this;
                    b &= comp.Load(fs, version);
                    mListObjectComponent.Add(comp);
                    if (typeof(T) == typeof(UEModelSkeleton))
                    {
                        mSkeleton = comp as UEModelSkeleton;
                    }
                    else if (typeof(T) == typeof(UEModelAnimation))
                    {
                        ModelAnimation = comp as UEModelAnimation;
                    }
                    else if (typeof(T) == typeof(UEModelSkin))
                    {
                        HasDefaultSkin = true;
                    }
                    else if (typeof(T) == typeof(UEModelDynCov))
                    {
						ModelDynCov = comp as UEModelDynCov;
					}
                }
            }
            return b;
        }

        /// <summary>
        /// Reports success as soon as the file opened; the result of Save itself is not returned.
        /// </summary>
        public bool SaveData(string name)
        {
            string fileName = BelraVexFileUtil.GetPathByName(name, true);
            UEBinaryFile fs = new UEBinaryFile(System.Text.Encoding.Unicode);
            if (!fs.OpenWrite(fileName, OPEN_MODE.OPEN_WRITE))
            {
                fs.Close();
                return false;
            }

            Save(fs);
            fs.Close();
            return true;
        }

        /// <summary>
        /// Decodes text as UTF-16 (Encoding.Unicode); files written by SaveData use the same
        /// encoding.
        /// </summary>
        protected bool LoadData(byte[] data)
        {
            UEBinaryFile fs = new UEBinaryFile(System.Text.Encoding.Unicode);
            if (!fs.OpenRead(data))
            {
                fs.Close();
                return false;
            }

            Load(fs);
            fs.Close();
            return true;
        }

        /// <summary>
        /// Starts the asynchronous load. The handler is removed before it is added so repeated
        /// loads leave exactly one subscription. ModelName is set before the request because
        /// OnLoadData compares the name it receives with it.
        /// </summary>
        public void LoadModel(string name)
        {
            LoadingState = MODEL_LOAD_STATE.LOADING_MODEL_DATA;
			Entity.OnLoadResource -= ActionMan.OnEntityLoaded;
			Entity.OnLoadResource += ActionMan.OnEntityLoaded;
            ModelName = name;

            if (!BelraVexRoot.ResMgrImp.GetAsset(name, OnLoadData, Entity.Priority, Entity.StayType, Entity.AsyncType ))
            {
            }
        }

        /// <summary>
        /// The asset is released right away; the model keeps only the parsed or cloned parts. Every
        /// failure sets an error state and reports through SendLoadCallBack.
        /// </summary>
        private void OnLoadData(string name, object obj)
        {
            BelraVexRoot.ResMgrImp.ReleaseAsset(name, false);
            if (null == obj)
            {
                UELogMan.LogError("onLoadModData error data is null: " + name, LoggerFile.LF_DEFAULT);
                LoadingState = MODEL_LOAD_STATE.LOADING_MODEL_DATA_ERROR;
                SendLoadCallBack();
                return;
            }

            // A cached UEModel object is deep-copied; any other asset is parsed as raw bytes.
            if (obj.GetType() == typeof(UEModel))
            {
                if (!CloneData(obj as UEModel))
                {
                    LoadingState = MODEL_LOAD_STATE.LOADING_MODEL_DATA_ERROR;
                    SendLoadCallBack();
                    return;
                }
            }
            else
            {
                // A reply for a name other than the one last requested is treated as an error, so
                // a stale load cannot overwrite newer data.
                if (string.IsNullOrEmpty(name) || ModelName != name)
                {
                    LoadingState = MODEL_LOAD_STATE.LOADING_MODEL_DATA_ERROR;
                    SendLoadCallBack();
                    return;
                }
                if (!LoadDataFromBytes(name,  obj as UnityEngine.Object))
                {
                    LoadingState = MODEL_LOAD_STATE.LOADING_MODEL_DATA_ERROR;
                    SendLoadCallBack();
                    return;
                }
            }

            // Parts the actor marked to skip are released and removed. The loop runs backwards so
            // RemoveAt does not shift parts still to be checked. Skin paths and attachment parts
            // are kept so SetDefaultSkin and SetDefaultAttacher can put them back later, and the
            // flags are cleared once they are used.
            if (ActorEntity != null && mListObjectComponent.Count > 0)
            {
                for (int i = mListObjectComponent.Count - 1; i >= 0; --i)
                {
                    if (!ActorEntity.IsModelSkipFlag(mListObjectComponent[i].ModelType))
                    {
                        continue;
                    }

                    UEModelComponent comp = mListObjectComponent[i];
                    comp.ReleaseData();
                    UEModelSkin skin = comp as UEModelSkin;
                    if (null != skin)
                    {
                        SkinPath = skin.SkinPath;
                    }
					
                    UEModelAttach commattach = comp as UEModelAttach;
                    if (null != commattach)
                    {
                        mLstAttachData.Add(commattach);
                    }
					
                    mListObjectComponent.RemoveAt(i);
                }
                ActorEntity.ClearModelSkipFlag();
            }

            SetSkeleton();
        }

        /// <summary>
        /// The asset must be a TextAsset with bytes. Reset runs only after both checks pass, so a
        /// bad asset leaves the current parts untouched.
        /// </summary>
        internal bool LoadDataFromBytes(string name, UnityEngine.Object databytes)
        {
            TextAsset objbase = databytes as TextAsset;
            if (null == objbase)
            {
                UELogMan.LogError("load model data error: obj == null " + name, LoggerFile.LF_DEFAULT);
                objbase = null;
                return false;
            }
            byte[] data = objbase.bytes;
            if (null == data)
            {
                UELogMan.LogError("load model data error: TextAsset.bytes == null " + name, LoggerFile.LF_DEFAULT);
                objbase = null;
                return false;
            }
            Reset();
            if (!LoadData(data))
            {
                objbase = null;
                return false;
            }
            objbase = null;
            return true;
        }

        /// <summary>
        /// Copies version, scale and every part from a loaded model. Each part is rebuilt through
        /// the factory for its ModelType, and parts that fail to clone are left out. The list is
        /// not emptied first, so this relies on being called on a fresh model.
        /// </summary>
        internal bool CloneData(UEModel model)
        {
            if (null == model)
            {
                return false;
            }
            mVersion = model.mVersion;
            mScale = model.mScale;
            for (int i = 0; i < model.mListObjectComponent.Count; ++i)
            {
                UEMODEL_TYPE type = model.mListObjectComponent[i].ModelType;
                UEModelComponent comp = UEModelComponent.CreateComponent(type);
                if (null != comp && comp.CloneData( model.mListObjectComponent[i]))
                {
                    comp.Owner = this;
                    if (type == UEMODEL_TYPE.SKELETON)
                    {
                        mSkeleton = comp as UEModelSkeleton;
                    }
                    else if (type == UEMODEL_TYPE.ANIMATION)
                    {
                        ModelAnimation = comp as UEModelAnimation;
                    }
                    else if (type == UEMODEL_TYPE.SKIN)
                    {
                        HasDefaultSkin = true;
                    }
                    else if (type == UEMODEL_TYPE.DYNCOV)
                    {
                        ModelDynCov = comp as UEModelDynCov;
                    }
                    mListObjectComponent.Add(comp);
                }
            }

            mAABBInfo.CloneData(model.mAABBInfo);
            return mCurActionMan.CloneData(model.mCurActionMan);
        }

        /// <summary>
        /// A model without a skeleton cannot go on, so this is a terminal error. Otherwise the
        /// skeleton is loaded with OnSkeletonLoaded subscribed exactly once, and a failed start is
        /// reported right away.
        /// </summary>
        protected void SetSkeleton()
        {
            if (null == Skeleton)
            {
                LoadingState = MODEL_LOAD_STATE.LOADING_SKELETON_ERROR;
                SendLoadCallBack();
                string obj = (null != Entity.GameObject) ? Entity.GameObject.name : string.Empty;
                UELogMan.LogError("SetSkeleton error mSkeleton == null pathname:" + ModelName + " objname: " + obj, LoggerFile.LF_DEFAULT);
                return;
            }
            Skeleton.OnResLoaded -= OnSkeletonLoaded;
            Skeleton.OnResLoaded += OnSkeletonLoaded;
            LoadingState = MODEL_LOAD_STATE.LOADING_SKELETON;
            if (!Skeleton.Load())
            {
                LoadingState = MODEL_LOAD_STATE.LOADING_SKELETON_ERROR;
                SendLoadCallBack();
            }
        }

        /// <summary>
        /// False when no default skin path was set aside by OnLoadData.
        /// </summary>
        public bool SetDefaultSkin(SkinModelType type = SkinModelType.All)
        {
            if (string.IsNullOrEmpty(SkinPath))
            {
                return false;
            }
            return SetModelSkin(SkinPath, type);
        }

        /// <summary>
        /// An empty path removes the skin of that type, and a skeleton must be loaded first. The
        /// skin part is found or created by type name. Asking for the path already loaded returns
        /// false and does no reload; otherwise the load result is returned, and OnCompLoaded
        /// finishes the job.
        /// </summary>
        public bool SetModelSkin(string skinpathname, SkinModelType type = SkinModelType.All)
        {
			if(string.IsNullOrEmpty(skinpathname))
			{
				return RemoveSkin(type);
			}		
			
			if(null == Skeleton || !Skeleton.IsLoaded() )
			{
				UELogMan.LogMsg("Add skin error of name: " + skinpathname + " Skeleton is null !", LoggerFile.LF_DEFAULT);
				return false;
			}
			
            UEModelSkin skin = GetUESkinModelCompByType(type);
            if (null == skin)
            {
                skin = this.AddUEModelComponent<UEModelSkin>();
                skin.SkinType = Enum.GetName(typeof(SkinModelType), type);
            }
            else if (skin.SkinPath == skinpathname)
            {
                return false; 
            }
            return skin.LoadModelPart(OnCompLoaded, skinpathname);
        }

        /// <summary>
        /// Material changes are stopped and the skeleton's skin renderer is removed before the skin
        /// part is destroyed.
        /// </summary>
        public bool RemoveSkin(SkinModelType type = SkinModelType.All)
        {
            UEModelSkin skin = GetUESkinModelCompByType(type);
            if (null == skin)
            {
                return false;
            }

            Entity.StopAllMaterialChanges();
            if( Skeleton != null )
            {
				Skeleton.RemoveSkinRenderer();
			}
			skin.Destroy(true);
            mListObjectComponent.Remove(skin);
            return true;
        }

        /// <summary>
        /// Re-equips every attachment dropped by the skip flags; the result is true only if every
        /// single equip succeeded.
        /// </summary>
        public bool SetDefaultAttacher()
        {
            bool b = true;
            for (int i = 0; i < mLstAttachData.Count; ++i)
            {
                b &= EquipAttacher(mLstAttachData[i].HangerName, mLstAttachData[i].GetLoadPathName(),
                    mLstAttachData[i].ParentHangPoint,
                    mLstAttachData[i].ChildHangPoint);
            }
            return b;
        }

        public void RemoveDefaultAttacher()
        {
            for (int i = 0; i < mLstAttachData.Count; ++i)
            {
                RemoveAttacher(
                    mLstAttachData[i].HangerName);
            }
        }

        /// <summary>
        /// A new hanger takes hh and cc. An existing hanger keeps its stored hang points, and the
        /// check below still compares the passed ones. An identical request returns false;
        /// otherwise the part loads file and reports through OnCompLoaded.
        /// </summary>
        public bool EquipAttacher(string hanger, string file, string hh, string cc)
        {
            if (null == Skeleton || !Skeleton.IsLoaded())
            {
                UELogMan.LogMsg("Add attacher error of name: " + hanger + ", Skeleton is null!", LoggerFile.LF_DEFAULT);
                return false;
            }
            if (string.IsNullOrEmpty(file))
            {
                UELogMan.LogMsg("Add attacher error of name: " + hanger + ", attcher file is null!", LoggerFile.LF_DEFAULT);
                return false;
            }
            UEModelAttach attachcomp = GetUEModelAttachByHangerName(hanger);
            if (null == attachcomp)
            {
                attachcomp = this.AddUEModelComponent<UEModelAttach>();
                attachcomp.HangerName = hanger;
                attachcomp.ParentHangPoint = hh;
                attachcomp.ChildHangPoint = cc;
                attachcomp.ChildEntity = null;
            }
            if (attachcomp.IsTheSameHanger(hanger, hh, cc, file, attachcomp.FollowType))
            {
                return false;
            }
            attachcomp.Name = file;
            return attachcomp.LoadModelPart(OnCompLoaded, string.Empty);
        }

        /// <summary>
        /// Hangs another entity instead of a file. All three names must be non-empty. An existing
        /// hanger already holding the same entity at the same points is left as it is; otherwise
        /// the points and entity are replaced and attached right away.
        /// </summary>
        public bool AddEntityAttacher(string hanger, UEEntity entity, string hh, string cc)
        {
            if (null == Skeleton || !Skeleton.IsLoaded())
            {
                UELogMan.LogMsg("Add attacher error of name: " + hanger + ", Skeleton is null!", LoggerFile.LF_DEFAULT);
                return false;
            }
            if (null == entity)
            {
                UELogMan.LogMsg("Add attacher error of name: " + hanger + ", attcher entity is null!", LoggerFile.LF_DEFAULT);
                return false;
            }
			if( string.IsNullOrEmpty(hanger)  
				|| string.IsNullOrEmpty(hh) || string.IsNullOrEmpty(cc) )
			{
				UELogMan.LogMsg("Add attach error of attachname: " + hanger 
					+ " hhbind: " +  hh + " ccbind: " + cc, LoggerFile.LF_DEFAULT);
				return false;    
			}
            UEModelAttach attachcomp = GetUEModelAttachByHangerName(hanger);
            if (null == attachcomp)
            {
                attachcomp = this.AddUEModelComponent<UEModelAttach>();				
                attachcomp.HangerName = hanger;				
            }
            else if( attachcomp.IsTheSameEntityAttach(hh, cc ,entity ))
            {
                return false;
            }
            attachcomp.ParentHangPoint = hh;
            attachcomp.ChildHangPoint = cc;
			attachcomp.ChildEntity = entity;
			attachcomp.AttachToSkeleton(true);
			return true;
		}
		
		/// <summary>
		/// Unlike EquipAttacher, an existing hanger name is rejected as a conflict rather than
		/// reused. The result is true as soon as loading has been started.
		/// </summary>
		public bool AddObjectAttacher(string hanger, string file, string hh, string cc)
		{
            if (null == Skeleton || !Skeleton.IsLoaded())
            {
                UELogMan.LogMsg("Add attacher error of name: " + hanger + ", Skeleton is null!", LoggerFile.LF_DEFAULT);
                return false;
            }
            if (null == file)
            {
                UELogMan.LogMsg("Add attacher error of name: " + hanger + ", attcher entity is null!", LoggerFile.LF_DEFAULT);
                return false;
            }
            UEModelAttach attachcomp = GetUEModelAttachByHangerName(hanger);
            if (null == attachcomp)
            {
                attachcomp = this.AddUEModelComponent<UEModelAttach>();
                attachcomp.HangerName = hanger;
                attachcomp.ChildEntity = null;
            }
            else
            {
                UELogMan.LogMsg("Add attacher error, hanger name: " + hanger + " conflict!", LoggerFile.LF_DEFAULT);
                return false; 
            }
            if( string.Empty == hh || string.Empty == cc  )
            {
                UELogMan.LogMsg("Add attach error of attachname: " + hanger 
						+ " hhbind: " +  hh + " ccbind: " + cc, LoggerFile.LF_DEFAULT);
					return false;    
            }
            if (attachcomp.IsTheSameHanger(hanger, hh, cc, file, attachcomp.FollowType))
            {
                return false;
            }
            attachcomp.ParentHangPoint = hh;
            attachcomp.ChildHangPoint = cc;
            attachcomp.Name = file;
            attachcomp.LoadModelPart(OnCompLoaded, string.Empty);
			return true;
        }

        /// <summary>
        /// Gives the hung entity when there is one, otherwise the part's own object, or null for an
        /// unknown hanger.
        /// </summary>
        public object GetAttacher(string hanger)
        {
            UEModelAttach attachcomp = GetUEModelAttachByHangerName(hanger);
            if (null == attachcomp)
            {
                return null;
            }
            if (null != attachcomp.ChildEntity)
            {
                return attachcomp.ChildEntity;
            }
            return attachcomp.CompObject;
        }


        public void RemoveAttacher(string hanger)
        {
            RemoveAttachByHangerName(
                hanger);
        }

        /// <summary>
        /// Detaches the hung entity but keeps the attachment part in the list; an unknown hanger
        /// counts as success.
        /// </summary>
        public bool DettachEntityHanger(string hanger)
        {
            if (null == Skeleton)
            {
                UELogMan.LogMsg("Add attacher error of name: " + hanger + ", Skeleton is null!", LoggerFile.LF_DEFAULT);
                return false;
            }
            UEModelAttach attachcomp = GetUEModelAttachByHangerName(hanger);
            if (null == attachcomp)
            {
                return true;
            }
            attachcomp.RemoveFromSkeleton();
            attachcomp.ChildEntity = null;
			return true;
		}
		
        /// <summary>
        /// Follow type is part of the sameness check, so changing only the follow type still
        /// re-hangs the part.
        /// </summary>
        public void ChangeAttacherHangPoint(string hanger, string newhh, string newcc, ATTACH_FOLLOW_TYPE type = ATTACH_FOLLOW_TYPE.TYPE_DEFAULT)
        {
            UEModelAttach attach = GetUEModelAttachByHangerName(hanger);
            if (null == attach)
            {
                return;
            }

            if (attach.IsTheSameHanger(hanger, newhh, newcc, attach.Name, type))
            {
                return;
            }

            attach.ParentHangPoint = newhh;
            attach.ChildHangPoint = newcc;
            attach.ChangeAttacherHangPoint(type);
        }
		
		/// <summary>
		/// Fills the bone tables from the skeleton. On a duplicate bone name the first transform is
		/// kept, and bones with "BJ_" anywhere in the name also go into the hang-point list. Both
		/// checks stop duplicates when this runs again.
		/// </summary>
		private void SetupTransforms()
		{
            Transform[] transforms = null != Skeleton ? Skeleton.GetSkeletonTransform() : null;
            if (null == transforms)
            {
                return ;
            }
			for(int i = 0; i < transforms.Length; ++i )
			{
                if (null == transforms[i])
                {
                    continue;
                }
                if (!mDictSkeletonTransforms.ContainsKey(transforms[i].name))
                {
                    mDictSkeletonTransforms.Add(transforms[i].name, transforms[i]);
                }
				
				if(transforms[i].name.Contains( "BJ_" ))
				{
					if( !mListBJHangPointTransforms.Contains(transforms[i]) )
					{
						mListBJHangPointTransforms.Add(transforms[i]);
					}
				}
			}			
		}

        /// <summary>
        /// Runs once the skeleton object exists. Bones are indexed first, since attachments hang on
        /// them. A skeleton-only model succeeds here. Otherwise every other part starts loading,
        /// and if any fails to start, an error is reported while the parts that did start keep
        /// loading.
        /// </summary>
        private void OnSkeletonLoaded(UEEntityMessageParam param)
        {
            if (null == Skeleton
                || null == Skeleton.CompObject )
            {
                UELogMan.LogError("load skeleton object error name: " +
                    (Skeleton == null ? "null" : Skeleton.Name), LoggerFile.LF_DEFAULT);
                return;
            }
			
			SetupTransforms();

            if (!HasChildExceptSkeleton()) 
            {
                LoadingState = MODEL_LOAD_STATE.LOADING_SUCCED;
                SendLoadCallBack();
                return;
            }
			
			 LoadingState = MODEL_LOAD_STATE.LOADING_SKIN_ATTACH_ANIM;
            bool b = true;
            for (int i = 0; i < mListObjectComponent.Count; ++i)
            {
                if (mListObjectComponent[i].ModelType != UEMODEL_TYPE.SKELETON)
                {
                    b &= mListObjectComponent[i].LoadModelPart(OnCompLoaded,
                        mListObjectComponent[i].GetLoadPathName());
                }
            }
            if (!b)
            {
                LoadingState = MODEL_LOAD_STATE.LOADING_SKIN_ATTACH_ANIM_ERROR;
                SendLoadCallBack();
            }			
        }

        /// <summary>
        /// Starts loading every non-skeleton part like OnSkeletonLoaded, but it builds no bone
        /// tables, leaves LoadingState alone and ignores the results.
        /// </summary>
        private void OnPreCacheSkeletonLoaded()
        {
            for (int i = 0; i < mListObjectComponent.Count; ++i)
            {
                if (mListObjectComponent[i].ModelType != UEMODEL_TYPE.SKELETON)
                {
                    mListObjectComponent[i].LoadModelPart(OnCompLoaded,
                        mListObjectComponent[i].GetLoadPathName());
                }
            }
        }

        /// <summary>
        /// Called after each part load; returns early until skins, attachments, animation and
        /// dynamic parts are all loaded, in that order. Skins are merged as soon as all skins are
        /// loaded and one needs merging, even if attachments are still pending. Once everything is
        /// in, the skeleton object becomes the entity's game object.
        /// </summary>
        private void OnCompLoaded(UEEntityMessageParam param)
        {
            bool b = false;
            if (!IsAllCompLoaded<UEModelSkin>(ref b))
            {
                return;
            }
            if (b)
            {
                CombineSkins();
            }
            if (!IsAllCompLoaded<UEModelAttach>(ref b))
            {
                return;
            }
            isHideWeapon = false;
            if (!IsAllCompLoaded<UEModelAnimation>(ref b))
            {
                return;
            }
            if (!IsAllCompLoaded<UEModelDynCov>(ref b))
            {
                return;
            }

            if (null == Skeleton)
            {
                SendLoadCallBack();
            }
            else
            {			
				Entity.GameObject = Skeleton.CompObject;
				Entity.SetGameObjectState();
				mCurActionMan.ResetHideAction();
            }
        }

        /// <summary>
        /// The renderer must exist before old materials are dropped. The first skin part's data is
        /// used as the merge target, and every skin's NeedCombine is cleared so later OnCompLoaded
        /// calls do not merge again.
        /// </summary>
        private void CombineSkins()
        {
            Skeleton.SetSkinRenderer();
            if (null == Skeleton.SkeletonRender)
            {
                UELogMan.LogError("Combine Skin error of Skeleton.SkeletonRender is Null", LoggerFile.LF_DEFAULT);
                return;
            }
            DestroyRenderMesh();

            UEModelCombineData combineMeshForSkins = null;
            for (int i = 0; i < mListObjectComponent.Count; i++)
            {
                if (mListObjectComponent[i].ModelType != UEMODEL_TYPE.SKIN)
                {
                    continue;
                }
                if (combineMeshForSkins == null)
                {
                    combineMeshForSkins = mListObjectComponent[i].ModelData;
                }
                mListObjectComponent[i].NeedCombine = false;
            }

            if (combineMeshForSkins != null)
            {
                combineMeshForSkins.SetSkinRender(Skeleton.SkeletonRender);
                combineMeshForSkins.Clear();
                if (null != combineMeshForSkins.ModelSkin)
                {
                    SendSetSkin(combineMeshForSkins.ModelSkin);
                }
            }
        }

        /// <summary>
        /// The callback is the skin's OnResLoaded chain with OnCompLoaded taken out, so the entity
        /// notification does not run the all-loaded check again.
        /// </summary>
        private void SendSetSkin(UEModelSkin skin)
        {
            if (Entity != null)
            {
                System.Action<UEEntityMessageParam> callback = skin.OnResLoaded - new System.Action<UEEntityMessageParam>(OnCompLoaded);
                Entity.SendModelLoaded(UEMODEL_TYPE.SKIN, skin.Name,
                    callback, string.Empty, true);
            }			
        }

        /// <summary>
        /// On a data error OnLoadData never reached the code that clears the skip flags, so they
        /// are cleared here.
        /// </summary>
        private void SendLoadCallBack()
        {
            if (LoadingState == MODEL_LOAD_STATE.LOADING_MODEL_DATA_ERROR && ActorEntity != null)
            {
                ActorEntity.ClearModelSkipFlag();
            }
			Entity.SetGameObjectState();
            // Data, skeleton and part errors are sent as failed.
            Entity.SendModelLoaded(UEMODEL_TYPE.ENTITY, Entity.PathName, Entity.OnLoadResource,
                string.Empty, LoadingState != MODEL_LOAD_STATE.LOADING_MODEL_DATA_ERROR
                && LoadingState != MODEL_LOAD_STATE.LOADING_SKELETON_ERROR
                && LoadingState != MODEL_LOAD_STATE.LOADING_SKIN_ATTACH_ANIM_ERROR);
        }

        /// <summary>
        /// Destroys the materials on the skeleton renderer and, if one exists, the created mesh.
        /// Without a skeleton renderer it does nothing.
        /// </summary>
        internal void DestroyRenderMesh()
        {
            if (null == Skeleton || null == Skeleton.SkeletonRender)
            {
                return;
            }

            if (null != Skeleton.SkeletonRender.sharedMaterials)
            {
                for (int i = 0; i < Skeleton.SkeletonRender.sharedMaterials.Length; ++i)
                {
                    UEGameObjectUtil.Destroy(Skeleton.SkeletonRender.sharedMaterials[i], false);
                }
            }
            if (null == _CreateMesh)
            {
                return;
            }
            UEGameObjectUtil.Destroy(_CreateMesh, false);
        }

        /// <summary>
        /// excepthang is passed on to every part to decide for itself; an empty string is the
        /// default.
        /// </summary>
        internal void SetRenderLayer(int layer, string excepthang = "")
        {
            for (int i = 0; i < mListObjectComponent.Count; ++i)
            {
                mListObjectComponent[i].SetRenderLayer(layer, excepthang);
            }
        }

		/// <summary>
		/// A fresh list is built on each call from every part's active renderers.
		/// </summary>
		internal List<Renderer> GetActiveRenderer()
		{
			List<Renderer> list = new List<Renderer>();
            for (int i = 0; i < mListObjectComponent.Count; ++i)
            {
                list.AddRange(mListObjectComponent[i].GetActiveRenderer());
            }
			return list;
		}
		#endregion
		
		#region model data
		public const string Format_Version = "Version: ";
		public const string Format_CompCount = "CompCount: ";
		
		/// <summary>
		/// Version read from the last loaded file or clone source.
		/// </summary>
		protected  int mVersion = 0; 
		protected  UEModelSkeleton mSkeleton;
		/// <summary>
		/// Holds every part, the skeleton included; the other lookups here are views built from it.
		/// </summary>
		private  List<UEModelComponent > mListObjectComponent = new List<UEModelComponent>();
		/// <summary>
		/// Bone name to transform, filled by SetupTransforms after the skeleton loads and cleared
		/// by Reset.
		/// </summary>
		private  Dictionary<string, Transform> mDictSkeletonTransforms= new Dictionary<string, Transform>();
		/// <summary>
		/// Bones whose names contain "BJ_", searched by GetNearestBJHangPoint.
		/// </summary>
		private  List<Transform > mListBJHangPointTransforms= new List<Transform>();
		protected  Mesh _CreateMesh;
		protected  UEActionMan mCurActionMan;
		protected  UEModelAABBInfo mAABBInfo = null;
		/// <summary>
		/// Attachment parts taken out by the skip flags, kept so SetDefaultAttacher and
		/// RemoveDefaultAttacher can act on them.
		/// </summary>
		private  List<UEModelAttach > mLstAttachData = new List<UEModelAttach>();
		protected  UETransformMove mNameMove = null;
		public UELogicActionBarMan mActionBarMan;
		#endregion
	}
}
