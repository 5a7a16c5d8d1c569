using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// An object of the scene file (collider, grass ...): its type and the GameObject it shows as.
    /// </summary>
    public class UEScnObject
    {
        public UEScnObject(ScnObjType type)
        {
            ObjType = type;
        }

        public ScnObjType ObjType { get; private set; }

        internal GameObject _ScnObj { get; set; }

        // Takes the object out of the scene
        internal virtual void UnLoad()
        {
            if (null != _ScnObj)
            {
                UEGameObjectUtil.Destroy(_ScnObj, false);
                _ScnObj = null;
            }
        }
    }
}
