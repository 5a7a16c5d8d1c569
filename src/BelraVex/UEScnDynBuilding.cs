/*
 * Wraps a scene GameObject as an actor entity, so a building can dissolve, fade, play animations
 * and give the camera a point to look at. The entity takes the object's name, position and
 * rotation once, at construction, and Update forwards the per-frame tick to it.
 */
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 场景中的动态建筑: 可溶解、淡入淡出、播放动画; 相机可看向它的LookAt点
    /// </summary>
    public class UEScnDynBuilding
    {
        public const string LOOKAT_NAME = "LookAt";

        public UEScnDynBuilding(GameObject obj)
        {
            mEntity = new UEActorEntity();
            mEntity.GameObject = obj;
            mEntity.PathName = obj.name;
            mEntity.Position = obj.transform.position;
            mEntity.Rotation = obj.transform.rotation;
            mEntity.SetGameObjectState();
        }

        public string Name
        {
            get { return mEntity.PathName; }
        }

        public UEActorEntity Entity
        {
            get { return mEntity; }
        }

        public Transform GetLookAtTrans()
        {
            Transform tf = mEntity.GetTransform(LOOKAT_NAME);
            // Falls back to the entity's own transform when the model has no child named LookAt.
            return tf != null ? tf : mEntity.transform;
        }

        public bool Dissolve(DissolveParam param)
        {
            // The param is stamped with this building's entity before the material manager applies
            // it.
            param.Entity = mEntity;
            return mEntity.MaterialMan.SetMaterial(param);
        }

        public bool Fade(FadeParam param)
        {
            param.Entity = mEntity;
            return mEntity.MaterialMan.SetMaterial(param);
        }

        public bool PlayAnim(string animname)
        {
            return mEntity.PlayAnimation(animname);
        }

        public void Update()
        {
            mEntity.Update();
        }

        private UEActorEntity mEntity;
    }
}
