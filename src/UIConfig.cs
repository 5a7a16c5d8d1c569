/*
 * Registers every dialog type the program knows with UIManager, each tagged with one of three
 * UIStage.UIStageType values: Login, System or Game. A single static method makes one generic call
 * per dialog, passing the dialog class as the type argument and the stage as the only value
 * argument. The calls run top to bottom in one pass: five Login dialogs first, then eight System
 * dialogs, then every remaining dialog under Game. The class holds no fields and returns nothing,
 * so this method's calls are the whole effect of the file.
 */
using UnityEngine;
using ASGame;


//各个窗口注册文件
public class UIConfig
{
    /// <summary>
    /// Takes no input and returns nothing; its only effect is the sequence of UIManager.Register
    /// calls below, made in source order. No flag or guard is kept here, so calling this method a
    /// second time repeats every registration and leaves the outcome to UIManager. To add a dialog,
    /// add one Register line naming its class and choosing a stage. To drop a dialog class from the
    /// project, delete its line too: any type argument here that no longer resolves stops this file
    /// from compiling.
    /// </summary>
    public static void Register()
    {
        
        // The first five calls all pass UIStageType.Login, and they are the only Login entries in
        // the method. A new dialog that belongs to the login flow gets the same stage value in
        // this block.
        UIManager.Register<DlgLogin>(UIStage.UIStageType.Login);                        //登录
        UIManager.Register<DlgSelectRole>(UIStage.UIStageType.Login);                   //选择角色
        UIManager.Register<DlgCreateRole>(UIStage.UIStageType.Login);                   //创建角色
        UIManager.Register<DlgServerSelect>(UIStage.UIStageType.Login);                 //选服
        // The notice dialog has no trailing comment but is tagged Login like the four entries
        // above it. Any later dialog whose name looks related is still a separate type and needs
        // its own line with its own stage.
        UIManager.Register<DlgNotice>(UIStage.UIStageType.Login);

        // The next eight calls are the only ones that pass UIStageType.System. They cover message
        // boxes, loading, tips, quit, waiting and a failed-login dialog. These sit between the
        // Login block and the Game block in call order.
        UIManager.Register<DlgMsgBox>(UIStage.UIStageType.System);
        UIManager.Register<DlgMsgBoxManager>(UIStage.UIStageType.System);
        // Stays under System like its neighbours, so it is not grouped with the Game dialogs that
        // make up the rest of the list.
        UIManager.Register<DlgLoading>(UIStage.UIStageType.System);
        UIManager.Register<DlgTipMan>(UIStage.UIStageType.System);
        UIManager.Register<DlgQuitGame>(UIStage.UIStageType.System);
        UIManager.Register<DlgWaiting>(UIStage.UIStageType.System);
        // The two waiting dialogs are distinct classes, so each needs its own call. Together with
        // the failed-login dialog below they close the System block.
        UIManager.Register<DlgWaitingForLogin>(UIStage.UIStageType.System);
        UIManager.Register<DlgFailedToLogin>(UIStage.UIStageType.System);

        // From here to the end of the method, every call passes UIStageType.Game. The blank lines
        // and short headings that follow only group related features for reading; they carry no
        // meaning for the calls themselves.
        UIManager.Register<DlgConsole>(UIStage.UIStageType.Game);                       //控制台
        // Each entry is a plain statement with no condition around it, so every type listed here
        // is passed to Register on each run of this method.
        UIManager.Register<DlgMain>(UIStage.UIStageType.Game);                          //主界面
        // Registration takes only a type and a stage. No instance is created and no prefab or path
        // is named in this file.
        UIManager.Register<DlgJoystick>(UIStage.UIStageType.Game);                      //虚拟摇杆
        UIManager.Register<DlgMainMenu>(UIStage.UIStageType.Game);                      //大厅
        UIManager.Register<DlgInventory>(UIStage.UIStageType.Game);                     //物品栏
        UIManager.Register<DlgEquip>(UIStage.UIStageType.Game);                         //装备栏
        UIManager.Register<DlgDungeon>(UIStage.UIStageType.Game);                       //副本
        UIManager.Register<DlgInstanceResult>(UIStage.UIStageType.Game);                //副本结算
        UIManager.Register<DlgGeneralItemBuy>(UIStage.UIStageType.Game);                //通用物品购买
        UIManager.Register<DlgPlayerProp>(UIStage.UIStageType.Game);                    //人物属性
        UIManager.Register<DlgQTE>(UIStage.UIStageType.Game);                           //DlgQTE
        UIManager.Register<DlgSkin>(UIStage.UIStageType.Game);                          //挂字
        UIManager.Register<DlgEquipMain>(UIStage.UIStageType.Game);                     //装备终极界面
        UIManager.Register<DlgNoticeArrow>(UIStage.UIStageType.Game);                   //DlgBounceNotice
        // A main skill dialog followed by active and passive skill dialogs. Each one is a separate
        // generic call with the same Game stage.
        UIManager.Register<DlgSkillMain>(UIStage.UIStageType.Game);                     //技能主界面
        UIManager.Register<DlgSkillActive>(UIStage.UIStageType.Game);                   //主动技能
        UIManager.Register<DlgSkillPassive>(UIStage.UIStageType.Game);                  //被动技能
        // Team dialogs are registered here. The team waiting and team match dialogs are registered
        // further down, still under Game.
        UIManager.Register<DlgTeamMate>(UIStage.UIStageType.Game);                      //组队合一界面
        UIManager.Register<DlgTeamNearPlayer>(UIStage.UIStageType.Game);                //周边玩家
        UIManager.Register<DlgSceneOpen>(UIStage.UIStageType.Game);                     //开服界面
        UIManager.Register<DlgFSDialog>(UIStage.UIStageType.Game);                      //剧情对话
        UIManager.Register<DlgEquipReinforce>(UIStage.UIStageType.Game);                //装备强化
        UIManager.Register<DlgEquipHover>(UIStage.UIStageType.Game);                    //装备Hover界面
        UIManager.Register<DlgLevelUp>(UIStage.UIStageType.Game);                       //升级界面
        UIManager.Register<DlgServerLevelUp>(UIStage.UIStageType.Game);                 //服务器升级界面
        UIManager.Register<DlgHostRename>(UIStage.UIStageType.Game);                    //宠物改名界面
        UIManager.Register<DlgQuickAction>(UIStage.UIStageType.Game);                   //快速操作
        UIManager.Register<DlgGuidNewSkillCtrl>(UIStage.UIStageType.Game);              //新技能学习界面引导
        UIManager.Register<DlgGuidChangeView>(UIStage.UIStageType.Game);                // 变换视野的引导界面

        // Four dialogs share the Adventure prefix. The adventure help dialog is registered much
        // later, next to the other help dialogs.
        UIManager.Register<DlgAdventureMain>(UIStage.UIStageType.Game);                 //原域界面
        UIManager.Register<DlgAdventureAchieve>(UIStage.UIStageType.Game);              //原域成就棋盘界面
        UIManager.Register<DlgAdventureLevel>(UIStage.UIStageType.Game);                //原域棋盘等级界面
        UIManager.Register<DlgAdventureName>(UIStage.UIStageType.Game);                 //原域棋盘命名界面
        UIManager.Register<DlgCameraMove>(UIStage.UIStageType.Game);                    //摄影图界面

        // Related dialogs are not always kept together. DlgActivity sits here, while
        // DlgActivityMain, DlgActivityInfo and the later activity variants appear further down the
        // list.
        UIManager.Register<DlgNoticeDialog>(UIStage.UIStageType.Game);                  //公告状态弹出框
        UIManager.Register<DlgActivity>(UIStage.UIStageType.Game);

        UIManager.Register<DlgHelpHint>(UIStage.UIStageType.Game);
        UIManager.Register<DlgGuidMoving>(UIStage.UIStageType.Game);                    // 操作时 的 点击触发引导
        UIManager.Register<DlgMessageCenter>(UIStage.UIStageType.Game);                 // 消息中心
        UIManager.Register<DlgHintCover>(UIStage.UIStageType.Game);                     // 新手指导遮罩

        // The first chat dialogs. Friend, emotion, blacklist, temporary friend, mail, foe, tip and
        // offline friend chat dialogs follow in separate spots below.
        UIManager.Register<DlgChatMain>(UIStage.UIStageType.Game);                      //聊天界面
        UIManager.Register<DlgChatNormal>(UIStage.UIStageType.Game);                    //通用聊天界面

        UIManager.Register<DlgNormalDialog>(UIStage.UIStageType.Game);                  //通用对话框
		UIManager.Register<DlgProgressBar>(UIStage.UIStageType.Game);                   //通用进度条
        UIManager.Register<DlgTeamMatch>(UIStage.UIStageType.Game);                     //通用匹配中界面
        UIManager.Register<DlgLevelUnlock>(UIStage.UIStageType.Game);                   //解锁界面

        // Chat and map entries are interleaved here. Adjacent lines need not be related, so new
        // entries can go anywhere in the Game section.
        UIManager.Register<DlgChatFriend>(UIStage.UIStageType.Game);                    //聊天界面好友添加
        UIManager.Register<DlgMap>(UIStage.UIStageType.Game);                           //地图

        UIManager.Register<DlgChatEmotion>(UIStage.UIStageType.Game);                   //聊天表情

        UIManager.Register<DlgChatBlack>(UIStage.UIStageType.Game);                //黑名单列表

        UIManager.Register<DlgDailyTask>(UIStage.UIStageType.Game);                //日常任务

        //聊天
        UIManager.Register<DlgChatTempFriend>(UIStage.UIStageType.Game);

        //新邮件系统
        UIManager.Register<DlgChatMail>(UIStage.UIStageType.Game);                       //邮件展示列表
        // Mail list and system mail content are two separate types. The mail edit dialog is
        // registered later.
        UIManager.Register<DlgSystemMail>(UIStage.UIStageType.Game);                     //系统邮件内容框

        // Minion, servant and mount main dialogs, all tagged Game.
        UIManager.Register<DlgMinionMain>(UIStage.UIStageType.Game);                 //小怪物主界面
        UIManager.Register<DlgServantMain>(UIStage.UIStageType.Game);                //召唤兽主界面
        UIManager.Register<DlgMount>(UIStage.UIStageType.Game);                      //坐骑主界面

        // Six DlgServant types in a row, each with its own call. The summon, skill info, exp stone
        // and help servant dialogs come later.
        UIManager.Register<DlgServantPropertyMain>(UIStage.UIStageType.Game);        //召唤兽属性总界面
        UIManager.Register<DlgServantProperty>(UIStage.UIStageType.Game);            //召唤兽属性界面
        UIManager.Register<DlgServantSkill>(UIStage.UIStageType.Game);               //召唤兽技能界面
        UIManager.Register<DlgServantShape>(UIStage.UIStageType.Game);               //召唤兽变身界面
        UIManager.Register<DlgServantCollection>(UIStage.UIStageType.Game);          //召唤兽收藏界面
        UIManager.Register<DlgServantInfo>(UIStage.UIStageType.Game);                //召唤兽个性化设定界面

        // The lottery result dialog has its own call, separate from the lottery dialog. The
        // servant lottery dialog is registered further down.
        UIManager.Register<DlgServantSummon>(UIStage.UIStageType.Game);              //召唤兽参战界面
        UIManager.Register<DlgLottery>(UIStage.UIStageType.Game);                    //抽卡界面
        UIManager.Register<DlgLotteryResult>(UIStage.UIStageType.Game);              //抽卡界面结果
        UIManager.Register<DlgEquipForge>(UIStage.UIStageType.Game);                 //装备锻造界面


        // Like every Game entry, this bounty task line would need only its stage changed to move
        // it to another stage group.
        UIManager.Register<DlgBountyTask>(UIStage.UIStageType.Game);                 //悬赏任务界面

        UIManager.Register<DlgItemHover>(UIStage.UIStageType.Game);                  //简易物品Hover界面
        UIManager.Register<DlgTaskComplete>(UIStage.UIStageType.Game);               //任务完成界面               
        UIManager.Register<DlgMidas>(UIStage.UIStageType.Game);                          //元宝商店


        // Host info and host main are two different classes, each with its own call.
        UIManager.Register<DlgSkinMain>(UIStage.UIStageType.Game);                   //挂件主界面
        UIManager.Register<DlgHostInfo>(UIStage.UIStageType.Game);                   //服务器宠物主界面
        UIManager.Register<DlgHostMain>(UIStage.UIStageType.Game);                   //服务器宠物主界面
        // Several league dialogs are registered one after another. The ones without trailing
        // comments are still ordinary Game registrations.
        UIManager.Register<DlgLeagueMain>(UIStage.UIStageType.Game);             //帮派主界面
        UIManager.Register<DlgLeague>(UIStage.UIStageType.Game);             //公会
        UIManager.Register<DlgLeagueMember>(UIStage.UIStageType.Game);             //贡会成员
        UIManager.Register<DlgLeagueMemberMain>(UIStage.UIStageType.Game);             //贡会成员Main
        UIManager.Register<DlgLeagueCreate>(UIStage.UIStageType.Game);
        UIManager.Register<DlgLeagueJoin>(UIStage.UIStageType.Game);
        UIManager.Register<DlgLeagueJoinOrCreate>(UIStage.UIStageType.Game);
        UIManager.Register<DlgLeagueApplyList>(UIStage.UIStageType.Game);
        UIManager.Register<DlgFightPower>(UIStage.UIStageType.Game);

        // These calls are independent of each other. Removing one does not change what is passed
        // for the lines around it.
        UIManager.Register<DlgTargetMenu>(UIStage.UIStageType.Game);          //单目标显示菜单
        UIManager.Register<DlgActivityMain>(UIStage.UIStageType.Game);

        UIManager.Register<DlgCommonExp>(UIStage.UIStageType.Game);              //经验动画显示界面

        // The arena main and offline arena dialogs. The seven arena dialogs below are spaced with
        // blank lines but follow the same pattern.
        UIManager.Register<DlgArenaMain>(UIStage.UIStageType.Game);              //竞技场主界面

        UIManager.Register<DlgArenaOffLine>(UIStage.UIStageType.Game);           //离线竞技场继续界面

        UIManager.Register<DlgRevive>(UIStage.UIStageType.Game);                 //复活界面

        UIManager.Register<DlgFlash>(UIStage.UIStageType.Game);                   //闪烁界面


        UIManager.Register<DlgLotteryServant>(UIStage.UIStageType.Game);          //召唤兽抽奖

        UIManager.Register<DlgDungeonVictory >(UIStage.UIStageType.Game);         //副本胜利动画


        UIManager.Register<DlgTip3DMan>(UIStage.UIStageType.Game);              //开场对话界面

        // Seven DlgArena dialogs, each one generic call with the Game stage. Some carry
        // tab-aligned trailing comments, which does not affect the code.
        UIManager.Register<DlgArenaStart>(UIStage.UIStageType.Game);			//竞技场开场界面

        UIManager.Register<DlgArenaResult>(UIStage.UIStageType.Game);		    //竞技场结果界面

        UIManager.Register<DlgArenaBestRanking>(UIStage.UIStageType.Game);		//竞技场最高排名界面

        UIManager.Register<DlgArenaAwardInfo>(UIStage.UIStageType.Game);		//竞技场奖励信息界面

        UIManager.Register<DlgArenaCombatLog>(UIStage.UIStageType.Game);		//竞技场历史记录界面

        UIManager.Register<DlgArenaRankings>(UIStage.UIStageType.Game);			//竞技场排行榜界面

        UIManager.Register<DlgArenaAwardDesc>(UIStage.UIStageType.Game);		//竞技场段位奖励说明

        UIManager.Register<DlgServantSkillInfo>(UIStage.UIStageType.Game);          //召唤兽技能大图展示

        UIManager.Register<DlgServantExpStone>(UIStage.UIStageType.Game);           //召唤兽提炼经验石

        // One ranks main dialog followed by ten DlgRank types for the separate leaderboards. Each
        // leaderboard dialog is its own class with its own call.
        UIManager.Register<DlgRanksMain>(UIStage.UIStageType.Game);                 //排行榜主界面
        UIManager.Register<DlgRankPlayerFightPoint>(UIStage.UIStageType.Game);      //个人战力排行榜界面
        UIManager.Register<DlgRankPlayerlevel>(UIStage.UIStageType.Game);           //个人等级排行榜界面
        UIManager.Register<DlgRankPlayerArena>(UIStage.UIStageType.Game);           //个人竞技场排行榜界面
        UIManager.Register<DlgRankLeague>(UIStage.UIStageType.Game);                //帮会排行榜界面
        UIManager.Register<DlgRank3V3>(UIStage.UIStageType.Game);                   //3V3排行榜界面
        UIManager.Register<DlgRankBadmen>(UIStage.UIStageType.Game);                //百强战力排行榜界面
        UIManager.Register<DlgRankMountFightPoint>(UIStage.UIStageType.Game);       //坐骑战力排行榜界面
        UIManager.Register<DlgRankWingFightPoint>(UIStage.UIStageType.Game);        //翅膀战力排行榜界面
        UIManager.Register<DlgRankServentFightPoint>(UIStage.UIStageType.Game);     //宠物战力排行榜界面
        UIManager.Register<DlgRankOccupationLevel>(UIStage.UIStageType.Game);       //职业排行榜界面
        UIManager.Register<DlgTeamWaiting>(UIStage.UIStageType.Game);               //组队中界面
        UIManager.Register<DlgActivityInfo>(UIStage.UIStageType.Game);              //活动信息界面


        // Several unrelated Game dialogs, with the 3V3 arena trio in the middle.
        UIManager.Register<DlgStrengthPoint>(UIStage.UIStageType.Game);             //体力不足界面
        UIManager.Register<DlgGameSetting>(UIStage.UIStageType.Game);               //游戏设置界面
        UIManager.Register<DlgMessageCenterList>(UIStage.UIStageType.Game);         //消息中心列表界面
        UIManager.Register<DlgInviteMessage>(UIStage.UIStageType.Game);
        // Three DlgArena3V3 types here. The help, ticket, award and result 3V3 dialogs are
        // registered in later blocks.
        UIManager.Register<DlgArena3V3>(UIStage.UIStageType.Game);                  //3V3竞技场界面
        UIManager.Register<DlgArena3V3Match>(UIStage.UIStageType.Game);             //匹配3V3竞技场
        UIManager.Register<DlgArena3V3Start>(UIStage.UIStageType.Game);             //3V3竞技场开场界面
        UIManager.Register<DlgServantHelp>(UIStage.UIStageType.Game);               //宠物帮助界面
        UIManager.Register<DlgEquipCompose>(UIStage.UIStageType.Game);              //装备合成
        UIManager.Register<DlgEquipDecompose>(UIStage.UIStageType.Game);            //装备分解
        UIManager.Register<DlgTipProp>(UIStage.UIStageType.Game);                   //提示属性
        UIManager.Register<DlgSwitchProf>(UIStage.UIStageType.Game);                //转职
        UIManager.Register<DlgBountyHelp>(UIStage.UIStageType.Game);                //悬赏帮助
        UIManager.Register<DlgArena3V3Help>(UIStage.UIStageType.Game);              //3V3帮助
        UIManager.Register<DlgTargetMain>(UIStage.UIStageType.Game);                //主目标
        // Six DlgAuction types registered in a row, ending with the auction main dialog. The home
        // auction dialogs further down are separate classes.
        UIManager.Register<DlgAuctionSellSetting>(UIStage.UIStageType.Game);        //上架设置
        UIManager.Register<DlgAuctionSell>(UIStage.UIStageType.Game);               //上架
        UIManager.Register<DlgAuctionFilter>(UIStage.UIStageType.Game);             //拍卖条件过滤界面
        UIManager.Register<DlgAuctionSortSetting>(UIStage.UIStageType.Game);        //拍卖物品排序界面
        UIManager.Register<DlgAuctionSearch>(UIStage.UIStageType.Game);             //拍卖物品搜索界面
        UIManager.Register<DlgAuctionMain>(UIStage.UIStageType.Game);               //拍卖行主界面
        // Mail edit belongs with the mail dialogs registered earlier but sits here. Position in
        // the list does not tie it to them.
        UIManager.Register<DlgMailEdit>(UIStage.UIStageType.Game);                  //邮件编辑
        UIManager.Register<DlgTaskMain>(UIStage.UIStageType.Game);                  //主任务界面
        UIManager.Register<DlgFeederTask>(UIStage.UIStageType.Game);                //资源兽任务界面

        //观察模式
        UIManager.Register<DlgObserve>(UIStage.UIStageType.Game);                   //观察
        // Observe mode uses three types: observe, observe main, and observe player prop.
        UIManager.Register<DlgObserveMain>(UIStage.UIStageType.Game);               //观察主界面
        UIManager.Register<DlgObservePlayerProp>(UIStage.UIStageType.Game);         //观察人物预览界面

        //经验处理环
        UIManager.Register<DlgExpProgress>(UIStage.UIStageType.Game);

        //选择个数
        UIManager.Register<DlgItemCountSet>(UIStage.UIStageType.Game);

        //福利
        UIManager.Register<DlgWelfare>(UIStage.UIStageType.Game);                   //福利界面

        // Exchange sits among the welfare entries. The random exchange and exchange main dialogs
        // are registered later as separate types.
        UIManager.Register<DlgExchange>(UIStage.UIStageType.Game);                  //兑换界面

        // Welfare dialogs are spread over many later lines. Each variant, including the notice and
        // preview dialogs, needs its own Register call.
        UIManager.Register<DlgWelfareSignIn>(UIStage.UIStageType.Game);             // 每日签到
        UIManager.Register<DlgWelfareMultiAward>(UIStage.UIStageType.Game);         // 多人有奖活动
        UIManager.Register<DlgWelfareMultiAwardCenter>(UIStage.UIStageType.Game);   // 多人有奖活动领取中心
        UIManager.Register<DlgWing>(UIStage.UIStageType.Game);                      // 翅膀
        UIManager.Register<DlgWelfareSingleAward>(UIStage.UIStageType.Game);        // 單人有獎全民登錄
        UIManager.Register<DlgWelfareCashBuy>(UIStage.UIStageType.Game);            // 充值界面

        UIManager.Register<DlgWelfareOpenSvrFundBuy>(UIStage.UIStageType.Game);     // 开服基金界面
        UIManager.Register<DlgWelfareContiLogin>(UIStage.UIStageType.Game);         //连续登陆界面
        UIManager.Register<DlgWelfareLevelGift>(UIStage.UIStageType.Game);          //等级礼包界面
        UIManager.Register<DlgWelfareSevenDays>(UIStage.UIStageType.Game);          //7日签到界面
        UIManager.Register<DlgWelfareSignInAccumulate>(UIStage.UIStageType.Game);   //累计签到界面
        UIManager.Register<DlgActivityTimeLimit>(UIStage.UIStageType.Game);         // 限时活动界面
        UIManager.Register<DlgWelfarePackage>(UIStage.UIStageType.Game);            //福利礼包详细属性界面
        UIManager.Register<DlgWelfarePackageActivity>(UIStage.UIStageType.Game);    //福利礼包详细属性界面

        UIManager.Register<DlgNewTaskNotify>(UIStage.UIStageType.Game);             //引导界面

        // Game setting main and detail dialogs. DlgGameSetting was registered earlier, and the
        // detail help dialog comes later.
        UIManager.Register<DlgGameSettingMain>(UIStage.UIStageType.Game);           //游戏设置主界面
        UIManager.Register<DlgGameSettingDetail>(UIStage.UIStageType.Game);         //游戏设置详细界面
        UIManager.Register<DlgLeagueWar>(UIStage.UIStageType.Game);                 //联盟战界面
        UIManager.Register<DlgLeagueWarResult>(UIStage.UIStageType.Game);           //联盟战结成绩界面
        UIManager.Register<DlgCommonSuccess>(UIStage.UIStageType.Game);             //通用成功界面
        UIManager.Register<DlgArena3V3Ticket>(UIStage.UIStageType.Game);            //3v3奖励界面
        UIManager.Register<DlgArena3V3Award>(UIStage.UIStageType.Game);             //3v3奖励提示界面

        // A mixed block of Game dialogs that runs into the help dialogs below.
        UIManager.Register<DlgFatigueClear>(UIStage.UIStageType.Game);              //疲劳度清除界面
        UIManager.Register<DlgLeagueDinner>(UIStage.UIStageType.Game);              //联盟宴会界面
        UIManager.Register<DlgGemInlay>(UIStage.UIStageType.Game);                  //宝石镶嵌界面
        UIManager.Register<DlgGemMain>(UIStage.UIStageType.Game);                   //宝石界面
        UIManager.Register<DlgGemCompose>(UIStage.UIStageType.Game);                //宝石合成界面
        UIManager.Register<DlgVoiceRecording>(UIStage.UIStageType.Game);            //录音界面
        // Eight help dialogs in a row, one per feature. More help dialogs appear further on, each
        // registered separately.
        UIManager.Register<DlgEquipHelp>(UIStage.UIStageType.Game);                 //装备帮助界面
        UIManager.Register<DlgSkinHelp>(UIStage.UIStageType.Game);                  //挂饰帮助界面
        UIManager.Register<DlgMountHelp>(UIStage.UIStageType.Game);                 //坐骑帮助界面
        UIManager.Register<DlgTaskHelp>(UIStage.UIStageType.Game);                  //主任务帮助界面
        UIManager.Register<DlgAdventureHelp>(UIStage.UIStageType.Game);             //原域帮助界面
        UIManager.Register<DlgDungeonHelp>(UIStage.UIStageType.Game);               //副本帮助界面
        UIManager.Register<DlgSkillHelp>(UIStage.UIStageType.Game);                  //技能帮助界面
        UIManager.Register<DlgLeagueActivityHelp>(UIStage.UIStageType.Game);        //联盟活动帮助界面
        UIManager.Register<DlgLeagueDonation>(UIStage.UIStageType.Game);            //联盟捐赠界面
        UIManager.Register<DlgChangeName>(UIStage.UIStageType.Game);                //玩家角色更名界面
        UIManager.Register<DlgWelfareCode>(UIStage.UIStageType.Game);               //兑换码
        UIManager.Register<DlgInventoryUnlock>(UIStage.UIStageType.Game);           // 背包解锁
        UIManager.Register<DlgLeaguePower>(UIStage.UIStageType.Game);               //联盟战力明细界面
        UIManager.Register<DlgWingHelp>(UIStage.UIStageType.Game);                  //翅膀帮助
        UIManager.Register<DlgLeagueHelp>(UIStage.UIStageType.Game);                // 帮会修炼帮助界面
        UIManager.Register<DlgLeagueChangeName>(UIStage.UIStageType.Game);          //联盟改名
        UIManager.Register<DlgFightPointTip>(UIStage.UIStageType.Game);             //战力变动提示
        UIManager.Register<DlgFightPointNotice>(UIStage.UIStageType.Game);          //战力变动提示界面
        UIManager.Register<DlgWelfareFirstCharge>(UIStage.UIStageType.Game);
        UIManager.Register<DlgWelfareCashReclaim>(UIStage.UIStageType.Game);

        // The three charge dialogs follow the gem slot entry. The charge help dialog is registered
        // a little further down.
        UIManager.Register<DlgGemSlotRefine>(UIStage.UIStageType.Game);             // 宝石孔洗练等界面
        UIManager.Register<DlgChargeVIP>(UIStage.UIStageType.Game);                 //VIP充值界面
        UIManager.Register<DlgChargeMain>(UIStage.UIStageType.Game);                //充值主界面
        UIManager.Register<DlgCharge>(UIStage.UIStageType.Game);                    //充值界面
        UIManager.Register<DlgLeagueRecord>(UIStage.UIStageType.Game);
        // Push dialogs are separate types from the dialogs they relate to and need their own
        // calls.
        UIManager.Register<DlgLeagueDinnerPush>(UIStage.UIStageType.Game);          //联盟晚宴推送
        UIManager.Register<DlgLeagueWarPush>(UIStage.UIStageType.Game);             //联盟战推送
        UIManager.Register<DlgArena3V3Result>(UIStage.UIStageType.Game);            //3v3结算
        UIManager.Register<DlgFlowerGive>(UIStage.UIStageType.Game);                //送花界面
        UIManager.Register<DlgFlowerReceive>(UIStage.UIStageType.Game);             //被送花界面

        UIManager.Register<DlgVIPGift>(UIStage.UIStageType.Game);                   //VIP礼包购买界面

        UIManager.Register<DlgRankFlower>(UIStage.UIStageType.Game);
        UIManager.Register<DlgCashHelp>(UIStage.UIStageType.Game);                  // 兑换券帮助界面
        UIManager.Register<DlgChargeHelp>(UIStage.UIStageType.Game);                //充值帮助界面
        // Five numbered notice dialogs, DlgWelfareNotice1 through DlgWelfareNotice5, each
        // registered by its own call. A sixth would need another line.
        UIManager.Register<DlgWelfareNotice1>(UIStage.UIStageType.Game);            //每日签到说明界面
        UIManager.Register<DlgWelfareNotice2>(UIStage.UIStageType.Game);            //开服基金说明界面
        UIManager.Register<DlgWelfareNotice3>(UIStage.UIStageType.Game);            //连续登陆说明界面
        UIManager.Register<DlgWelfareNotice4>(UIStage.UIStageType.Game);            //等级礼包说明界面
        UIManager.Register<DlgWelfareNotice5>(UIStage.UIStageType.Game);            //累计签到说明界面

        UIManager.Register<DlgChatFoe>(UIStage.UIStageType.Game);                   //仇人界面
        UIManager.Register<DlgChatTip>(UIStage.UIStageType.Game);                   //聊天系统提示界面

        // Battle, battle result and battle start dialogs. Battle rank, award, info and mode select
        // dialogs follow in later blocks.
        UIManager.Register<DlgBattle>(UIStage.UIStageType.Game);                    //匹配对战界面
        UIManager.Register<DlgBattleResult>(UIStage.UIStageType.Game);              //匹配对战评分界面
        UIManager.Register<DlgBattleStart>(UIStage.UIStageType.Game);               //匹配对战开始界面
        UIManager.Register<DlgExpCompensation>(UIStage.UIStageType.Game);           //经验补偿界面

        UIManager.Register<DlgLeagueWarInfo>(UIStage.UIStageType.Game);             //联盟战信息界面

        UIManager.Register<DlgBattleRank>(UIStage.UIStageType.Game);                //匹配对战个人排行榜界面
        UIManager.Register<DlgLeagueRank>(UIStage.UIStageType.Game);                //匹配对战联盟排行榜界面

        UIManager.Register<DlgBattleAward>(UIStage.UIStageType.Game);               //匹配对战奖励界面
        UIManager.Register<DlgRankAchievement>(UIStage.UIStageType.Game);           //匹配对战排行界面
        UIManager.Register<DlgBattleInfo>(UIStage.UIStageType.Game);
        // Two memory dialogs registered under Game like every entry from the console onward.
        UIManager.Register<DlgMemoryDeficiency>(UIStage.UIStageType.Game);          //内存严重不足提示界面
        UIManager.Register<DlgMemoryWarning>(UIStage.UIStageType.Game);             //内存不足提示界面
        UIManager.Register<DlgGeneralize>(UIStage.UIStageType.Game);                //推广界面
        UIManager.Register<DlgGeneralizeBind>(UIStage.UIStageType.Game);            //推广绑定界面
        UIManager.Register<DlgGeneralizeMain>(UIStage.UIStageType.Game);            //推广主界面
        UIManager.Register<DlgRankPretige>(UIStage.UIStageType.Game);               //声望排行界面
        UIManager.Register<DlgLeagueBoss>(UIStage.UIStageType.Game);                 //联盟BOSS
        UIManager.Register<DlgArenaChoice>(UIStage.UIStageType.Game);               //个人3V3选择界面
        // Four DlgChaosBattle types: the battlefield, award, result and kill dialogs.
        UIManager.Register<DlgChaosBattle>(UIStage.UIStageType.Game);               //蛮荒战场界面
        UIManager.Register<DlgChaosBattleAward>(UIStage.UIStageType.Game);          //蛮荒战场奖励
        UIManager.Register<DlgChaosBattleResult>(UIStage.UIStageType.Game);         //蛮荒战场结果
        UIManager.Register<DlgChaosBattleKill>(UIStage.UIStageType.Game);           //蛮荒战场击杀
        UIManager.Register<DlgGeneralizeHelp>(UIStage.UIStageType.Game);            //推广帮助界面
        UIManager.Register<DlgLeagueKPHelp>(UIStage.UIStageType.Game);              //联盟战KP帮助界面
        UIManager.Register<DlgLeagueBossPush>(UIStage.UIStageType.Game);            //联盟BOSS推送界面
        UIManager.Register<DlgLeagueBossActivity>(UIStage.UIStageType.Game);        //联盟BOSS活动界面

        UIManager.Register<DlgSkillBlood>(UIStage.UIStageType.Game);                //血条技能界面
        UIManager.Register<DlgLeagueSacrifice>(UIStage.UIStageType.Game);           //联盟点将界面
        UIManager.Register<DlgLeagueSacrificeAssist>(UIStage.UIStageType.Game);     //联盟点将助阵界面
        UIManager.Register<DlgSharePictures>(UIStage.UIStageType.Game);               //分享图片界面

        // Dungeon random, two friend-list chat variants and push setting, all tagged Game.
        UIManager.Register<DlgDungeonRandom>(UIStage.UIStageType.Game);             //副本随机礼物界面
        UIManager.Register<DlgChatOfflineFriend>(UIStage.UIStageType.Game);         //CDlgChatOfflineFriend
        UIManager.Register<DlgChatKakaoFriend>(UIStage.UIStageType.Game);           //DlgChatKakaoFriend
        UIManager.Register<DlgPushSetting>(UIStage.UIStageType.Game);               //推送界面

        UIManager.Register<DlgEquipHoverPropPreview>(UIStage.UIStageType.Game);     //装备Hover属性预览界面
        // A main dialog plus four numbered pages, DlgWhatsNew1 to DlgWhatsNew4, each registered
        // separately.
        UIManager.Register<DlgWhatsNewMain>(UIStage.UIStageType.Game);              //新服界面主界面
        UIManager.Register<DlgWhatsNew1>(UIStage.UIStageType.Game);                 //新服界面1
        UIManager.Register<DlgWhatsNew2>(UIStage.UIStageType.Game);                 //新服界面2
        UIManager.Register<DlgWhatsNew3>(UIStage.UIStageType.Game);                 //新服界面3
        UIManager.Register<DlgWhatsNew4>(UIStage.UIStageType.Game);                 //新服界面4
        // The engaged dialog comes first, then eight DlgMarriage types. The wedding push and
        // marriage help dialogs are registered a few lines later.
        UIManager.Register<DlgMarryEngaged>(UIStage.UIStageType.Game);              //婚恋私聊界面
        UIManager.Register<DlgMarriageInfoEngagedMain>(UIStage.UIStageType.Game);   //婚恋信息界面，已订婚主界面
        UIManager.Register<DlgMarriageInfoEngagedWedding>(UIStage.UIStageType.Game);    //婚恋信息界面，已选择婚礼时间界面
        UIManager.Register<DlgMarriageInfoEngagedDress>(UIStage.UIStageType.Game);     //婚恋信息界面，已选择礼服界面
        UIManager.Register<DlgMarriageInfoEngagedWeddingOpen>(UIStage.UIStageType.Game);      //婚恋信息界面，开放婚礼界面
        UIManager.Register<DlgMarriageInfoEngagedSendInvite>(UIStage.UIStageType.Game);      //婚恋信息界面，已发送请柬界面
        UIManager.Register<DlgMarriageInfoSingle>(UIStage.UIStageType.Game);        //婚恋信息界面，未订婚
        UIManager.Register<DlgMarriageInfo>(UIStage.UIStageType.Game);              //婚恋信息界面，私聊界面跳转婚恋信息
        UIManager.Register<DlgMarriageOpenReady>(UIStage.UIStageType.Game);              //婚恋信息界面，私聊界面婚礼准备界面

        // Weekly task and the two exchange dialogs, followed by several unrelated Game entries.
        UIManager.Register<DlgWeeklyTask>(UIStage.UIStageType.Game);                 //周常任务
        UIManager.Register<DlgExchangeRandom>(UIStage.UIStageType.Game);            //随机兑换
        UIManager.Register<DlgExchangeMain>(UIStage.UIStageType.Game);              //兑换界面
        UIManager.Register<DlgActivityFestaval>(UIStage.UIStageType.Game);          //新活动界面
        UIManager.Register<DlgMarriageWeddingPush>(UIStage.UIStageType.Game);       //婚礼推送界面
        UIManager.Register<DlgMarriageInfoHelp>(UIStage.UIStageType.Game);          //婚恋帮助界面
        UIManager.Register<DlgEquipPolish>(UIStage.UIStageType.Game);               //装备注灵界面
        UIManager.Register<DlgLeagueSkill>(UIStage.UIStageType.Game);               //帮会技能界面
        UIManager.Register<DlgLeagueInfoMain>(UIStage.UIStageType.Game);            //帮会信息主界面
        UIManager.Register<DlgMountSecondPage>(UIStage.UIStageType.Game);           //坐骑炼丹界面

        UIManager.Register<DlgOneKeyAutoMatch>(UIStage.UIStageType.Game);           //一键自动匹配界面
        UIManager.Register<DlgLeagueWelfare>(UIStage.UIStageType.Game);             //帮会福利界面

        UIManager.Register<DlgRanksList>(UIStage.UIStageType.Game);                //排行榜

        UIManager.Register<DlgServerLevel>(UIStage.UIStageType.Game);                 //服务器赛季阶段

        UIManager.Register<DlgMountSeal>(UIStage.UIStageType.Game);                   //坐骑融合界面
        UIManager.Register<DlgMountSealCompose>(UIStage.UIStageType.Game);                   //坐骑融合界面

        // Two duel dialogs, for prepare and result.
        UIManager.Register<DlgDuelPrepare>(UIStage.UIStageType.Game);                 //公会竞赛准备界面
        UIManager.Register<DlgDuelResult>(UIStage.UIStageType.Game);                 //公会竞赛结果界面

        // Seven camp-related dialogs, ending with the camp league rank dialog. The camp award and
        // camp battle dialogs come in a later block.
        UIManager.Register<DlgJoinTheCamp>(UIStage.UIStageType.Game);                //阵营消息界面
        UIManager.Register<DlgTheCamp>(UIStage.UIStageType.Game);                //阵营主界面
        UIManager.Register<DlgCampInfo>(UIStage.UIStageType.Game);                //阵营强化战报界面
        UIManager.Register<DlgCampReveal>(UIStage.UIStageType.Game);                //阵营探查界面
        UIManager.Register<DlgCampSituation>(UIStage.UIStageType.Game);                //阵营情报界面
        UIManager.Register<DlgCampResult>(UIStage.UIStageType.Game);                //阵营结果界面
        UIManager.Register<DlgRankCampLeague>(UIStage.UIStageType.Game);                 //阵营联盟排行榜界面

        // The preview type is registered before the dialog it previews. The two eraser welfare
        // dialogs below follow the opposite order.
        UIManager.Register<DlgWelfareVipLimitPreview>(UIStage.UIStageType.Game);      //VIP免费体验卡预览界面
        UIManager.Register<DlgWelfareVipLimit>(UIStage.UIStageType.Game);             //VIP免费体验卡领取界面

        UIManager.Register<DlgActivityPeriodic>(UIStage.UIStageType.Game);           //周期活动界面

        UIManager.Register<DlgWelfareEraser>(UIStage.UIStageType.Game);               //强化保护符界面
        UIManager.Register<DlgWelfareEraserPreview>(UIStage.UIStageType.Game);        //强化保护符预览界面

        // Three DlgActivityFestivalBattle types, for the base dialog, its help and its award.
        UIManager.Register<DlgActivityFestivalBattle>(UIStage.UIStageType.Game);                   //节日战活动界面
        UIManager.Register<DlgActivityFestivalBattleHelp>(UIStage.UIStageType.Game);               //节日对战界面
        UIManager.Register<DlgActivityFestivalBattleAward>(UIStage.UIStageType.Game);               //节日战奖励界面


        // Four camp award and battle info dialogs, separated from the earlier camp block by other
        // entries.
        UIManager.Register<DlgCampAwardExpain>(UIStage.UIStageType.Game);                 //阵营奖励说明
        UIManager.Register<DlgCampAwardInfo>(UIStage.UIStageType.Game);                 //阵营奖励信息
        UIManager.Register<DlgCampAwardDesc>(UIStage.UIStageType.Game);                 //阵营奖励详情
        UIManager.Register<DlgCampBattleInfo>(UIStage.UIStageType.Game);                //阵营战信息

        UIManager.Register<DlgGameSettingDetailHelp>(UIStage.UIStageType.Game);     //游戏设置帮助界面

        // The home dialogs start here and continue, mixed with other entries, almost to the end of
        // the list.
        UIManager.Register<DlgHomeObjectMsg>(UIStage.UIStageType.Game);               //家园人或物品信息界面

        UIManager.Register<DlgHomeDecoration>(UIStage.UIStageType.Game);             //家园装饰界面
        UIManager.Register<DlgHomeDecorationPush>(UIStage.UIStageType.Game);         //家园装饰推送界面
        UIManager.Register<DlgHomeFurnitureStore>(UIStage.UIStageType.Game);         //豪宅库存
        UIManager.Register<DlgHomeFurnitureShop>(UIStage.UIStageType.Game);          //家园摆放界面

        // Seven DlgVision3V3 types. A further Vision3V3 win dialog is registered near the end.
        UIManager.Register<DlgVision3V3>(UIStage.UIStageType.Game);                       //视野争霸战界面
        UIManager.Register<DlgVision3V3Buff>(UIStage.UIStageType.Game);                       //视野争霸战Buff界面
        UIManager.Register<DlgVision3V3Death>(UIStage.UIStageType.Game);                      //视野争霸战死亡界面
        UIManager.Register<DlgVision3V3Explain>(UIStage.UIStageType.Game);                    //视野争霸战说明界面
        UIManager.Register<DlgVision3V3Result>(UIStage.UIStageType.Game);                     //视野争霸战结果界面
        UIManager.Register<DlgVision3V3Match>(UIStage.UIStageType.Game);                      //匹配视野争霸战界面
        UIManager.Register<DlgVision3V3Start>(UIStage.UIStageType.Game);                      //开始视野争霸战界面

        // Equip upgrade, strengthen, recast, recast confirm and inherit are registered here. A
        // welfare buy-back dialog and a battle mode select dialog sit between them.
        UIManager.Register<DlgEquipUpgrade>(UIStage.UIStageType.Game);//装备界面优化-升级界面
        UIManager.Register<DlgEquipStrengthen>(UIStage.UIStageType.Game);//装备界面优化-强化界面
        UIManager.Register<DlgWelfareBuyBack>(UIStage.UIStageType.Game);//免费 召回
        UIManager.Register<DlgEquipRecast>(UIStage.UIStageType.Game);//装备界面优化-洗练界面
        UIManager.Register<DlgBattleModeSelect>(UIStage.UIStageType.Game);//匹配对战模式选择界
        UIManager.Register<DlgEquipRecastConfirm>(UIStage.UIStageType.Game);//装备界面优化-洗练界面
        UIManager.Register<DlgEquipInherit>(UIStage.UIStageType.Game);//装备界面优化-传承界面

        UIManager.Register<DlgWelfareOpenServer>(UIStage.UIStageType.Game);  //开服活动界面

        UIManager.Register<DlgChatKakaoFriendInvite>(UIStage.UIStageType.Game);  //添加Kakao好友界面

        // Home auction main, filter and buy dialogs. The filter-buy and the two filter help
        // dialogs appear later as separate types.
        UIManager.Register<DlgHomeAuctionMain>(UIStage.UIStageType.Game);      //拍卖界面

        UIManager.Register<DlgHomeAuctionFilter>(UIStage.UIStageType.Game);    //拍卖界面过滤界面
        UIManager.Register<DlgHomeAuctionBuy>(UIStage.UIStageType.Game);
        UIManager.Register<DlgHomeInfo>(UIStage.UIStageType.Game);      //家园菜单


        // Furniture and maid explanation dialogs, then the maid main and maid dialogs.
        UIManager.Register<DlgFurnitureExplain>(UIStage.UIStageType.Game);    //家具印章品级说明界面
        UIManager.Register<DlgMaidExplain>(UIStage.UIStageType.Game);         //女仆评价说明界面
        UIManager.Register<DlgMaidMain>(UIStage.UIStageType.Game);       //女仆主界面

        UIManager.Register<DlgMaid>(UIStage.UIStageType.Game);       //日常清洁女仆化界面


        UIManager.Register<DlgHomeAuctionFilterBuy>(UIStage.UIStageType.Game);      //搜索花园

        UIManager.Register<DlgHomeObjectMsgShare>(UIStage.UIStageType.Game);

        UIManager.Register<DlgWebViewTest>(UIStage.UIStageType.Game);

        UIManager.Register<DlgMapHomePosition>(UIStage.UIStageType.Game);       //家园地图

        UIManager.Register<DlgRankHomePoint>(UIStage.UIStageType.Game);

        UIManager.Register<DlgHomeVisitmain>(UIStage.UIStageType.Game);

        UIManager.Register<DlgHomeVisit>(UIStage.UIStageType.Game);


        // The space before the type argument list is legal C# and does not change the call.
        UIManager.Register<DlgHomeNew> (UIStage.UIStageType.Game);      //家园入口界面
        UIManager.Register<DlgFurnitureMsg>(UIStage.UIStageType.Game);

        UIManager.Register<DlgFurnitureExit>(UIStage.UIStageType.Game);


        UIManager.Register<DlgHomeMainTenanceHelp>(UIStage.UIStageType.Game);      //家园维护中心帮助

        // Shopping cart main and home shopping cart are two distinct types.
        UIManager.Register<DlgShoppingCartMain>(UIStage.UIStageType.Game);      //购物车主界面
        UIManager.Register<DlgHomeShoppingCart>(UIStage.UIStageType.Game);      //购物车

        UIManager.Register<DlgLineNoticePage>(UIStage.UIStageType.Game);      //网页公告

        UIManager.Register<DlgLineNoticeBoard>(UIStage.UIStageType.Game);      //公告公示栏
        UIManager.Register<DlgLineNoticeBoardMain>(UIStage.UIStageType.Game);      //公告公示栏

        // The board entries below use three types: base, push and reward.
        UIManager.Register<DlgHorcrux>(UIStage.UIStageType.Game);
        UIManager.Register<DlgHomePoint>(UIStage.UIStageType.Game);
        UIManager.Register<DlgHorcruxHelp>(UIStage.UIStageType.Game);//家园魂器帮助
        UIManager.Register<DlgHomeMainTenanceDeposit>(UIStage.UIStageType.Game);//家园维护费存款界面

        // The last block. It mixes home, mount, wing, skill and help dialogs, all with the Game
        // stage.
        UIManager.Register<DlgVision3V3Win>(UIStage.UIStageType.Game);//视野3v3多波获胜界面
        UIManager.Register<DlgHomeAuctionFilterhelp>(UIStage.UIStageType.Game);//家园->搜索花园
        UIManager.Register<DlgHomeAuctionFilterBuyhelp>(UIStage.UIStageType.Game);//家园->搜索购物界面->搜索花园
        UIManager.Register<DlgHomeBoard>(UIStage.UIStageType.Game);
        UIManager.Register<DlgHomeBoardPush>(UIStage.UIStageType.Game);
        UIManager.Register<DlgHomeBoardReward>(UIStage.UIStageType.Game);
        UIManager.Register<DlgMountSealUpgrade>(UIStage.UIStageType.Game);//坐骑融合界面
        UIManager.Register<DlgExpHelp>(UIStage.UIStageType.Game);//经验帮助界面
        UIManager.Register<DlgWingRefinement>(UIStage.UIStageType.Game);//翅膀炼化界面
        UIManager.Register<DlgWingMain>(UIStage.UIStageType.Game);//翅膀主界面
        UIManager.Register<DlgSkillPerfusion>(UIStage.UIStageType.Game);//技能灌注界面
        UIManager.Register<DlgSkillPerfusionTab>(UIStage.UIStageType.Game);//技能灌注界面
        UIManager.Register<DlgSkillPerfusionHelp>(UIStage.UIStageType.Game);//技能灌注界面
        UIManager.Register<DlgRankCampPersonal>(UIStage.UIStageType.Game);
        UIManager.Register<DlgBuyBackHelp>(UIStage.UIStageType.Game);//召回帮助界面
        // The final registration. Nothing runs after it, so the method returns once every call
        // above has been made.
        UIManager.Register<DlgPVPNumHelp>(UIStage.UIStageType.Game);//战力来源帮助界面
    }
}
