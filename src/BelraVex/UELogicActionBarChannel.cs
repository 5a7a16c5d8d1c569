/*
 * Runs actions on one layer for a UELogicActionBarMan: at most one active action, a queue of up to
 * three waiting ones, and one cached action kept while the owner's entity is not loaded.
 * PlayAction clears the layer and then starts the action or caches it, and StartCacheAction later
 * replays the cached one. Update ticks the active action, destroys it once LifeOver is set and
 * then starts the head of the queue. Stops and expiries report to the parent through
 * OnActionChanged.
 */
using System.Collections.Generic;

namespace BelraVex
{
    /// <summary>
    /// 动作频道，多个频道可以并行播放动作，相同频道上的动作互斥
    /// </summary>
    public class UELogicActionBarChannel
    {
        public UELogicActionBarChannel(UEACTIONLAYER layer, UELogicActionBarMan parent)
        {
            mLayer = layer;
            mParent = parent;
        }


        /// <summary>
        /// Action held back while the parent's entity is not loaded; StartCacheAction plays it.
        /// </summary>
        public UELogicActionBar CacheAct
        {
            get;
            set;
        }
        public UELogicActionBar ActiveAct
        {
            get
            {
                return mActiveAct;
            }
            set
            {
                mActiveAct = value;
            }
        }

        public List<UELogicActionBar> QueuedActs
        {
            get
            {
                return mQueuedActs;
            }
            set
            {
                mQueuedActs = value;
            }
        }

        public UEACTIONLAYER Layer
        {
            get
            {
                return mLayer;
            }
            set
            {
                mLayer = value;
            }
        }

        /// <summary>
        /// 销毁本层所有的动作
        /// </summary>
        public void OnDestroy()
        {
            // Unlike StopAllAction, the active action is destroyed and the parent is not notified.
            if (CacheAct != null)
            {
                CacheAct.StopAction();
                CacheAct = null;
            }
 
            if (mActiveAct != null)
            {
                mActiveAct.OnDestroy();
                mActiveAct = null;
            }
 
            this.RemoveQueuedActs();
        }

        /// <summary>
        /// 让动作标记声明周期结束
        /// </summary>
        public void StopAllAction()
        {
            // The parent can be notified twice, once for the cached action and once for the active
            // one.
            if (CacheAct != null)
            {
                CacheAct.StopAction();
                CacheAct = null;

                this.OnActionChanged();
            }

            if (mActiveAct != null)
            {
                mActiveAct.StopAction();
                mActiveAct = null;

                this.OnActionChanged();
            }

            this.RemoveQueuedActs();
        }

        /// <summary>
        /// 指定动作在本层中是否在播放
        /// </summary>
        public bool IsActionPlaying(string actname)
        {
            if (mActiveAct == null)
            {
                return false;
            }
            return mActiveAct.IsActionBar(actname);
        }

        /// <summary>
        /// 检查本层当前有否允许播放该动作，目前检查的是队列中连续是否有相同的动作
        /// </summary>
        public bool CanAddToQueueAction(string actname)
        {
            // 队列已经满了，就不允许播放
            if (mQueuedActs.Count >= MaxQueuedNum)
            {
                return false;
            }
            // 后一个播放的动作必须和前一个不同
            var lastQueueAct = mQueuedActs.Count > 0 ? mQueuedActs[mQueuedActs.Count - 1] : null;
            // The check compares only the newest queued action: A, B, A is accepted, but A after A
            // is rejected and logged.
            if (lastQueueAct != null && lastQueueAct.IsActionBar(actname))
            {
                UELogMan.LogError("Do not queue the same action more than once! channel: " + mLayer, LoggerFile.LF_DEFAULT);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 加入下一个播放的动作
        /// </summary>
        public bool QueueAction(UELogicActionBar act)
        {
            if (act == null)
            {
                return false;
            }
            // 队列已经满了，就不允许播放
            if (mQueuedActs.Count >= MaxQueuedNum)
            {
                return false;
            }
            // 后一个播放的动作必须和前一个不同
            var lastQueueAct = mQueuedActs.Count > 0 ? mQueuedActs[mQueuedActs.Count - 1] : null;
            // Same checks as CanAddToQueueAction, repeated here because the caller may skip that
            // call.
            if (lastQueueAct != null && lastQueueAct.IsActionBar(act.ActionData.ActName))
            {
                UELogMan.LogError("Do not queue the same action more than once! channel: " + mLayer, LoggerFile.LF_DEFAULT);
                return false;
            }

            mQueuedActs.Add(act);
            return true;
        }
         

        public bool PlayAction(UELogicActionBar act, bool restart = false)
        {
            if (act == null || act.ActionData == null)
            {
                UELogMan.LogError("play action actionbar is null! channel: " + mLayer, LoggerFile.LF_DEFAULT);
                return false;
            }
            // 如果不要求重新播放且该层的动作就是此动作，则什么也不做
            if (mActiveAct != null && mActiveAct.IsActionBar(act.ActionData.ActName) && !restart)
            {
                // Already running and no restart requested: the queue and the active action stay
                // untouched.
                return true;
            }
            // 清除所有动作
            this.OnDestroy();
            
            // OnDestroy has already cleared cached, active and queued actions, so the new action
            // fully replaces the layer.
            if (!mParent.IsEntityLoaded())
            {
                if (CacheAct != null && CacheAct.IsActionBar(act.ActionData.ActName))
                {
                    return true;
                }
                // 不允许重复缓存该动作
                CacheAct = act;
                // Without a loaded entity the action is only remembered; nothing starts until
                // StartCacheAction.
                return true;
            }

            // 播放该动作
            mActiveAct = act;
            mActiveAct.Start();
            return true;
        }

        /// <summary>
        /// 让本渠道中的动作停止
        /// </summary>
        public bool StopAction(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
            // While an action is cached, only it is checked: the call returns after handling it,
            // and the active action and queue stay untouched.
            if (CacheAct != null)
            {
                if (CacheAct.IsActionBar(name))
                {
                    CacheAct.StopAction();
                    CacheAct = null;

                    this.OnActionChanged();
                }
                return true;
            }
            if (mActiveAct != null && mActiveAct.IsActionBar(name))
            {
                mActiveAct.StopAction();
                mActiveAct = null;

                this.OnActionChanged();
            }
            // 没有当前播放的动作，需要立即把下一个动作调出来
            if (mActiveAct == null && mQueuedActs.Count > 0)
            {
                // Promotes the queue head at once instead of waiting for the next Update.
                mActiveAct = mQueuedActs[0];
                mActiveAct.Start();

                mQueuedActs.RemoveAt(0);
            }
            return true;
        }

        public void StartCacheAction()
        {
            if (CacheAct != null)
            {
                // CacheAct is cleared before PlayAction because PlayAction calls OnDestroy, which
                // would otherwise stop this action; if the entity is still not loaded it is cached
                // again.
                var act = CacheAct;
                CacheAct = null;
                this.PlayAction(act);
            }
        }

        public void RemoveQueuedActs()
        {
            // Queued actions are destroyed, not stopped, so they never start.
            for (var i = 0; i < mQueuedActs.Count; i++)
            {
                mQueuedActs[i].OnDestroy();
            }
            mQueuedActs.Clear();
        }

        public void Update()
        {
            if (mActiveAct != null)
            {
                mActiveAct.Update();

                // Actions that reach LifeOver during their own Update are removed in the same
                // tick.
                if (mActiveAct.LifeOver)
                {
                    mActiveAct.OnDestroy();
                    mActiveAct = null;

                    this.OnActionChanged();
                }
            }

            // 没有当前播放的动作，需要从等待队列中播放新的
            if (mActiveAct == null && mQueuedActs.Count > 0)
            {
                // At most one queued action starts per Update.
                mActiveAct = mQueuedActs[0];
                mActiveAct.Start();

                mQueuedActs.RemoveAt(0);
            }
        }

        protected void OnActionChanged()
        {
            if (mParent != null)
            {
                mParent.OnActionChanged();
            }
        }

        /// <summary>
        /// 同一层能同时存在的动作的数量
        /// </summary>
        protected const int MaxQueuedNum = 3;

        /// <summary>
        /// 动作层
        /// </summary>
        protected UEACTIONLAYER mLayer;
        /// <summary>
        /// 当前激活动作
        /// </summary>
        protected UELogicActionBar mActiveAct;
        /// <summary>
        /// 在激活动作之后等待激活的动作队列
        /// </summary>
        protected List<UELogicActionBar> mQueuedActs = new List<UELogicActionBar>();

        /// <summary>
        /// Owner asked about entity loading and told about changes.
        /// </summary>
        protected UELogicActionBarMan mParent;
    }
}
