/*
 * Runs the actions of one layer: at most one active action, one action held back while the
 * parent's entity is not loaded, and a queue of up to three waiting actions. PlayAction replaces
 * everything with a new action, or caches it until StartCacheAction is called once the entity has
 * loaded. Update advances the active action each frame, drops it once LifeOver is set, and then
 * promotes the head of the queue; StopAction does the same promotion. Changes that end an action
 * are reported to the parent through OnActionChanged.
 */
using System;
using System.Collections.Generic;

namespace BelraVex
{
    /// <summary>
    /// 动作通道
    /// </summary>
    public class UEActionChannel
    {
        /// <summary>
        /// Queue cap checked by both CanAddToQueueAction and QueueAction; with three actions
        /// queued, any further add fails.
        /// </summary>
        protected const int MaxQueuedNum = 3;

        //层
        protected UEACTIONLAYER mLayer;
        
        //激活动作, Layer位置正在播放
        protected UEEntityAction mActiveAct;
        // 缓冲动作
        public UEEntityAction CacheAct { get; set; }

        //父亲
        protected UEActionMan mParent;

        //队列中的动作
        protected List<UEEntityAction> mQueuedActs = new List<UEEntityAction>();

        public UEActionChannel(UEACTIONLAYER layer, UEActionMan parent)
        {
            this.mLayer = layer;
            this.mParent = parent;
        }

        public UEEntityAction ActiveAct
        {
            get { return this.mActiveAct; }
            set { this.mActiveAct = value; }
        }

        public List<UEEntityAction> QueuedActs
        {
            get { return this.mQueuedActs; }
            set { this.mQueuedActs = value; }
        }

        public UEACTIONLAYER Layer
        {
            get { return this.mLayer; }
            set { this.mLayer = value; }
        }

        /// <summary>
        /// Tears everything down without notifying the parent; the cached action is stopped while
        /// the active and queued ones are destroyed.
        /// </summary>
        public void OnDestroy()
        {
            if (null != this.CacheAct)
            {
                this.CacheAct.StopAction();
                this.CacheAct = null;
            }

            if (null != this.mActiveAct)
            {
                this.mActiveAct.OnDestroy();
                this.mActiveAct = null;
            }

            this.RemoveQueuedActs();
        }

        /// <summary>
        /// Unlike OnDestroy, this stops the cached and active actions through StopAction and
        /// notifies the parent once for each one that was present; queued actions are still
        /// destroyed without notification.
        /// </summary>
        public void StopAllAction()
        {
            if (null != this.CacheAct)
            {
                this.CacheAct.StopAction();
                this.CacheAct = null;
                this.OnActionChanged();
            }

            if (null != this.mActiveAct)
            {
                this.mActiveAct.StopAction();
                this.mActiveAct = null;
                this.OnActionChanged();
            }

            this.RemoveQueuedActs();
        }

        public bool IsActionPlaying( string actname )
        {
            if ( null == this.mActiveAct )
            {
                return false;
            }

            return this.mActiveAct.ActName == actname;
        }

        /// <summary>
        /// Makes the same checks as QueueAction without adding anything. Duplicates are compared
        /// only with the last queued action: with [A, B] queued, A can be added but B cannot.
        /// </summary>
        public bool CanAddToQueueAction( string actname )
        {
            if (this.mQueuedActs.Count >= MaxQueuedNum)
            {
                return false;
            }

            UEEntityAction peekAct = (this.mQueuedActs.Count > 0) ? this.mQueuedActs[this.mQueuedActs.Count - 1] : null;
            if (null != peekAct)
            {
                // 相同动作的话添加失败
                if (peekAct.ActName.Equals(actname))
                {
                    return false;
                }
            }
            return true;
        }

        // 加入到Act队列中
        public bool QueueAction( UEEntityAction act )
        {
            if ( null == act )
            {
                return false;
            }

            if ( this.mQueuedActs.Count >= MaxQueuedNum )
            {
                return false;
            }

            UEEntityAction peekAct = ( this.mQueuedActs.Count > 0 ) ? this.mQueuedActs[ this.mQueuedActs.Count - 1 ] : null;
            if ( null != peekAct )
            {
                // 相同动作的话添加失败
                if (peekAct.ActName == act.ActName)
                {
                    return false;
                }
            }

            this.mQueuedActs.Add( act );
            return true;
        }

        /// <summary>
        /// 播放动作
        /// </summary>
        public bool PlayAction( UEEntityAction act, bool restart = false )
        {
            if ( act == null )
                return false;

            // The same name without restart leaves the current action running and still counts as
            // success.
            if ( this.mActiveAct != null )
            {
                if (this.mActiveAct.ActName == act.ActName && !restart)
                {
                    return true;
                }
            }

            // Clears the cached, active and queued actions, so playing a new action also discards
            // the whole queue.
            this.OnDestroy();

            // While the entity is not loaded the action is only stored, and StartCacheAction must
            // be called later to actually start it; the return value is true in both cases.
            if ( !this.mParent.IsEntityLoaded() )
            {
                if ( null != CacheAct && CacheAct.ActName == act.ActName )
                    return true;
                
                this.CacheAct = act;
                return true;
            }

            this.mActiveAct = act;
            this.mActiveAct.Start();

            return true;
        }

        public bool StopAction( string name )
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }

            // While a cached action exists, the call returns true after at most clearing that
            // cache, without touching the active action or the queue.
            if (null != this.CacheAct)
            {
                if (this.CacheAct.ActName == name)
                {
                    this.CacheAct.StopAction();
                    this.CacheAct = null;
                    this.OnActionChanged();
                }
                return true;
            }

            if (null != this.mActiveAct && this.mActiveAct.ActName == name)
            {
                this.mActiveAct.StopAction();
                this.mActiveAct = null;
                this.OnActionChanged();
            }

            //播放队列中的动作
            if (null == this.mActiveAct && this.mQueuedActs.Count > 0)
            {
                // When nothing is left active, the oldest queued action starts at once and is then
                // removed from the queue.
                this.mActiveAct = this.mQueuedActs[0];
                this.mActiveAct.Start();
                this.mQueuedActs.RemoveAt(0);
            }

            return true;
        }

        public void StartCacheAction()
        {
            if (null != this.CacheAct)
            {
                // The cache is cleared before PlayAction, whose OnDestroy would otherwise call
                // StopAction on the very action being started.
                UEEntityAction act = this.CacheAct;
                this.CacheAct = null;
                this.PlayAction( act, false );
            }
        }

        public void RemoveQueuedActs()
        {
            for (int i = 0; i < mQueuedActs.Count; ++i)
            {
                this.mQueuedActs[i].OnDestroy();
            }

            this.mQueuedActs.Clear();
        }

        /// <summary>
        /// 逐帧更新，无动作播放时添加待播放的Act
        /// </summary>
        public void Update()
        {
            if (this.mActiveAct != null)
            {
                this.mActiveAct.Update();

                // An action that sets LifeOver during its own Update is destroyed in the same
                // frame, so the queue can advance without a gap frame.
                if (this.mActiveAct.LifeOver)
                {
                    this.mActiveAct.OnDestroy();
                    this.mActiveAct = null;
                    this.OnActionChanged();
                }
            }

            //播放队列中的动作
            if (null == this.mActiveAct && this.mQueuedActs.Count > 0)
            {
                this.mActiveAct = this.mQueuedActs[0];
                this.mActiveAct.Start();
                this.mQueuedActs.RemoveAt(0);
            }
        }

        protected void OnActionChanged()
        {
            if (null != this.mParent)
            {
                this.mParent.OnActionChanged();
            }
        }
    }
}
