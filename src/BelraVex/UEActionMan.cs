/*
 * Keeps an actor model's list of action templates and plays, queues, stops and preloads them by
 * cloning a template into a per-layer UEActionChannel that is created the first time its layer is
 * used. Play and queue requests look up the template by name or, in the editor-only overloads, by
 * list index, clone it with CloneData, and pass the clone to its layer's channel; play requests on
 * a force-stopped layer are dropped. Update ticks the channels and, when ActionChanged was set,
 * picks the current action across channels by highest layer and then lowest local time. The
 * template list also feeds an editor search filter and is stored as a count followed by each
 * action's own binary data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    public class UEActionMan
    {
        public UEActionMan(UEModel actor)
        {
            mParent = actor;
        }

        /// <summary>
        /// Action chosen by OnActionChanged from the channels' active actions; DoChangeHanger,
        /// ResetHideAction and CheckAnimation act on it.
        /// </summary>
        internal UEEntityAction CurAvtiveAct
        {
            get
            {
                return mCurActiveAct;
            }
            set
            {
                mCurActiveAct = value;
            }
        }

        public UEModel Parent
        {
            get
            {
                return mParent;
            }
            set
            {
                mParent = value;
            }
        }

        /// <summary>
        /// Templates only: playing or queueing never runs these objects, it runs clones built from
        /// them with CloneData, so a template is not changed by a play.
        /// </summary>
        public List<UEEntityAction> ActionList
        {
            get
            {
                return mManActionList;
            }
            set
            {
                mManActionList = value;
            }
        }

        /// <summary>
        /// Raised from outside; Update consumes it once per tick and clears it after re-picking the
        /// current action.
        /// </summary>
        public bool ActionChanged
        {
            get
            {
                return mActionChanged;
            }
            set
            {
                mActionChanged = value;
            }
        }


        /// <summary>
        /// Returns false when there is no parent model or no entity yet, so callers need no null
        /// checks.
        /// </summary>
        internal bool IsEntityLoaded()
        {
            if (mParent == null)
            {
                return false;
            }
            if (mParent.Entity == null)
            {
                return false;
            }
            return mParent.Entity.IsLoaded();
        }

        /// <summary>
        /// Starts from the model's clip list and removes each clip used by an action's
        /// UEActionAnimation. Because &amp;&amp; binds tighter than ||, an action is skipped when
        /// it has no animation component, or when its clip equals animname and its layer differs
        /// from layer.
        /// </summary>
        public List<string> GetAnimLstForAction(string animname, string layer)
        {
            var alllist = mParent.GetAnimationClipList();
            for (var i = 0; i < mManActionList.Count; i++)
            {
                var animation = mManActionList[i].GetActionComponent<UEActionAnimation>();
                if (animation == null || animation.Animation == animname && layer != animation.EntityAct.Layer)
                {
                    continue;
                }
                if (alllist.Contains(animation.Animation))
                {
                    alllist.Remove(animation.Animation);
                }
            }
            return alllist;
        }

        internal Dictionary<UEACTIONLAYER, UEActionChannel> GetActionChannelMap()
        {
            return mActionChannelMap;
        }

        /// <summary>
        /// Editor-only play by template index; target must be non-null because its ID is read.
        /// Returns the running clone found by GetAction, or null if nothing with that name is
        /// playing afterwards.
        /// </summary>
        public UEEntityAction PlayAct(int index, UEActorEntity target, ref UEEntityAction oriaction, EffectLV effectlv = EffectLV.NORMAL)
        {
            if (!BelraVexRoot.IsEditor)
                return null;
            var act = GetActionInList(index);

            if (act == null)
            {
                return null;
            }

            var param = new UEActionParam(act.ActName);
            param.restart = false;
            param.shakecamera = true;
            param.effectlv = effectlv;
            param.targetentityid = target.ID;

            var targetpos = Vector3.zero;
            // The target position starts at zero and is passed as the fallback value, so it stays
            // at zero if the lookup by ID does not fill it.
            UEAttackActionEvent.GetPositionByID(target.ID, ref targetpos, targetpos, "default");
            param.targetPos = targetpos;

            PlayAction(param);

            // oriaction receives the template from ActionList, while the return value is the clone
            // playing in the channel.
            oriaction = act;

            return GetAction(param.actName);
        }

        /// <summary>
        /// Unlike PlayAction, an existing channel for the layer is always cleared with OnDestroy
        /// first, so no already-playing check is made and the new clone always replaces what was
        /// there.
        /// </summary>
        public UEEntityAction PlayAct(UEActionParam param, ref UEEntityAction oriaction)
        {
            if (!BelraVexRoot.IsEditor)
                return null;
            if (string.IsNullOrEmpty(param.actName))
            {
                return null;
            }

            var act = GetActionInList(param.actName);
            if (act == null)
            {
                return null;
            }

            UEActionChannel channel = null;
            if (!mActionChannelMap.TryGetValue(act.ActionLayer, out channel))
            {
                channel = new UEActionChannel(act.ActionLayer, this);
                mActionChannelMap.Add(act.ActionLayer, channel);
            }
            else
            {
                channel.OnDestroy();
            }
            if (channel == null)
            {
                return null;
            }

            param.shakecamera = true;
            var a = new UEEntityAction(param, mParent);
            a.CloneData(act);
            a.LifeOver = true;
            // A clone with no components has nothing to run; it is destroyed at once and the call
            // fails.
            if (a.ListComponent.Count == 0)
            {
                a.OnDestroy();
                return null;
            }

            var ret = PlayChannelAction(channel, a, param.restart);
            if (!ret)
            {
                a.OnDestroy();
                return null;
            }

            oriaction = act;

            return GetAction(param.actName);
        }

        /// <summary>
        /// Returns the template, not the queued clone, and ignores whether QueueAction succeeded.
        /// </summary>
        public UEEntityAction QueueAction(int index, UEActorEntity target)
        {
            if (!BelraVexRoot.IsEditor)
                return null;
            var act = GetActionInList(index);

            if (act == null)
            {
                return null;
            }

            var param = new UEActionParam(act.ActName);
            param.targetentityid = target.ID;


            QueueAction(param);
            return act;
        }

        /// <summary>
        /// Stops everything on the template's layer, not only this action.
        /// </summary>
        public void StopAction(int index)
        {
            if (!BelraVexRoot.IsEditor)
                return;
            var act = GetActionInList(index);
            if (act == null)
                return;

            StopChannelAction(act.ActionLayer);
        }

        /// <summary>
        /// Sorts ActionList in place with UEEntityAction.SortByPriority, which changes the indices
        /// used by the index-based methods, then preloads each action belonging to branch using
        /// that action's own priority.
        /// </summary>
        public bool PreLoadByBranch(int branch, LOADPRIORITY priority = LOADPRIORITY.NORMAL,
                                    ASSET_STAY_TYPE staytype = ASSET_STAY_TYPE.USE_LIFE)
        {
            if (ActionList.Count == 0)
            {
                return false;
            }
            ActionList.Sort(UEEntityAction.SortByPriority);
            for (var i = 0; i < ActionList.Count; i++)
            {
                if (ActionList[i].IsBranch(branch))
                {
                    ActionList[i].PreLoad(ActionList[i].GetPriority(), staytype);
                }
            }
            return true;
        }

        /// <summary>
        /// Returns true whenever a name is given, even if no template has that name.
        /// </summary>
        public bool PreLoad(string actname)
        {
            if (string.IsNullOrEmpty(actname))
            {
                return false;
            }

            var act = GetActionInList(actname);
            if (act != null)
            {
                act.PreLoad(
                    LOADPRIORITY.NORMAL,
                    ASSET_STAY_TYPE.USE_LIFE);
            }
            return true;
        }

        /// <summary>
        /// Plays a clone of the named template on its layer's channel. Fails when the name is empty
        /// or unknown, the clone has no components, or the channel rejects it; without restart, a
        /// request for the action already playing on that channel returns false.
        /// </summary>
        public bool PlayAction(UEActionParam param)
        {
            if (string.IsNullOrEmpty(param.actName))
            {
                return false;
            }

            var act = GetActionInList(param.actName);
            if (act == null)
            {
                return false;
            }

            var layer = act.ActionLayer;

            UEActionChannel channel = null;
            if (!mActionChannelMap.TryGetValue(layer, out channel))
            {
                channel = new UEActionChannel(layer, this);
                mActionChannelMap.Add(layer, channel);
            }

            if (!param.restart && channel.IsActionPlaying(param.actName))
            {
                return false;
            }

            var a = new UEEntityAction(param, mParent);
            a.CloneData(act);
            // Percent is the inverse of playSpeed: playSpeed 2 gives 0.5, 0.5 gives 2, and 0 is
            // mapped to 0 instead of dividing by zero.
            a.Percent = param.playSpeed == 0 ? 0 : 1.0f / param.playSpeed;
            a.LifeOver = true;
            if (a.ListComponent.Count == 0)
            {
                a.OnDestroy();
                return false;
            }

            // On a force-stopped layer PlayChannelAction returns true without playing, so this
            // method reports success then too.
            var ret = PlayChannelAction(channel, a, param.restart);
            if (!ret)
            {

                a.OnDestroy();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Adds a clone to the layer's wait queue; this path does not check the force-stop flags in
        /// mStopLayers.
        /// </summary>
        public bool QueueAction(UEActionParam param)
        {
            if (string.IsNullOrEmpty(param.actName))
            {
                return false;
            }
            var act = GetActionInList(param.actName);
            if (act == null)
            {
                // Reads Parent.Entity for the log line, so an unknown name needs a loaded parent
                // entity here.
                UELogMan.LogMsg("QueueAction no action of name: " + param.actName + " entity:" + Parent.Entity.PathName +" guid:"+Parent.Entity.GUID, LoggerFile.LF_DEFAULT);
                return false;
            }
            var layer = act.ActionLayer;
            UEActionChannel channel = null;
            if (!mActionChannelMap.TryGetValue(layer, out channel))
            {
                channel = new UEActionChannel(layer, this);
                mActionChannelMap.Add(layer, channel);
            }
            // The channel decides whether the name may be queued, for example when its queue is
            // full.
            if (channel == null || !channel.CanAddToQueueAction(param.actName))
            {
                return false;
            }

            var entityact = new UEEntityAction(param, mParent);
            entityact.CloneData(act);
            entityact.LifeOver = true;
            if (entityact.ListComponent.Count == 0)
            {
                entityact.OnDestroy();
                return false;
            }

            var ret = QueueChannelAction(channel, entityact);
            if (!ret)
            {
                entityact.OnDestroy();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Walks the channels in dictionary order and returns the active action of the first
        /// channel playing actname; null for an empty name or when none is playing it.
        /// </summary>
        public UEEntityAction GetAction(string actname)
        {
            if (string.IsNullOrEmpty(actname))
            {
                return null;
            }

            var iter = mActionChannelMap.GetEnumerator();
            while (iter.MoveNext())
            {
                var channel = iter.Current.Value;
                if (channel != null && channel.IsActionPlaying(actname))
                {
                    return channel.ActiveAct;
                }
            }

            return null;
        }

        /// <summary>
        /// Asks every channel to stop the name and always returns true, whether or not anything
        /// stopped.
        /// </summary>
        public bool StopActionByName(string name)
        {
            var iter = mActionChannelMap.GetEnumerator();
            while (iter.MoveNext())
            {
                if (iter.Current.Value != null)
                {
                    iter.Current.Value.StopAction(name);
                }
            }
            return true;
        }

        /// <summary>
        /// 停止某一个layer
        /// </summary>
        public void StopChannelAction(UEACTIONLAYER layer)
        {
            if (mActionChannelMap.ContainsKey(layer))
            {
                mActionChannelMap[layer].StopAllAction();
            }
        }

        /// <summary>
        /// 强制停止所有新加的layer动作
        /// </summary>
        public void StopChannelActionForce(UEACTIONLAYER layer)
        {
            // Sets the layer's flag, which makes PlayChannelAction drop later play requests for
            // it, then stops what the layer is already running.
            if (mStopLayers.ContainsKey(layer))
            {
                mStopLayers[layer] = true;
            }
            else
            {
                mStopLayers.Add(layer, true);
            }
            //停止当前动作
            if (mActionChannelMap.ContainsKey(layer))
            {
                mActionChannelMap[layer].StopAllAction();
            }
        }

        /// <summary>
        /// 恢复某个Layer正常动作
        /// </summary>
        public void RecoverChannelActionForce(UEACTIONLAYER layer)
        {
            // Clears the force-stop flag; a layer never force-stopped gets an explicit false
            // entry, which behaves the same as no entry.
            if (mStopLayers.ContainsKey(layer))
            {
                mStopLayers[layer] = false;
            }
            else
            {
                mStopLayers.Add(layer, false);
            }
        }

        internal void StopAllChannelAction()
        {
            var iter = mActionChannelMap.GetEnumerator();
            while (iter.MoveNext())
            {
                iter.Current.Value.StopAllAction();
            }
        }

        /// <summary>
        /// Stops every layer except DEATH_LAYER, so a running death action keeps playing.
        /// </summary>
        internal void StopChannelExceptDeath()
        {
            var iter = mActionChannelMap.GetEnumerator();
            while (iter.MoveNext())
            {
                if (iter.Current.Key == UEACTIONLAYER.DEATH_LAYER)
                {
                    continue;
                }
                iter.Current.Value.StopAllAction();
            }
        }

        /// <summary>
        /// Channels are ticked before the change check, so actions that ended in this tick are
        /// already gone when the current action is re-picked.
        /// </summary>
        internal void Update()
        {
            UpdateActionChannels();

            if (mActionChanged)
            {
                OnActionChanged();
                mActionChanged = false;
            }
        }

        internal void DoChangeHanger()
        {
            if (mCurActiveAct != null)
            {
                mCurActiveAct.ChangeHanger();
            }
        }

        /// <summary>
        /// Re-picks the current action; the hanger change and animation check run only when the
        /// pick differs from the previous one.
        /// </summary>
        internal void OnActionChanged()
        {
            var newact = this.GetCurActiveChannelAction();
            if (newact != mCurActiveAct)
            {
                mCurActiveAct = newact;
                DoChangeHanger();

                CheckAnimation();
            }
        }

        public void ResetHideAction()
        {
            if (mCurActiveAct == null)
            {
                return;
            }
            mCurActiveAct.ResetHideAction();
        }

        /// <summary>
        /// 检测动画是否被替换
        /// </summary>
        public void CheckAnimation()
        {
            if (mCurActiveAct != null && mCurActiveAct.CheckAnim())
            {
            }
        }


        /// <summary>
        /// Picks the active action with the highest GetHighestLayer; on a tie the one with the
        /// smaller LocalTime wins. Example: A at layer 2 and time 1.5 against B at layer 2 and time
        /// 0.3 gives B, while a third action at layer 3 would win over both.
        /// </summary>
        public UEEntityAction GetCurActiveChannelAction()
        {
            UEEntityAction res = null;

            var iter = mActionChannelMap.GetEnumerator();

            while (iter.MoveNext())
            {
                var act = iter.Current.Value != null ? iter.Current.Value.ActiveAct : null;
                if (act != null)
                {
                    if (res == null)
                    {
                        res = act;
                    }
                    else
                    {
                        // 比较动作的优先级（优先级是动作里的最小的queue_layout的优先级）
                        var layer = res.GetHighestLayer();
                        var newlayer = act.GetHighestLayer();
                        if (newlayer > layer)
                        {
                            res = act;
                        }
                        else if (newlayer == layer)
                        {
                            // 同优先级比较播放时间
                            if (res.LocalTime > act.LocalTime)
                            {
                                res = act;
                            }
                        }
                    }

                }
            }

            return res;
        }

        /// <summary>
        /// Cached actions are replayed only when the loaded part is the entity itself.
        /// </summary>
        internal void OnEntityLoaded(UEEntityMessageParam param)
        {
            if (param.LoadType == UEMODEL_TYPE.ENTITY)
            {
                StartCacheAction();
            }
        }

        public void StartCacheAction()
        {
            var iter = mActionChannelMap.GetEnumerator();
            while (iter.MoveNext())
            {
                iter.Current.Value.StartCacheAction();
            }
        }

        /// <summary>
        /// After this ActionList is null, so methods that read ActionList.Count throw until a new
        /// list is set or Load runs.
        /// </summary>
        internal void Destroy()
        {
            mManActionList = null;

            var iter = mActionChannelMap.GetEnumerator();
            while (iter.MoveNext())
            {
                if (iter.Current.Value != null)
                {
                    iter.Current.Value.OnDestroy();
                }
            }
            mActionChannelMap.Clear();

            mStopLayers.Clear();
        }

        /// <summary>
        /// 往指定层添加动作
        /// </summary>
        protected bool PlayChannelAction(UEActionChannel channel, UEEntityAction action, bool restart = false)
        {
            if (channel == null || action == null)
            {
                return false;
            }

            bool isStop = false;
            // A layer with no entry leaves isStop false, so only an explicit true blocks playing.
            mStopLayers.TryGetValue(channel.Layer, out isStop);
            // Callers such as PlayAction then report success although nothing was added to the
            // channel.
            if (isStop)
            {
                // 如果强制停止, 不加入动作, 并返回true
                return true;
            }
            var ret = channel.PlayAction(action, restart);

            return ret;
        }

        /// <summary>
        /// 往指定层的队列增加动作
        /// </summary>
        protected bool QueueChannelAction(UEActionChannel channel, UEEntityAction action)
        {
            if (channel == null || action == null)
            {
                return false;
            }

            return channel.QueueAction(action);
        }

        /// <summary>
        /// 获得排过序的动作名字列表
        /// </summary>
        public List<string> GetActionNameListByFilter()
        {
            // Returns the names that contain the applied search text in lower case, or all names
            // when it is empty, and rebuilds the map from each result position to its ActionList
            // index.
            var res = new List<string>();
    
            if (ActionList == null)
                return res;
            searchIndexToRealIndex.Clear();

            for (int i = 0; i < ActionList.Count; i++)
            {
                // Example: names Idle, run and Run2 with search text run give run and Run2, and
                // the map becomes 0 to 1 and 1 to 2.
                if (string.IsNullOrEmpty(mSearchText) || ActionList[i].ActName.ToLower().Contains(mSearchText))
                {
                    res.Add(ActionList[i].ActName);
                    searchIndexToRealIndex[res.Count - 1] = i;
                }
            }
            return res;
        }
        /// <summary>
        /// Applies the pending text from SetSearchText; filtering uses only the text applied here.
        /// </summary>
        public void DoSearch()
        {
            mSearchText = mCurSearchText;
        }
        public void SetSearchText(string text)
        {
            mCurSearchText = text;
        }
        public string GetSearchText()
        {
            return mCurSearchText;
        }

        /// <summary>
        /// Converts a position in the filtered list to an ActionList index, rebuilding the map
        /// first when it is empty; out-of-range positions give -1.
        /// </summary>
        public int GetSearchIndexToRealIndex(int index)
        {
            if (searchIndexToRealIndex.Count == 0)
                GetActionNameListByFilter();

            if (index>=0 && index< searchIndexToRealIndex.Count)
                return searchIndexToRealIndex[index];
            return -1;
        }

        /// <summary>
        /// Sets the owner and attaches a fresh UEActionAnimation before adding, so new actions
        /// always have an animation component.
        /// </summary>
        public void AddAction(UEEntityAction action)
        {
            action.Owner = this.mParent;
            var animcomp = new UEActionAnimation();
            action.AddActionComponent(animcomp);
            ActionList.Add(action);
        }

        /// <summary>
        /// Out-of-range indices are ignored.
        /// </summary>
        public void RemoveAction(int index)
        {
            if (index >= 0 && index < ActionList.Count)
                ActionList.RemoveAt(index);
        }

        public UEEntityAction GetActionInList(int index)
        {
            if (index >= 0 && index < ActionList.Count)
            {
                return ActionList[index];
            }
            return null;
        }

        /// <summary>
        /// Exact, case-sensitive match; with duplicate names the first in list order is used.
        /// </summary>
        protected UEEntityAction GetActionInList(string name)
        {
            for (var i = 0; i < ActionList.Count; i++)
            {
                if (ActionList[i].ActName == name)
                {
                    return ActionList[i];
                }
            }
            return null;
        }

      

        /// <summary>
        /// Assigns the other manager's list reference, so both managers share one list and adds,
        /// removes or sorts on either show in both.
        /// </summary>
        internal bool CloneData(UEActionMan man)
        {
            ActionList = man.ActionList;
            return true;
        }

        /// <summary>
        /// Reads an Int32 count, then that many actions; the list is cleared first, so existing
        /// templates are replaced, not merged.
        /// </summary>
        public bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null || fs.Reader == null)
            {
                return false;
            }
            if (ActionList == null)
            {
                ActionList = new List<UEEntityAction>();
            }
            ActionList.Clear();
            var count = fs.Reader.ReadInt32();
            for (var i = 0; i < count; i++)
            {
                var action = new UEEntityAction(default(UEActionParam), mParent);
                // An action whose Load fails is dropped, so the list can end up shorter than the
                // stored count.
                if (action.Load(fs, version))
                {
                    ActionList.Add(action);
                }
            }
            return true;
        }

        /// <summary>
        /// Writes the count as Int32 and then each action, matching the layout Load reads.
        /// </summary>
        public bool Save(UEBinaryFile fs)
        {
            if (fs == null || fs.Writer == null)
            {
                return false;
            }
            var count = ActionList.Count;
            fs.Writer.Write(count);
            for (var i = 0; i < count; i++)
            {
                //二进制数据保存
                ActionList[i].Save(fs);
            }
            return true;
        }

        /// <summary>
        /// An exception from one channel ends the loop, so the remaining channels are not ticked in
        /// that frame; it is logged with the channel count, model path and entity GUID.
        /// </summary>
        private void UpdateActionChannels()
        {
            try
            {
                Dictionary<UEACTIONLAYER, UEActionChannel>.Enumerator iter = mActionChannelMap.GetEnumerator();
                while(iter.MoveNext() )
                { 
                    iter.Current.Value.Update(); 
                }

            }
            catch (Exception ex)
            {
                var modelname = Parent == null ? string.Empty : Parent.GetModelPath();
                // GUID 0 is logged when there is no parent or entity.
                long guid = 0;
                if (Parent != null && Parent.Entity != null)
                {
                    guid = Parent.Entity.GUID;
                }
                UELogMan.LogError("UpdateActionChannels: " + mActionChannelMap.Count + " model: "
                    + modelname + " entity: " + guid, LoggerFile.LF_DEFAULT);
                UELogMan.LogException(ex, LoggerFile.LF_DEFAULT);
            }
        }

        /// <summary>
        ///按动作名字降序排
        /// </summary>
        public static int DecSortAction(UEEntityAction left, UEEntityAction right)
        {
            return -IncSortAction(left, right);
        }

        /// <summary>
        ///按动作名字升序排
        /// </summary>
        public static int IncSortAction(UEEntityAction left, UEEntityAction right)
        {
            // A null or empty name on either side returns 1 whatever the argument order.
            if (left == null || right == null || string.IsNullOrEmpty(left.ActName) || string.IsNullOrEmpty(right.ActName))
                return 1;

            int len1 = left.ActName.Length;
            int len2 = right.ActName.Length;
            int len3 = Math.Min(len1, len2);

            for (int i = 0; i < len3; i++)
            {
                int compa = GetSpellByOneChar(left.ActName[i]);
                int compb = GetSpellByOneChar(right.ActName[i]);
                if (compa > compb)
                {
                    return 1;
                }

                if (compa < compb)
                {
                    return -1;
                }
            }

            // When all compared keys match, the shorter name sorts first: ab before abc gives -1.
            if (len1 < len2)
                return -1;
            else if (len1 == len2)
                return 0;
            return 1;
        }

        /// <summary>
        /// 根据一个汉字得到对应的字母
        /// </summary>
        public static int GetSpellByOneChar(char onechar)
        {
            // Returns a sort key for one character from its bytes in System.Text.Encoding.Default:
            // a two-byte result is looked up in the range table, and a single byte is used
            // directly.
            string strA = onechar.ToString();
            byte[] arr = System.Text.Encoding.Default.GetBytes(strA);
            if (arr.Length > 1)
            {
                int a = arr[0];
                int b = arr[1];
                // Combines the first two bytes into one value with the first byte as the high
                // part.
                int asc = a * 256 + b;

                int[] table = new int[]{
                            45217,45253,45761,46318,46826,47010,47297,47614,48119,48119,49062,
                            49324,49896,50371,50614,50622,50906,51387,51446,52218,52698,52698,52698,
                            52980,53689,54481 };

                // Each table entry starts a range that ends at the next entry; equal neighbouring
                // entries give empty ranges that never match.
                for (int i = 0; i < 26; i++)
                {
                    // Upper bound used only for the last range, which has no next entry.
                    int compa = 55290;
                    //计算出各个表中索引值的字母的ASCII值即汉字的首个字母
                    //锁定拼音分组，将同一开头字母的组合拼音的ASCII值串接在一起
                    if (i != 25)
                        compa = table[i + 1];
                    //如果大于4普通中文汉字的上限 ，存到某一组内
                    if ((table[i] <= asc) && (asc < compa))
                    {
                        // Found ranges give 200 plus the range index.
                        return i + 200;
                    }
                }
                // Values outside all ranges give 0.
                return 0;
            }
            else
            {
                // Single bytes from 95 to 122 are shifted down by 32, so a and A give the same
                // key, 65.
                if (arr[0] > 94 && arr[0] < 123)
                {
                    return (int)arr[0] - 32;
                }
                return arr[0];
            }
        }

        protected UEModel mParent;
        protected UEEntityAction mCurActiveAct;
        protected bool mActionChanged;
  
        /// <summary>
        /// One channel per layer, added on first use by the play and queue methods.
        /// </summary>
        protected Dictionary<UEACTIONLAYER, UEActionChannel> mActionChannelMap = new Dictionary<UEACTIONLAYER, UEActionChannel>();

        protected List<UEEntityAction> mManActionList = new List<UEEntityAction>();

        /// <summary>
        /// Force-stop flag per layer; only PlayChannelAction reads it.
        /// </summary>
        protected Dictionary<UEACTIONLAYER, bool> mStopLayers = new Dictionary<UEACTIONLAYER, bool>();

        //编辑器部分
        protected string mCurSearchText = string.Empty;
        protected string mSearchText = string.Empty;
        /// <summary>
        /// Filtered-list position to ActionList index, filled by GetActionNameListByFilter.
        /// </summary>
        protected Dictionary<int, int> searchIndexToRealIndex = new Dictionary<int, int>();
    }
}
