// Namespaces that client files import but take nothing from; declared so that the imports resolve.
namespace UEngine.Data
{
}

namespace UEngine.Entity.Enums
{
}

namespace UEngine.Entity.Protocol.C2SCmd
{
}

namespace UEngine.Entity.Protocol.Data
{
}

namespace UEngine.Entity.Protocol.S2CCmd
{
}

namespace UEngine.Entity.Skill
{
}

namespace UEngine.Graph
{
}

namespace UEngine.Map
{
}

namespace UEngine.Protocol
{
}

namespace UEngine.Scene
{
}

namespace UEngine.Win.UI
{
}

namespace UEditSpace
{
}

namespace UEDef
{
}

// Other namespaces that client files import and take nothing from
namespace A3D { }
namespace ASGame { }
namespace Config { }
namespace Confuse { }
namespace DashFire { }
namespace DataPool { }
namespace DlgMgr { }
namespace GCGame.Network { }
namespace GCGame.Table { }
namespace GCGame.UI { }
namespace GameClient { }
namespace GameFramework { }
namespace GamePlay { }
namespace Games.GlobeDefine { }
namespace Games.LogicObj { }
namespace IMS.Lua { }
namespace MilkNet { }
namespace NetEngine { }
namespace Network.Packet.ClientPacket { }
namespace Network.Packet.ServerPacket { }
namespace NrpgUIEngine { }
namespace PrilaLorGame.Data.DynamicInstanceConfig { }
namespace ProtoTable { }
namespace Regulus.Utility { }
namespace S2C { }
namespace SLG.UIElement { }
namespace SvrSS2C { }
namespace TianqiLib { }
namespace UEActivityProto { }
namespace UEBossChallenge { }
namespace UEGS { }
namespace UEHomeLandDef { }
namespace UEStock { }
namespace UEUI { }
namespace UEUserWelfareMan { }
namespace UEWelfareDef { }
namespace UEngineUI { }
namespace USpeedUI.UWidgets.Tween { }
namespace UTY { }
namespace Ultra { }
namespace Utility { }
namespace com.calsania.csprotobuf { }
namespace com.u3d.bases.debug { }
namespace com.u3d.bases.display { }
namespace com.u3d.bases.item { }
namespace com.u3d.bases.localization { }
namespace pbchat { }
