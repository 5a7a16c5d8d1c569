/*
 * Keeps the one client link to the server through a singleton. Connect sets CONNECTING and opens
 * the link. The Manager session hooks store or clear the session and report GNetDef EVENT_ codes
 * to the attached callback. ChangeState moves CONNECTING to KEEPING once the session reaches role
 * selection or data exchange. After SetupResponse stores the login response in _nonce,
 * SetupKeyExchange or SetOutKeyExchange installs stream security and sets OutKeyUpdated, which
 * lets Update start sending PingCounter and KeepAlive. Incoming protocols either update ping
 * timing or go to the game session, held in a list until one exists; session hooks, Update and
 * Connect share _locker.
 */
using System;
using System.Collections.Generic;
using GNET.Common;
using GNET.Common.Security;
using GNET.IO;
using BelraVex;

namespace GNET {
  public class GLinkClient : Manager {
        private const long DISCONNECT_TIMEOUT_MS = 30000L;
        public enum LinkState {
          CLOSED = 0,		// 连接关闭
          CONNECTING = 1,	// 连接中
          KEEPING = 2,	// 连接维持
        };

        /// <summary>
        /// Handlers receive the session and one of the GNetDef EVENT_ codes; this class ignores the
        /// returned int.
        /// </summary>
        public delegate int  IOCallback(Session session, int evt);          // 连接事件回调
        private IOCallback _callback;           // 回调函数
        /// <summary>
        /// _ping holds 100 until the first KeepAlive reply measures a real round trip, and
        /// WatchDog.Attach registers the instance as it is built.
        /// </summary>
        public GLinkClient() {
            _ping = 100;
            _callback = null;
            linkState = LinkState.CLOSED;
            OutKeyUpdated = false;
            GNET.Common.WatchDog.Attach(this);
        }
        /// <summary>
        /// Built eagerly at type initialization, so the constructor and its WatchDog registration
        /// run once, before the first GetInstance returns.
        /// </summary>
        private static readonly GLinkClient instance = new GLinkClient();
        private UEGame mGame;

        public LinkState linkState { get; set; }
        public bool OutKeyUpdated { get; set; }

        public static GLinkClient GetInstance() {
            return instance;
        }

        public int idZone { get; set; }
        public Session session { get; private set; }

        private uint _ping;
        /// <summary>
        /// _lastSend is stamped only when a KeepAlive goes out, and _lastRecv when a KeepAlive or
        /// PingCounter arrives; both are millisecond readings from UETimeUtil.
        /// </summary>
        private uint _lastSend;
        private uint _lastRecv;
        /// <summary>
        /// Counts every Update call, whether or not anything was sent; a KeepAlive goes out when
        /// the count is a multiple of 15.
        /// </summary>
        private long _aliveCnt;
        private object _locker = new object();
        /// <summary>
        /// Set by SetupResponse to the computed response and later used as the HMAC key in
        /// SetupKeyExchange, so the response step must come first.
        /// </summary>
        private Octets _nonce = new Octets();
        /// <summary>
        /// Drained in arrival order ahead of the next non-ping protocol once a game session exists;
        /// nothing drains it until another such protocol arrives.
        /// </summary>
        private List<Protocol> _delayedProtocolList = new List<Protocol>(); // 因为是异步通讯,所以如果接收到协议的时候，处理协议的game还没有启动，那么先把接收到的协议放到一个列表里面，等待game启动之后，再给game处理。

        public void Attach(IOCallback callback) {
            _callback = callback;
        }
        public void Detach() {
            _callback = null;
        }

        /// <summary>
        /// The session is recorded even outside CONNECTING, but the ADDSESSION callback fires only
        /// during a Connect attempt.
        /// </summary>
        protected internal override void OnAddSession(Session session) {
            lock(_locker) {
                UELogMan.LogMsg("GLinkClient::OnAddSession");
                this.session = session;

                if( _callback!=null && linkState==LinkState.CONNECTING) {
                    _callback(session, GNetDef.EVENT_ADDSESSION);
                }
            }
        }
        protected internal override void OnDelSession(Session session) {
            lock(_locker) {
                // A hook for a session that is no longer current is ignored, so a late close of an
                // old link can't reset the newer one.
                if( session!=this.session ) {
                    UELogMan.LogMsg("OnDelSession session != this.session");
                    return;
                }
                if( this.session!=null ) {
                    UELogMan.LogMsg("GLinkClient::OnDelSession " + this.session.getPeerAddress());
                }

                // Clearing OutKeyUpdated stops Update from sending pings until keys are installed
                // again for the next link.
                this.session = null;
                linkState = LinkState.CLOSED;
                OutKeyUpdated = false;

                // The DELSESSION callback is skipped for sessions flagged isCloseManually.
                if(_callback!=null && !session.isCloseManually) {
                    _callback(session, GNetDef.EVENT_DELSESSION);
                }
            }
        }
        /// <summary>
        /// Unlike OnDelSession, this neither compares the session nor changes linkState. It reports
        /// ABORTSESSION only when a KEEPING link drops, not during CONNECTING.
        /// </summary>
        protected internal override void OnAbortSession(Session session) {
            lock(_locker) {
                if( this.session!=null ) {
                    UELogMan.LogMsg("GLinkClient::OnAbortSession " + this.session.getPeerAddress());
                }

                this.session = null;
                if(_callback!=null && linkState==LinkState.KEEPING) {
                    _callback(session, GNetDef.EVENT_ABORTSESSION);
                }
            }
        }

        public override string Identification() {
            return "GLinkClient";
        }

        /// <summary>
        /// While keys are set and the link is CONNECTING or KEEPING, each call sends a PingCounter
        /// stamped with the current millisecond time. When _aliveCnt is 0, 15, 30 and so on, it
        /// also sends a KeepAlive and stamps _lastSend, so the 1st, 16th and 31st calls carry one.
        /// </summary>
        public override void Update() {
            lock(_locker) {
                if (OutKeyUpdated) {
                    if (linkState == LinkState.KEEPING || linkState == LinkState.CONNECTING) {
                        PingCounter pc = new PingCounter();
                        pc.counter = UETimeUtil.GetMilliSecond();
                        Send(session, pc);
                    }
                }

                if (OutKeyUpdated) {
                    if (linkState == LinkState.KEEPING || linkState == LinkState.CONNECTING) {
                        if (_aliveCnt % 15L == 0) {
                            _lastSend = UETimeUtil.GetMilliSecond();
                            KeepAlive alive = new KeepAlive();
                            Send (session, alive);
                        }
                    }
                }
                ++_aliveCnt;
            }
        }

        /// <summary>
        /// Does nothing when no session is held. Otherwise it blocks the caller, polling every 100
        /// ms for OnDelSession to set CLOSED; it takes no lock, so that hook can run meanwhile.
        /// After about 5000 ms it stops waiting, forces CLOSED and logs an error.
        /// </summary>
        public void Disconnect () {
            if(session==null) 
            {
                return;
            }
            CloseSession(session);
            long tick = (long)(UETimeUtil.GetMilliSecond() + 0.5f);
            long time = 0;
            do
            {
                System.Threading.Thread.Sleep(100);
                time = (long)(UETimeUtil.GetMilliSecond() + 0.5f) - tick;
                if (time > 5000L)
                {
                    break;
                }
            } while(linkState != LinkState.CLOSED);

            if(linkState != LinkState.CLOSED)
            {
                linkState = LinkState.CLOSED;
                UELogMan.LogError("ssssssssssssssssssssss Disconnect and linkState != LinkState.CLOSED");
            }
            
        }

        /// <summary>
        /// State becomes CONNECTING before the connect call so that OnAddSession will report the
        /// new session.
        /// </summary>
        public bool Connect (string host, ushort port) {
            lock(_locker) {
                session = null;
                linkState = LinkState.CONNECTING;
                return ConnectTo(host, port);
            }
        }

        /// <summary>
        /// Sets HostName and Port on the Manager, then hands the singleton to Protocol.Client. It
        /// returns false, logging any exception message, when no IO or an invalid net session comes
        /// back; PollIO.Init runs only on success.
        /// </summary>
        public bool ConnectTo( string host, ushort port ) {
            try{
                HostName = host;
                Port = port;
                ActiveIO activeIO = Protocol.Client(GetInstance());
                if( activeIO!=null && activeIO.IsNetSessionValid() ) {
                    PollIO.Init();
                } else {
                    return false;
                }
            }
            catch(System.Exception e){
                UELogMan.LogMsg(e.Message.ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// Promotion happens only from CONNECTING, so a CLOSED link isn't revived; the base class
        /// performs the state change either way.
        /// </summary>
        public override bool ChangeState(Session session, State newState) {
            if(newState==StateDef.State_SelectRoleClient || newState==StateDef.State_DataExchgClient) {
                if(linkState==LinkState.CONNECTING) {
                    linkState = LinkState.KEEPING;
                }
            }

            return base.ChangeState(session, newState);
        }

        /// <summary>
        /// Returns false without sending when no session is held, and logs the protocol type when
        /// Send fails.
        /// </summary>
        public bool SendProtocol(Protocol protocol) {
            if(session==null) {
                return false;
            }

            if(!Send(session, protocol)) {
                UELogMan.LogMsg("Protocol Send Error: " + protocol.getProtocolType());
                return false;
            }

            return true;
        }

        public override void OnRecvProtocol(Session session, Protocol protocol) {
            // Protocols from any session other than the current one are dropped.
            if(protocol==null || session!=this.session) {
                return;
            }

            if(protocol.getProtocolType()==KeepAlive.PROTOCOL_TYPE) {
                _lastRecv = UETimeUtil.GetMilliSecond();
                // Round trip measured from the last KeepAlive sent; for example, sent at 1000 ms
                // and answered at 1080 ms gives 80.
                _ping = _lastRecv - _lastSend;
            } else if (protocol.getProtocolType() == PingCounter.PROTOCOL_TYPE) {
                _lastRecv = UETimeUtil.GetMilliSecond();

                PingCounter pc = protocol as PingCounter;
                UEGame game = UEGlobal.GetGame();
                if (game != null && pc != null && pc != null) {
                    // Treats the counter in the reply as the send time stamped in Update, so the
                    // difference is that ping's round trip in milliseconds.
                    game.LocalInfo.AddPing(_lastRecv - pc.counter);
                }

            } else {
                UESession sess = null;
                UEGame game = UEMainFrame.Get() != null ? UEMainFrame.Get().Game : null;
                if ( game != null)
                    sess = game.GameSession;

                if (sess != null) {
                    // Held protocols go first, so the game session receives them in the order they
                    // arrived.
                    if (_delayedProtocolList.Count > 0) {
                        for (int i = 0; i < _delayedProtocolList.Count; i++) {
                            sess.AddNewProtocol(_delayedProtocolList[i]);
                        }
                        _delayedProtocolList.Clear();
                    }
                    sess.AddNewProtocol(protocol);
                } else {
                    _delayedProtocolList.Add(protocol);
                }
            }

        }

        /// <summary>
        /// k is the MD5Hash digest over name then pwd. The response is the HMAC_MD5Hash digest
        /// keyed by k over nonce, and it is also kept in _nonce for key exchange.
        /// </summary>
        public void SetupResponse(ref Response res, Octets name, Octets pwd, Octets nonce) {
            nonce.dump();

            MD5Hash md5Hash = new MD5Hash();
            HMAC_MD5Hash hmacHash = new HMAC_MD5Hash();
            Octets k = new Octets();

            md5Hash.Update (name);
            md5Hash.Update (pwd);
            k = md5Hash.Final(k);

            hmacHash.SetParameter(k);
            hmacHash.Update (nonce);
            res.response = hmacHash.Final(res.response);
            res.accountname = new Octets(name);
            _nonce = res.response;
        }

        /// <summary>
        /// HMAC_MD5Hash keyed by pwd over nonce, with the digest written through key.
        /// </summary>
        private Octets GenerateKey(Octets pwd, Octets nonce, Octets key) {
            HMAC_MD5Hash hmacHash = new HMAC_MD5Hash();
            hmacHash.SetParameter(pwd);
            hmacHash.Update(nonce);
            return hmacHash.Final (key);
        }

        /// <summary>
        /// The output key is the HMAC of kexg.nonce keyed by _nonce and is installed for outgoing
        /// traffic. kexg.nonce resized to 16 then seeds the random generator, and the input key is
        /// derived from the same inputs. Setting OutKeyUpdated last enables Update's pings.
        /// </summary>
        public void SetupKeyExchange(ref KeyExchange kexg, ref Octets osKey, ref Octets isKey) {
            Octets key = new Octets();
            osKey = GenerateKey (_nonce, kexg.nonce, key);
            SetOSecurity(session, "ARCFOURSECURITY", osKey);

            GNET.Common.Security.Random random = new GNET.Common.Security.Random ();
            random.Update( kexg.nonce.resize( 16 ) );
            key = new Octets();
            isKey = GenerateKey (_nonce, kexg.nonce, key);
            SetISecurity(session, "DECOMPRESSARCFOURSECURITY", isKey);

            OutKeyUpdated = true;
        }

        /// <summary>
        /// Installs the output key kept by UELogin instead of deriving one, and enables pings.
        /// </summary>
        public void SetOutKeyExchange() {
            SetOSecurity(session, "ARCFOURSECURITY", UELogin.Get().osKey);
            OutKeyUpdated = true;
        }

        /// <summary>
        /// Installs only the input side and leaves OutKeyUpdated untouched.
        /// </summary>
        public void SetInKeyExchange() {
            SetISecurity(session, "DECOMPRESSARCFOURSECURITY", UELogin.Get().isKey);
        }
}
}
