/*
 * Shared integer codes: the EVENT_ values are the evt argument passed to IOCallback handlers,
 * beside handle bounds and a session id of zero meaning invalid.
 */
namespace GNET {
    public class GNetDef {
        public const int EVENT_ADDSESSION = 1;         // 会话已经添加
        public const int EVENT_DELSESSION = 2;         // 会话已删除
        public const int EVENT_ABORTSESSION = 3;       // 会话已中止
        public const int EVENT_PINGRETURN = 4;         // PING返回
        public const int EVENT_DISCONNECT = 5;         // 断线回调
        public const int EVENT_KILLSESSION = 6;        // 会话被服务器关闭
        public const int EVENT_KICK_OUT = 7;           // 被踢下线
        public const int HANDLE_BEGIN = -1;
        public const int HANDLE_END = -1;
        public const int SID_INVALID = 0;
    }
}
