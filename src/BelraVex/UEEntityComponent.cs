/*
 * Base for per-entity parts: Update and LateUpdate do nothing by default, and OnDestroy clears
 * Entity, so overrides call base.OnDestroy as the animation component does.
 */
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 挂在UEEntity上的部件, 随Entity每帧更新
    /// </summary>
    public class UEEntityComponent
    {
        public UEEntity Entity { get; internal set; }

        internal virtual void Update()
        {
        }

        public virtual void LateUpdate()
        {
        }

        internal virtual void OnDestroy()
        {
            Entity = null;
        }
    }
}
