/*
 * Keeps one UELogicActionBarChannel per action layer of a model. Update ticks every channel; then,
 * only if OnActionChanged was called since the previous Update, it picks the active bar across all
 * channels and calls ChangeHanger on it when it differs from the last pick. Destroy tears down
 * every channel and resets the choice.
 */
using System;
using System.Collections.Generic;

namespace BelraVex
{
    /// <summary>
    /// 一个模型的逻辑动作条管理: 每个动作层一个通道
    /// </summary>
    public class UELogicActionBarMan
    {
        public UELogicActionBarMan(UEModel model)
        {
            mParent = model;
        }

        public UEModel Parent
        {
            get { return mParent; }
        }

        internal UELogicActionBarChannel GetChannel(UEACTIONLAYER layer)
        {
            UELogicActionBarChannel channel = null;
            // Channels are made on first request, so a layer never asked for has no channel and
            // Update and GetCurActiveBar skip it.
            if (!mChannelMap.TryGetValue(layer, out channel))
            {
                channel = new UELogicActionBarChannel(layer, this);
                mChannelMap.Add(layer, channel);
            }
            return channel;
        }

        internal bool IsEntityLoaded()
        {
            if (mParent == null || mParent.Entity == null)
            {
                return false;
            }
            return mParent.Entity.IsLoaded();
        }

        /// <summary>
        /// 通道里的动作变化后, 下一帧重新选出最高层的动作并换挂点
        /// </summary>
        internal void OnActionChanged()
        {
            mActionChanged = true;
        }

        internal void Update()
        {
            foreach (KeyValuePair<UEACTIONLAYER, UELogicActionBarChannel> kv in mChannelMap)
            {
                kv.Value.Update();
            }
            if (mActionChanged)
            {
                // The flag is cleared before choosing, so a change raised during ChangeHanger is
                // handled on the next Update.
                mActionChanged = false;
                UELogicActionBar act = GetCurActiveBar();
                // ChangeHanger runs only when the winner changes; DoChangeHanger can reapply it to
                // the same bar on demand.
                if (act != mCurActiveBar)
                {
                    mCurActiveBar = act;
                    DoChangeHanger();
                }
            }
        }

        internal void DoChangeHanger()
        {
            if (mCurActiveBar != null)
            {
                mCurActiveBar.ChangeHanger();
            }
        }

        /// <summary>
        /// 动画层最高的动作, 同层时取后开始的
        /// </summary>
        internal UELogicActionBar GetCurActiveBar()
        {
            UELogicActionBar res = null;
            foreach (KeyValuePair<UEACTIONLAYER, UELogicActionBarChannel> kv in mChannelMap)
            {
                UELogicActionBar act = kv.Value.ActiveAct;
                if (act == null)
                {
                    continue;
                }
                if (res == null)
                {
                    res = act;
                    continue;
                }
                UEAnimationLayer layer = res.GetHighestLayer();
                UEAnimationLayer newlayer = act.GetHighestLayer();
                // A higher UEAnimationLayer wins; on a tie the smaller LocalTime, the later start,
                // wins, so bars at 2.0 and 0.5 seconds on one layer pick the 0.5 one. Full ties
                // keep the first seen in dictionary order.
                if (newlayer > layer || (newlayer == layer && res.LocalTime > act.LocalTime))
                {
                    res = act;
                }
            }
            return res;
        }

        internal void Destroy()
        {
            foreach (KeyValuePair<UEACTIONLAYER, UELogicActionBarChannel> kv in mChannelMap)
            {
                // Each channel gets OnDestroy before the map is cleared; GetChannel afterwards
                // builds fresh channels.
                kv.Value.OnDestroy();
            }
            mChannelMap.Clear();
            mCurActiveBar = null;
            mActionChanged = false;
        }

        private UEModel mParent;
        private bool mActionChanged;
        private UELogicActionBar mCurActiveBar;
        private Dictionary<UEACTIONLAYER, UELogicActionBarChannel> mChannelMap = new Dictionary<UEACTIONLAYER, UELogicActionBarChannel>();
    }
}
