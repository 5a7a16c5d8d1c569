using UnityEngine;
using UEBossChallenge;
using BelraVex;
using GNET.Common;
using GNET.Rpcdata;
using GNET.GameLeagueCS2;

// 联盟boss界面
public class DlgLeagueBossActivity : DlgLeagueActivityBase
{

}
