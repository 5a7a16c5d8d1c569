using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using GNET;
using GNET.Common;
using GNET.Common.Security;
using GNET.IO;
using Xunit;

// The game server stand-in, in-process on a free port, driven through the client's own GNET Manager,
// Session and securities the way GLinkClient drives them.
public class GameServerTests : IDisposable
{
    // the client's side of one link: what GLinkClient and the login handler do, minus the game
    internal class TestLink : Manager
    {
        Session mSession;
        BlockingCollection<Protocol> mReceived = new BlockingCollection<Protocol>();

        protected override void OnAddSession(Session session)
        {
            mSession = session;
        }

        public override void OnRecvProtocol(Session session, Protocol protocol)
        {
            mReceived.Add(protocol);
        }

        public void Send(Protocol protocol)
        {
            Assert.True(Send(mSession, protocol));
        }

        public T Receive<T>() where T : Protocol
        {
            Protocol p;
            Assert.True(mReceived.TryTake(out p, 5000), "no " + typeof(T).Name + " from the server");
            return Assert.IsType<T>(p);
        }

        public void Close()
        {
            CloseSession(mSession);
        }

        static Octets Hmac(Octets key, Octets data)
        {
            HMAC_MD5Hash hash = new HMAC_MD5Hash();
            hash.SetParameter(key);
            hash.Update(data);
            return hash.Final(new Octets());
        }

        public void SignIn(GameServer server, string account, string password)
        {
            HostName = server.Settings.Address;
            Port = server.Port;
            Assert.True(Protocol.Client(this).IsNetSessionValid());
            PollIO.Init();

            Challenge challenge = Receive<Challenge>();
            MD5Hash md5 = new MD5Hash();
            md5.Update(new Octets(account));
            md5.Update(new Octets(password));
            Response response = new Response();
            response.accountname = new Octets(account);
            response.response = Hmac(md5.Final(new Octets()), challenge.nonce);
            Send(response);

            KeyExchange exchange = Receive<KeyExchange>();
            SetOSecurity(mSession, Security.ARCFOURSECURITY, Hmac(response.response, exchange.nonce));
            KeyExchange mine = new KeyExchange();
            mine.nonce = new GNET.Common.Security.Random().Update(new Octets().resize(16));
            SetISecurity(mSession, Security.DECOMPRESSARCFOURSECURITY, Hmac(response.response, mine.nonce));
            Send(mine);
        }

        public List<GNET.Rpcdata.NetRoleInfo> RoleList()
        {
            Send(new RoleList());
            RoleList_Re re = Receive<RoleList_Re>();
            List<GNET.Rpcdata.NetRoleInfo> roles = new List<GNET.Rpcdata.NetRoleInfo>();
            for (int i = 0; i < re.roles.Count; i++)
                roles.Add(re.roles[i]);
            return roles;
        }

        public CreateRole_Re CreateRole(string name, byte gender, byte prof)
        {
            CreateRole create = new CreateRole();
            create.name = Octets.wrap(name, "UNICODE");
            create.roleinfo.gender = gender;
            create.roleinfo.prof = prof;
            Send(create);
            return Receive<CreateRole_Re>();
        }
    }

    GameServer mServer;
    List<TestLink> mLinks = new List<TestLink>();

    public GameServerTests()
    {
        GameServerSettings settings = GameServerSettings.Load(GameServerSettings.DefaultPath());
        settings.Port = 0;
        mServer = new GameServer(settings);
        mServer.Start();
    }

    public void Dispose()
    {
        for (int i = 0; i < mLinks.Count; i++)
            mLinks[i].Close();
        mServer.Stop();
    }

    TestLink SignIn(string account)
    {
        TestLink link = new TestLink();
        mLinks.Add(link);
        link.SignIn(mServer, account, "any password");
        return link;
    }

    [Fact]
    public void HandshakeThenRoleListAndCreateRole()
    {
        TestLink link = SignIn("alice");
        Assert.Empty(link.RoleList());

        CreateRole_Re created = link.CreateRole("Alice", 1, 2);
        Assert.Equal(0, created.retcode);
        Assert.Equal("Alice", created.roleinfo.name.getString("UNICODE"));
        Assert.Equal(mServer.Settings.Cluster, (int)(created.roleinfo.id & 0xFFFF));

        List<GNET.Rpcdata.NetRoleInfo> roles = link.RoleList();
        Assert.Single(roles);
        Assert.Equal(created.roleinfo.id, roles[0].id);
        Assert.Equal("Alice", roles[0].name.getString("UNICODE"));
        Assert.Equal(1, roles[0].gender);
        Assert.Equal(2, roles[0].prof);
        Assert.Equal(mServer.Settings.Level, roles[0].level);
        Assert.Equal(0, roles[0].status);
    }

    [Fact]
    public void CreateRoleRefusesTakenOrEmptyName()
    {
        Assert.Equal(0, SignIn("bob").CreateRole("Hero", 0, 1).retcode);

        TestLink other = SignIn("carol");
        Assert.Equal((int)NET_ERROR.ERR_ROLE_NAME_USED, other.CreateRole("hero", 1, 1).retcode);
        Assert.Equal((int)NET_ERROR.ERR_ROLE_NAME_INVALID, other.CreateRole("  ", 1, 1).retcode);
        Assert.Empty(other.RoleList());
    }
}
