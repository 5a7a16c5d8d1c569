/*
 * Wraps an actor entity around an optional UEModel component and an animation component, and
 * exposes model-level operations as guarded forwards. Loading goes through Load: its first call
 * only advances LoadType, and a later call creates or reuses the UEModel for ".mod" paths. Until
 * then Model is null, and nearly every action, skin, attacher and collision method returns false
 * or null, or does nothing. Material effects are built as parameter objects and handed to
 * MaterialMan, and persistent ones are stopped by type. Bounds, scale, renderers, render layer and
 * transforms prefer model data over base entity data whenever a model exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BelraVex;

///
/// 角色模型Entity的基类
/// 
namespace BelraVex
{
  	/// <summary>
  	/// Implements IDetourSender; the only detour state kept in this class is the ClientDetour flag.
  	/// </summary>
  	public class UEActorEntity : UEEntity , IDetourSender
    {
        /// <summary>
        /// Fixes the render layer and creates the animation component once per entity. mAnimComp is
        /// not reassigned anywhere in this class afterwards, so the null checks in the animation
        /// methods only matter if AddComponent returns null.
        /// </summary>
        public UEActorEntity() 
            : base() 
        {
            Layer = 13;
            mAnimComp = AddComponent<UEEntityAnimationComponent>();  
            // 遁地开关
            mMotionAilityFlags = 1 | 2 | 4 | 8;
        }

        /// <summary>
        /// Read-write view of mCanDetour, which starts false.
        /// </summary>
        public bool ClientDetour
        {
            set { this.mCanDetour = value; }
            get { return this.mCanDetour; }
        }

        /// <summary>
        /// Bit set returned by GetMotionAilityFlags; the constructor sets the low four bits, giving
        /// the value 15.
        /// </summary>
        protected int mMotionAilityFlags;

        /// <summary>
        /// The component created in the constructor.
        /// </summary>
        public UEEntityAnimationComponent AnimationComp { get { return mAnimComp; } }
        private UEEntityAnimationComponent mAnimComp;

        /// <summary>
        /// Null whenever no model has been loaded, so callers must check before use.
        /// </summary>
        public UEActionMan ActionMan
        {
            get
            {
                if( Model != null ) return Model.ActionMan;
                return null;
            }
        }

        public string ModelPath
        {
            get { return mModelPath;}
            set { mModelPath = value; }
        }

        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        protected string mModelPath = string.Empty;

		private bool mCanDetour = false;

        /// <summary>
        /// mModel is assigned only in LoadModel, so this stays null until a ".mod" path is loaded.
        /// </summary>
        public UEModel Model
        {
            get { return mModel; }
            private set { mModel = value; }
        }
        private UEModel mModel;

        /// 获取缩放大小
        public float ModelScale
        {
            // Falls back to 1 without a model, so GetEntityScale then leaves mScale unchanged.
            get
            {
                if (Model == null)
                {
                    return 1.0f;
                }
                return Model.Scale;
            }
        }
        /// <summary>
        /// False when no model is loaded; otherwise the model's own HasDefaultSkin.
        /// </summary>
        public bool HasDefaultSkinInModel()
        {
            if (mModel == null )
                return false;
            return mModel.HasDefaultSkin;
        }
        /// <summary>
        /// Sets the bit at position (int)flag. For example, a flag whose value is 3 sets the bit
        /// worth 8, and repeated calls leave it set.
        /// </summary>
        public void AddModelSkipFlag(UEMODEL_TYPE flag)
        {
            mModelSkipFlag |= (1 << (int)flag);
        }
        /// <summary>
        /// Clears only that bit and leaves the other flags intact.
        /// </summary>
        public void RemoveModelSkipFlag(UEMODEL_TYPE flag)
        {
            mModelSkipFlag &= ~(1 << (int)flag);
        }

        /// <summary>
        /// True when the bit for flag is set in mModelSkipFlag.
        /// </summary>
        public bool IsModelSkipFlag(UEMODEL_TYPE flag)
        {
            return (mModelSkipFlag & (1 << (int)flag)) > 0;
        }
        public void ClearModelSkipFlag()
        {
            mModelSkipFlag = 0;
        }
        /// <summary>
        /// Bit mask indexed by UEMODEL_TYPE values; it starts at 0 and ClearModelSkipFlag resets
        /// all of it at once.
        /// </summary>
        protected int mModelSkipFlag;

        public int GetMotionAilityFlags()
        {
            return mMotionAilityFlags;
        }

        /// <summary>
        /// Uses the same "Effect&amp;AttackAction&amp;" prefix as PlayAttackActionByName, so a
        /// preloaded name matches the name requested when playing.
        /// </summary>
        public void PreLoadAtt(string name)
        {
            UEAttackActionParam actparam = new UEAttackActionParam();
            actparam.AttName = "Effect&AttackAction&" + name;
            BelraVexRoot.UEAttackActionMan.PreLoad(actparam);

        }

     /// <summary>
     /// Returns -1 and does nothing when the effect is not to be shown. Otherwise it fills an
     /// attack parameter with this entity as caster, the target data, the effect level and this
     /// entity's StayType. It then registers the parameter with the attack-action manager and
     /// returns the action object's hash code as an int handle.
     /// </summary>
     public int PlayAttackActionByName(  UEActionParam param )
     {
         if (!param.showeffect)
             return -1;

         string act_name = "Effect&AttackAction&" + param.actName;

         UEAttackActionParam actparam = new UEAttackActionParam();
         actparam.CastEntityID = this.ID;
         actparam.TargetPos = param.targetPos;
         actparam.TargetEntityID = param.targetentityid;
         actparam.EffectLv = param.effectlv;
         actparam.StayType = StayType;
         actparam.AttName = act_name;
         UEAttackAction k = BelraVexRoot.UEAttackActionMan.AddAttackAction(actparam);
         return k.GetHashCode();
     }

      /// <summary>
      /// Passes the handle straight to the manager; no lookup happens here.
      /// </summary>
      public void RemoveAttackAction( int guid )
      {
        BelraVexRoot.UEAttackActionMan.RemoveAttackAction( guid );
      }

        /// <summary>
        /// Needs the action manager to return an action for the name, and that action's ActName
        /// must equal the name exactly. An action whose LifeOver is set counts as not playing.
        /// </summary>
        public bool IsActionPlaying(string actionname)
        {
            if (Model == null) return false;
            UEEntityAction act = Model.ActionMan.GetAction(actionname);
            if (act == null)
            {
                return false;
            }
            if (act.ActName.Equals(actionname))
            {
                return !act.LifeOver; 
            }
            return false;
        }

        /// <summary>
        /// Defaults to stopping clips in the same layer, and returns false instead of throwing when
        /// no animation component exists.
        /// </summary>
        public bool PlayAnimation( string clipname , UnityEngine.PlayMode mode = PlayMode.StopSameLayer )
        {
            if( mAnimComp == null ) return false;
            return mAnimComp.PlayAnimation(clipname, mode);
        }
        
        public bool StopAnimation( string clipname )
        {
            if( mAnimComp == null ) return false;
            return mAnimComp.StopAnimation(clipname);
        }

        /// <summary>
        /// Returns false when there is no model or no such action; otherwise returns the action's
        /// own result.
        /// </summary>
        public bool ResetActionAnimSpeed(string actionname, float speed)
        {
            if (Model == null) return false;
            UEEntityAction act = Model.ActionMan.GetAction(actionname);
            if (act == null)
            {
                return false;
            }
            return act.ResetAnimSpeed(speed);
        }

        // 动作相关
        internal bool PlayActionAnimation(UEAnimationParam param)
        {
            if (mAnimComp == null) return false;
            return mAnimComp.PlayActionAnimation(param);
        }

        public bool StopActionByName(string name)
        {
            if (Model != null)
            {
                return Model.ActionMan.StopActionByName(name);
            }
            return false;
        }

        /// <summary>
        /// Defaults to normal priority and the USE_LIFE stay type; returns false without a model.
        /// </summary>
        public bool PreLoadActionByBranch(int branch, LOADPRIORITY priority = LOADPRIORITY.NORMAL , ASSET_STAY_TYPE staytype = ASSET_STAY_TYPE.USE_LIFE)
        {
            if(Model == null) return false;
            return Model.ActionMan.PreLoadByBranch(branch , priority , staytype);
        }

        /// <summary>
        /// Same guard as the branch preload, but preloads a single named action.
        /// </summary>
        public bool PreLoadAction(string actionname)
        {
            if (Model == null) return false;
            return Model.ActionMan.PreLoad(actionname);
        }
        /// <summary>
        /// Forwards to the model's action manager. Because it also returns false without a model, a
        /// false result does not tell a missing model apart from a refused action.
        /// </summary>
        public bool PlayAction(UEActionParam param)
        {
            if (Model != null)
            {
                return Model.ActionMan.PlayAction(param);
            }
            return false;
        }
        /// <summary>
        /// Same guard as PlayAction, but goes through the manager's queue entry point.
        /// </summary>
        public bool QueueAction(UEActionParam param)
        {
            if (Model != null)
            {
                return Model.ActionMan.QueueAction(param);
            }
            return false;
        }
        
        /// <summary>
        /// Silently ignored when no model is loaded, as are the other channel methods below.
        /// </summary>
        public void StopChannelAction(UEACTIONLAYER layer)
        {
            if (Model != null)
                Model.ActionMan.StopChannelAction(layer);
        }

        public void StopChannelActionForce(UEACTIONLAYER layer)
        {
            if (Model != null)
                Model.ActionMan.StopChannelActionForce(layer);
        }
        public void RecoverChannelActionForce(UEACTIONLAYER layer)
        {
            if (Model != null)
                Model.ActionMan.RecoverChannelActionForce(layer);
        }

        public void StopAllChannelAction()
        {
            if (Model != null)
                Model.ActionMan.StopAllChannelAction();
        }
        public void StopChannelExceptDeath()
        {
            if (Model == null)
                return;
            Model.ActionMan.StopChannelExceptDeath();
        }
        // 模型是在Update之后添加的，需要在 LateUpdate手动调用一次Update
        public override void LateUpdate()
        {
            // The base update runs before the model's, so the model's late update comes after any
            // entity changes made in base.LateUpdate.
            base.LateUpdate();
            if (Model != null)
                Model.LateUpdate();
        }

        //设定模型材质相关
        public void MonsterRankChange(bool isSilver, bool restart=false)
        {
            // Continued keeps the rank material active, and IsSilver is carried in the parameter
            // for MaterialMan.
            MaterialParam param = new MaterialParam(this);
            param.IsSilver = isSilver;
            param.MatType = UEMaterialType.GoldSilverRank;
            param.Continued = true;
            MaterialMan.SetMaterial(param);
        }
        /// <summary>
        /// Same pattern as Shield, Immune, ReflectDamage and Blink below: enabling applies a
        /// Continued material, and disabling stops it by type alone without building a parameter.
        /// </summary>
        public void Chill(bool enable = true)
        {
            if (enable)
            {
                MaterialParam param = new MaterialParam(this);
                param.MatType = UEMaterialType.CHILL;
                param.Continued = true;
                MaterialMan.SetMaterial(param);
            }
            else
            {
                MaterialMan.StopMaterial(UEMaterialType.CHILL);
            }
        }

        public void Shield(bool enable = true)
        {
            if (enable)
            {
                MaterialParam param = new MaterialParam(this);
                param.MatType = UEMaterialType.Shield;
                param.Continued = true;
                MaterialMan.SetMaterial(param);
            }
            else
            {
                MaterialMan.StopMaterial(UEMaterialType.Shield);
            }
        }

        public void Immune(bool enable = true)
        {
            if (enable)
            {
                MaterialParam param = new MaterialParam(this);
                param.MatType = UEMaterialType.Immune;
                param.Continued = true;
                MaterialMan.SetMaterial(param);
            }
            else
            {
                MaterialMan.StopMaterial(UEMaterialType.Immune);
            }
        }

        public void ReflectDamage(bool enable = true)
        {
            if (enable)
            {
                MaterialParam param = new MaterialParam(this);
                param.MatType = UEMaterialType.ReflectDamage;
                param.Continued = true;
                MaterialMan.SetMaterial(param);
            }
            else
            {
                MaterialMan.StopMaterial(UEMaterialType.ReflectDamage);
            }
        }

        public void Blink(bool enable = true)
        {
            if (enable)
            {
                MaterialParam param = new MaterialParam(this);
                param.MatType = UEMaterialType.Blink;
                param.Continued = true;
                MaterialMan.SetMaterial(param);
            }
            else
            {
                MaterialMan.StopMaterial(UEMaterialType.Blink);
            }
        }

        /// <summary>
        /// fadetime is in milliseconds: 1000 becomes TotalTime 1.0 seconds. Fading out also sets
        /// Hide, fading in leaves it unset, and influencechild is passed through unchanged.
        /// </summary>
        public void Fade(uint fadetime = 1000, bool fadein = true, bool restart = false, bool influencechild = true)
        {
            FadeParam param = new FadeParam(this);
            param.MatType = UEMaterialType.Fade;
            param.TotalTime = (float)fadetime * 0.001f;
            param.IsFadeIn = fadein;
            param.ReStart = restart;
            param.InfluenceChild = influencechild;
            if (fadein == false)
            {
                param.Hide = true;
            }
            MaterialMan.SetMaterial(param);
        }

        /// <summary>
        /// Same millisecond timing and Hide rule as Fade, but uses the NoMaterialFade type and sets
        /// no InfluenceChild.
        /// </summary>
        public void NoMaterialFade(uint fadetime = 1000, bool fadein = true, bool restart = false)
        {
            FadeParam param = new FadeParam(this);
            param.MatType = UEMaterialType.NoMaterialFade;
            param.TotalTime = (float)fadetime * 0.001f;
            param.IsFadeIn = fadein;
            param.ReStart = restart;
            if (!fadein)
            {
                param.Hide = true;
            }
            MaterialMan.SetMaterial(param);
        }
        
        /// <summary>
        /// Sets the transparent.
        /// </summary>
        /// <param name="enable">is Enable.</param>
        /// <param name="restart">is Restart.</param>
        public void Transparent(bool enable = true, bool restart = false)
        {
            // restart is only used when enabling; disabling ignores it.
            if (enable)
            {
                MaterialParam param = new MaterialParam(this);
                param.MatType = UEMaterialType.Transparent;
                param.Continued = true;
                param.ReStart = restart;
                MaterialMan.SetMaterial(param);
            }
            else
            {
                MaterialMan.StopMaterial(UEMaterialType.Transparent);
            }
        }

        /// <summary>
        /// Transparent the one minus alpha.
        /// </summary>
        /// <param name="enable">is Enable.</param>
        /// <param name="restart">is Restart.</param>
        /// <param name="alphaFactor"> alpha factor , this factor scale the alpha value .default value is one</param>
        public void TransparentOneMinusAlpha(bool enable = true, bool restart = false,float alphaFactor = 1.0f)
        {
            if(enable)
            {
                // Uses the TransparentOneMinusAlphaParam subtype so that AlphaFactor can travel
                // with the request.
                TransparentOneMinusAlphaParam param = new TransparentOneMinusAlphaParam(this);
                param.MatType = UEMaterialType.TransparentOneMinusAlpha;
                param.Continued = true;
                param.ReStart = restart;
                param.AlphaFactor = alphaFactor;
                MaterialMan.SetMaterial(param);
            }
            else
            {
                MaterialMan.StopMaterial(UEMaterialType.TransparentOneMinusAlpha);
            }
        }

        // Entity无敌闪烁特效（短时间）
        public void Invincible(float time = 0.3f)
        {
            // Not Continued, so the effect lasts only TotalTime. That time is in seconds here (0.3
            // by default), whereas Fade takes milliseconds.
            MaterialParam param = new MaterialParam(this);
            param.MatType = UEMaterialType.Invincible;
            param.Continued = false;
            param.ReStart = false;
            param.TotalTime = time;
            MaterialMan.SetMaterial(param);
        }

        /// <summary>
        /// Changes to gray.
        /// </summary>
        /// <param name="enable">is Enable.</param>
        /// <param name="restart">is Restart.</param>
        public void ChangeToGray(bool enable = true, bool restart = false)
        {
            // Applies a persistent gray material until this is called with enable false.
            if (enable)
            {
                MaterialParam param = new MaterialParam(this);
                param.MatType = UEMaterialType.Gray;
                param.Continued = true;
                param.ReStart = restart;
                MaterialMan.SetMaterial(param);
            }
            else
            {
                MaterialMan.StopMaterial(UEMaterialType.Gray);
            }
        }

        /// <summary>
        /// Highlight the specified time.
        /// </summary>
        /// <param name="time">Time.</param>
        public void Highlight(float time)
        {
            // Time-limited like Invincible; time is in seconds and has no default.
            MaterialParam param = new MaterialParam(this);
            param.MatType = UEMaterialType.HighLight;
            param.Continued = false;
            param.ReStart = false;
            param.TotalTime = time;
            MaterialMan.SetMaterial(param);
        }
        
        /// <summary>
        /// 溶解渲染
        /// </summary>
        /// <param name="type">Type.</param>
        /// <param name="color">Color.</param>
        /// <param name="time">Time.</param>
        /// <param name="opposite">Opposite.</param>
        public void Dissolve(DissolveType type, Color color, uint time = 2500, bool opposite = false)
        {
            // time is in milliseconds, so 2500 gives 2.5 seconds. ReStart and Hide are always set,
            // and opposite is stored as AntiSolvent.
            DissolveParam param = new DissolveParam(this);
            param.MatType = UEMaterialType.Dissolve;
            param.TotalTime = (float)time * 0.001f;
            param.DissolveType = type;
            param.DissolveColor = color;
            param.AntiSolvent = opposite;
            param.ReStart = true;
            param.Hide = true;
            MaterialMan.SetMaterial(param);
        }

        /// <summary>
        /// 射线检测
        /// </summary>
        /// <param name="traceInfo">Trace info.</param>
        /// <param name="hitDist">Hit dist.</param>
        public bool IntersectRay(UERayTrace traceInfo, out float hitDist)
        {
            float t;
            Vector3 hitpos, normal;
            AABB aabb = GetAABBInWorld();
            // The ray direction is scaled by traceDist, so t is a fraction of that segment. For
            // example, traceDist 50 and t 0.2 give a hitDist of 10.
            if (UECollisionUtil.RayToAABB3(traceInfo.ray.origin, traceInfo.ray.direction * traceInfo.traceDist, aabb.Mins, aabb.Maxs, out normal, out t, out hitpos))
            {
                hitDist = traceInfo.traceDist * t;
                return true;
            }
            // On a miss, hitDist gets a large fixed value and false is returned.
            hitDist = 2147483648f;
            return false;
        }

        public bool IntersectRayForConvex( UERayTrace traceInfo, out float hitDist)
        {
            // Uses the model's dynamic collision data when present and reads the distance from
            // traceInfo.traceRt after the scene collision trace. Without that data it falls back
            // to the same world-AABB test as IntersectRay.
            UECollide col = GetCollide();
            if (col != null)
            {
                if (BelraVexRoot.Scene.CollisioinMan.RayTrace(traceInfo.ray.origin, traceInfo.ray.direction * traceInfo.traceDist, traceInfo, col))
                {
                    hitDist = traceInfo.traceRt.hitDist;
                    return true;
                }
            }
            else
            {
                float t;
                Vector3 hitpos, normal;
                AABB aabb = GetAABBInWorld();
                if (UECollisionUtil.RayToAABB3(traceInfo.ray.origin, traceInfo.ray.direction * traceInfo.traceDist, aabb.Mins, aabb.Maxs, out normal, out t, out hitpos))
                {
                    hitDist = traceInfo.traceDist * t;
                    return true;
                }
            }
            hitDist = 2147483648f;
            return false;
        }

        #region External Functions For UI Module

        /// <summary>
        /// A first call in the NONE or NO_WAITING state only moves LoadType to its loading state
        /// and reports success; the real load happens on a later call. Once loaded it returns true
        /// at once. Otherwise ".mod" paths build the model and any other path goes to the base
        /// entity loader.
        /// </summary>
        public override bool Load()
        {
            if (LoadType == UEENTITY_LOAD_TYPE.NONE)
            {
                LoadType = UEENTITY_LOAD_TYPE.LOADING;
                return true;
            }
            else if (LoadType == UEENTITY_LOAD_TYPE.NO_WAITING)
            {
                LoadType = UEENTITY_LOAD_TYPE.LOADING_NO_WAITING;
                return true;
            }
            if (IsLoaded())
            {
                return true;
            }

            if (PathName.EndsWith(".mod"))
            {
                return LoadModel(PathName);
            }
            else
            {
                return base.Load();
            }
        }

        /// <summary>
        /// Loads the model.
        /// </summary>
        /// <returns><c>true</c>, if model was loaded, <c>false</c> otherwise.</returns>
        /// <param name="name">Name.</param>
        private bool LoadModel(string name)
        {
            // Reuses an existing UEModel component, so repeated loads do not add a second one.
            mModel = GetComponent<UEModel>();
            if (mModel == null)
            {
                mModel = AddComponent<UEModel>();
            }
            mModel.LoadModel(name);
            return (mModel != null);
        }
        #endregion

        #region External Functions for skin

        /// <summary>
        /// Applies to all skin model types; returns false without a model.
        /// </summary>
        public bool SetModelSkin(string name)
        {
            if (Model != null)
            {
                return Model.SetModelSkin(name, SkinModelType.All);
            }
            return false;
        }

        /// <summary>
        /// Also covers all skin model types; returns false without a model.
        /// </summary>
        public bool SetDefaultSkin()
        {
            if (Model != null)
            {
                return Model.SetDefaultSkin(SkinModelType.All);
            }
            return false;
        }

        public void RemoveDefaultSkin()
        {
            if (Model != null)
            {
                Model.RemoveSkin(SkinModelType.All);
            }
        }

        #endregion

        #region External Functions for attacher

        /// <summary>
        /// Defaults the attacher.
        /// </summary>
        /// <returns><c>true</c>, if attacher was defaulted, <c>false</c> otherwise.</returns>
        public bool SetDefaultAttacher()
        {
            if (Model != null)
            {
                return Model.SetDefaultAttacher();
            }
            return false;
        }

        /// <summary>
        /// Removes the default attacher.
        /// </summary>
        public void RemoveDefaultAttacher()
        {
            if (Model != null)
            {
                Model.RemoveDefaultAttacher();
            }
        }

        /// <summary>
        /// Attach the specified hanger, file, hh and cc.
        /// </summary>
        /// <param name="hanger">Hanger.</param>
        /// <param name="file">File.</param>
        /// <param name="hh">Hh.</param>
        /// <param name="cc">Cc.</param>
        public bool EquipAttacher(string hanger, string file, string hh, string cc)
        {
            if (Model != null)
            {
                return Model.EquipAttacher(hanger, file, hh, cc);
            }
            return false;
        }

        /// <summary>
        /// Attaches another entity, rather than a file, at the hanger.
        /// </summary>
        public bool AddEntityAttacher(string hanger, UEEntity entity, string hh, string cc)
        {
            if (Model != null)
            {
                return Model.AddEntityAttacher(hanger, entity, hh, cc);
            }
            return false;
        }

        public bool AddObjectAttacher(string hanger, string file, string hh, string cc)
        {
            if (Model != null)
            {
                return Model.AddObjectAttacher(hanger, file, hh, cc);
            }
            return false;
        }

        /// <summary>
        /// Gets the attacher.
        /// </summary>
        /// <returns>The attacher.</returns>
        /// <param name="hanger">Hanger.</param>
        public object GetModelAttacher(string hanger)
        {
            // Returns the model's attacher as a plain object, or null without a model.
            if (Model != null)
            {
                return Model.GetAttacher(hanger);
            }
            return null;
        }

        /// <summary>
        /// Removes the attacher.
        /// </summary>
        /// <param name="hanger">Hanger.</param>
        public void RemoveAttacher(string hanger)
        {
            if (Model != null)
            {
                Model.RemoveAttacher(hanger);
            }
        }


        public bool DettachEntityHanger(string hanger)
        {
            if (Model != null)
            {
                return Model.DettachEntityHanger(hanger);
            }

            return false;
        }

        /// <summary>
        /// Changes the attacher hang point.
        /// </summary>
        /// <param name="hanger">Hanger.</param>
        /// <param name="newhh">Newhh.</param>
        /// <param name="newcc">Newcc.</param>
        public void ChangeAttacherHangPoint(string hanger, string newhh, string newcc)
        {
            if (Model != null)
            {
                // The new hang point always uses ATTACH_FOLLOW_TYPE.NONE.
                Model.ChangeAttacherHangPoint(hanger, newhh, newcc, ATTACH_FOLLOW_TYPE.NONE);
            }
        }
        #endregion
        
        /// <summary>
        /// Gets the transform.
        /// </summary>
        /// <returns>The transform.</returns>
        /// <param name="name">Name1.</param>
        public override Transform GetTransform(string name)
        {
            // Returns null until resources are OK. After that, a named transform comes from the
            // model skeleton, or from the base entity when no model exists.
            if (ResStatus == BelraVex.ResStatus.OK)
            {
                if (mModel != null && string.IsNullOrEmpty(name))
                {
                    // An empty name means the model root when a model is loaded.
                    return mModel.ModelTransform;
                }

                if (Model != null)
                    return Model.GetSkeletonTransform(name);
                return base.GetTransform(name);
            }
            return null;
        }

        /// <summary>
        /// Unlike GetTransform, this skips the ResStatus check and returns null rather than a base
        /// transform when no model is loaded.
        /// </summary>
        public Transform GetModelTransform(string name)
        {
            if (Model == null)
                return null;
            if (string.IsNullOrEmpty(name))
            {
                return mModel.ModelTransform;
            }
            return Model.GetSkeletonTransform(name);
        }

        /// <summary>
        /// Falls back to the entity's own transform when no model is loaded.
        /// </summary>
        public Transform GetNearestBJHangPoint(Vector3 curPos)
        {
            if (Model == null)
                return transform;
            return Model.GetNearestBJHangPoint(curPos);
        }

	    public override void SetRenderLayer(int layer , string excepthang = "")
	    {
	        // The base entity is updated first, then the model, both with the same excepted
	        // hanger.
	        base.SetRenderLayer(layer , excepthang);
		    if(mModel != null )
		    {
			    mModel.SetRenderLayer(layer , excepthang);
		    }
	    }
        protected override void UpdateModelAABB()
        {
            // When the model reports its bounds, they overwrite the mAABB computed by the base,
            // and SetAABB is called only in that case.
            base.UpdateModelAABB();
            if (mModel != null)
            {
                if (mModel.GetModelAABB(ref mAABB))
                {
                    SetAABB();
                }
            }
        }
        internal override Vector3 GetEntityScale()
        {
            // For example, mScale (2,2,2) with a model scale of 1.5 gives (3,3,3); without a model
            // the factor is 1.
            return mScale * ModelScale;
        }
        internal override List<UnityEngine.Renderer> GetActiveRenderer()
        {
            // Prefers the model's renderers over the base entity's.
            if (Model != null)
            {
                return mModel.GetActiveRenderer();
            }
            return base.GetActiveRenderer();
        }
        /// <summary>
        /// 设置Entity下的某个 DynColider 的矩阵
        /// </summary>
        /// <param name="mat"> 需要设置的矩阵 </param>
        /// <param name="id"> DynColider 的id </param>
        public bool SetDynCovTransform(Matrix4x4 mat, uint id)
        {
            // True only means that both the model and its dynamic collision exist and the call was
            // forwarded, not that the id matched.
            if (Model != null && Model.ModelDynCov != null)
            {
                Model.ModelDynCov.SetTransform(mat, id);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取Entity下的碰撞记录
        /// </summary>
        /// <returns></returns>
        public UEDynCollideData GetCollide()
        {
            // Null when either the model or its dynamic collision data is missing;
            // IntersectRayForConvex relies on this to choose its path.
            if (Model != null && Model.ModelDynCov != null)
            {
                return Model.ModelDynCov.GetCollide();
            }
            return null;
        }

        public void SetHideWeapon(bool hideWeapon)
        {
            // Ignored without a model.
            if(Model != null)
            {
                Model.SetIsHideWeapon(hideWeapon);
            }
        }

	}
}
