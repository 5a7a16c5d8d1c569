using System;
using GNET;
using GNET.Common;
using Xunit;

// The social part: each job reached from DlgMain as a person reaches it, with a second role on
// another account (a test link) beside the Player's host, against the game server stand-in.
public class SocialTests : ClientTest
{
    GameServerTests.TestLink mOther = new GameServerTests.TestLink();

    // the second role enters the world; its id
    long OtherEnters(string name)
    {
        mOther.SignIn(mServer, "other", "pw");
        long id = mOther.CreateRole(name, 1, 2).roleinfo.id;
        SelectRole select = new SelectRole();
        select.roleid = id;
        mOther.Send(select);
        Assert.Equal(0, mOther.Receive<SelectRole_Re>().retcode);
        RunUntil(delegate { return UEGlobal.GetElsePlayer(id) != null; });
        return id;
    }

    // the next protocol of that type the second role gets, past the others
    T OtherReceives<T>() where T : Protocol
    {
        for (int i = 0; i < 100; i++)
        {
            T p = mOther.ReceiveAny() as T;
            if (p != null)
            {
                return p;
            }
        }
        throw new Exception("no " + typeof(T).Name);
    }

    [Fact]
    public void WorldChatCostsMoneyAndReachesTheOtherRoleAndAPrivateLineComesBack()
    {
        EnterWorld("tester", "Hero");
        long other = OtherEnters("Other");
        long money = ServerRole("tester").Money;

        Do("click DlgMain/FriendBtn");
        Do("click DlgChatMain/ChannelTab/_uiGridBase/1");
        Do("type DlgChatMain/Input hello all");
        Do("click DlgChatMain/SendBtn");
        WaitFor("[World][-]Me:hello all");
        SPECIAL_ID_CONFIG config = ServerItem.Record(ServerItem.SPECIAL_ID_CONFIG_ID, ID_SPACE.ID_SPACE_CONFIG) as SPECIAL_ID_CONFIG;
        Assert.Equal(money - config.world_chat_cost_money, ServerRole("tester").Money);
        WorldChat heard = OtherReceives<WorldChat>();
        Assert.Equal("Hero", heard.name.getString("UNICODE"));

        // the other role speaks on the world channel and privately
        PublicChat chat = new PublicChat();
        chat.channel = (byte)UENetDef.ChatChannel.WORLD;
        chat.msg = Octets.wrap("hi Hero", "UNICODE");
        mOther.Send(chat);
        WaitFor("Other:hi Hero");
        PrivateChat line = new PrivateChat();
        line.dst_roleid = UEGlobal.GetHostPlayerID();
        line.msg = Octets.wrap("just you", "UNICODE");
        mOther.Send(line);
        RunUntil(delegate { return UEGlobal.GetChatMan().GetFriendMsgs(other) != null && UEGlobal.GetChatMan().GetFriendMsgs(other).Count == 1; });

        // too little money: the server refuses and takes nothing
        ServerRole("tester").Money = config.world_chat_cost_money - 1;
        RunFrames(70);
        Do("type DlgChatMain/Input again");
        Do("click DlgChatMain/SendBtn");
        WaitFor("Not enough money to speak on the world channel");
        Assert.Equal(config.world_chat_cost_money - 1, ServerRole("tester").Money);
    }
}
