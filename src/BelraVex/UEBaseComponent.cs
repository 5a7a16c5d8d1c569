/*
 * Shared lifecycle for components: Start clears LifeOver, OnDestroy sets it, and Update and
 * LateUpdate do nothing unless overridden. Overrides need to call the base Start and OnDestroy to
 * keep LifeOver right; Enable starts true.
 */
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 部件基类: 模型部件和逻辑动作条的共同部分
    /// </summary>
    public class UEBaseComponent
    {
        protected object mOwner;

        public object Owner
        {
            get { return mOwner; }
            set { mOwner = value; }
        }

        public bool Enable { get; set; }

        public bool LifeOver { get; set; }

        public UEBaseComponent()
        {
            Enable = true;
        }

        internal virtual void Start()
        {
            LifeOver = false;
        }

        internal virtual void Update()
        {
        }

        public virtual void LateUpdate()
        {
        }

        internal virtual void OnDestroy()
        {
            LifeOver = true;
        }
    }
}
