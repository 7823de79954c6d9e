// Stand-in for the game's own server (not available): accounts, role data, scores, saves, friends and mail over the game's frame format.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
    public class Account
    {
        public uint Id;
        public string AccountName, Password, Name = "", FBID = "";
        public ushort Role, ShowModel, MaxKun;                            // c 4-8, c 2-4, highest level scored (c 4-3)
        public byte MaxPower = 5;
        public uint[] Items = new uint[0];                                // item counts sent in s 2-3 kind 1
        public byte[] Save;                                               // last c 2-10 blob
        public Dictionary<ushort, uint> Scores = new Dictionary<ushort, uint>();   // level -> score*10+stars
        public Dictionary<ushort, byte> Roles = new Dictionary<ushort, byte>();    // role id -> level
        public Dictionary<ushort, uint> Tasks = new Dictionary<ushort, uint>();    // task id -> progress on TaskDay
        public DateTime TaskDay;
        public Dictionary<ushort, List<uint>> Tickets = new Dictionary<ushort, List<uint>>(); // chapter -> ids that gave a ticket
        public Dictionary<string, DateTime> InvitedFb = new Dictionary<string, DateTime>();   // c 15-23
        public List<uint> Friends = new List<uint>(), Invites = new List<uint>(), Greeted = new List<uint>();
        public List<string> Bound = new List<string>(), PlatformFriends = new List<string>();
        public List<DateTime> Deletes = new List<DateTime>();
        public List<Mail> Mails = new List<Mail>();
        public bool Redirected;
    }

    public class Mail
    {
        public uint Sn, From, PropsId, Number;
        public ushort TitleId;
        public byte RewardKind;
        public DateTime Date;
        public bool Sent;
    }

    public class Purchase
    {
        public uint PlayerId, Price, Points;
        public ushort Type;
    }

    public class Server
    {
        // MyProtobuff.Error values, as the game's MyProtobuff.cs has them.
        public const byte JoinOk = 0, JoinOffset = 1, ErrorPasswd = 2;
        public const byte DisconnectClientHandup = 0, DisconnectSomeoneElseLogin = 1;
        // s 2-8 answer codes the client reads (TALRIVIAProtocol.NetMsg_002_008).
        public const byte BindOk = 0, BindAlready = 1, BindUnverified = 2;
        public const byte GradeOk = 1, GradeCouldNotJump = 2;               // s 4-2 (MyProtobuff.Error EN_GRADE_*)
        const ushort DataVer = 1, GroupId = 1, GsId = 1;
        const ushort GivePower = 0x7530, GiveTicket = 0x752F;          // c 15-9 kinds (YJoin.cs)

        class Session
        {
            public TcpClient Tcp;
            public Account Acc;
            public FrameDecoder Dec = new FrameDecoder();
        }

        readonly object gate = new object();
        readonly List<Account> accounts = new List<Account>();
        readonly List<Session> sessions = new List<Session>();
        readonly List<(byte Main, byte Sub)> received = new List<(byte, byte)>();
        readonly List<Purchase> purchases = new List<Purchase>();
        TcpListener listener;
        volatile bool running;
        uint nextSn = 1;
        int beat, echoes, lastEcho;

        public Server(int port) { Port = port; ItemCount = ReadItemCount(); }

        public int Port { get; private set; }
        public IPAddress Bind { get; set; } = IPAddress.Loopback;   // the address it listens on
        public string RedirectTo { get; set; }            // when set, each account's first login is sent there (JOIN_Offset)
        public double HeartbeatSeconds { get; set; } = 20; // s 1-9 period; 0 = none
        public int ItemCount { get; set; }                 // u32 count in s 2-3 kind 1: rows of the game's item table
        public Action<string> Log { get; set; } = Console.WriteLine;
        public TimeSpan ClockOffset { get; set; }          // the server's date (s 1-0) = now + this
        DateTime Today => DateTime.Now + ClockOffset;

        public IReadOnlyList<Account> Accounts { get { lock (gate) return accounts.ToArray(); } }
        public IReadOnlyList<(byte Main, byte Sub)> Received { get { lock (gate) return received.ToArray(); } }
        public IReadOnlyList<Purchase> Purchases { get { lock (gate) return purchases.ToArray(); } }
        public int HeartbeatEchoes { get { lock (gate) return echoes; } }
        public int LastEcho { get { lock (gate) return lastEcho; } }
        public bool IsOnline(uint playerId) { lock (gate) return sessions.Exists(s => s.Acc != null && s.Acc.Id == playerId); }

        public void Start()
        {
            listener = new TcpListener(Bind, Port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            running = true;
            new Thread(AcceptLoop) { IsBackground = true }.Start();
            new Thread(BeatLoop) { IsBackground = true }.Start();
            Log("game server listening on " + Bind + ":" + Port);
        }

        public void Stop()
        {
            running = false;
            listener.Stop();
            lock (gate) foreach (Session s in sessions.ToArray()) s.Tcp.Close();
        }

        public Account AddAccount(string accountName, string password, string name)
        {
            lock (gate)
            {
                Account a = NewAccount(accountName);
                a.Password = password;
                a.Name = name;
                return a;
            }
        }

        // s 1-10: forced disconnect, then the connection is closed.
        public void Kick(uint playerId, byte reason = DisconnectSomeoneElseLogin)
        {
            lock (gate)
                foreach (Session s in sessions.Where(x => x.Acc != null && x.Acc.Id == playerId).ToArray())
                {
                    Send(s, 1, 10, new Packet().U8(reason));
                    s.Tcp.Close();
                }
        }

        // A system mail (from id 0) into a player's mailbox, as the server's own gifts are.
        public void SendMail(uint playerId, byte rewardKind, uint propsId, uint number, ushort titleId)
        {
            lock (gate)
            {
                Account a = Find(playerId);
                a.Mails.Add(new Mail { Sn = nextSn++, RewardKind = rewardKind, PropsId = propsId, Number = number, TitleId = titleId, Date = DateTime.Now });
                PushTo(a, 3, 0, new Packet().U16(45).U16(a.Mails.Count));
            }
        }

        // s 6-19: the daily task the server assigns; its progress is what c 6-20 added up.
        public void AssignTask(uint playerId, ushort taskId, byte type, uint max, byte score)
        {
            lock (gate)
            {
                Account a = Find(playerId);
                uint done = TasksToday(a).TryGetValue(taskId, out uint d) ? d : 0;
                PushTo(a, 6, 19, new Packet().U8(1).U16(taskId).U8(type).U32(max).U32(done).U8(score).U8(done >= max ? 1 : 0).U16(Today.DayOfYear));
            }
        }

        // s 16-0 kind 3: the lunch-energy field already taken today; s 16-1: an event's claim state (1 taken, 2 closed, 3 energy taken).
        public void SendLunchTaken(uint playerId, byte field) { lock (gate) PushTo(Find(playerId), 16, 0, new Packet().U8(3).U8(field)); }
        public void SendEventState(uint playerId, ushort actId, byte state) { lock (gate) PushTo(Find(playerId), 16, 1, new Packet().U8(state).U16(actId)); }

        static int ReadItemCount()
        {
            foreach (string start in new[] { AppContext.BaseDirectory, Environment.CurrentDirectory })
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    string f = Path.Combine(d.FullName, "Resources/file/byte/PlayerPro_C.bytes");
                    if (File.Exists(f)) return BitConverter.ToInt32(File.ReadAllBytes(f), 0);
                }
            return 0;
        }

        void AcceptLoop()
        {
            while (running)
            {
                TcpClient c;
                try { c = listener.AcceptTcpClient(); } catch (SocketException) { return; } catch (ObjectDisposedException) { return; }
                c.NoDelay = true;
                Session s = new Session { Tcp = c };
                lock (gate)
                {
                    sessions.Add(s);
                    Log("connect " + c.Client.RemoteEndPoint);
                    Send(s, 1, 1, new Packet().U8(1));
                }
                new Thread(() => ReadLoop(s)) { IsBackground = true }.Start();
            }
        }

        void ReadLoop(Session s)
        {
            byte[] buf = new byte[65536];
            try
            {
                NetworkStream st = s.Tcp.GetStream();
                int n;
                while ((n = st.Read(buf, 0, buf.Length)) > 0)
                    foreach (var f in s.Dec.Feed(buf, n))
                        lock (gate)
                        {
                            received.Add((f.Main, f.Sub));
                            Log("c " + f.Main + "-" + f.Sub + " from " + (s.Acc == null ? "?" : s.Acc.Id.ToString()));
                            if (s.Acc != null || f.Main == 1) Handle(s, f.Main, f.Sub, new PacketReader(f.Payload));
                        }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            lock (gate) sessions.Remove(s);
            s.Tcp.Close();
            Log("disconnect " + (s.Acc == null ? "?" : s.Acc.Id.ToString()));
        }

        void BeatLoop()
        {
            DateTime last = DateTime.Now;
            while (running)
            {
                Thread.Sleep(50);
                if (HeartbeatSeconds <= 0 || DateTime.Now < last.AddSeconds(HeartbeatSeconds)) continue; // a new period counts at once
                last = DateTime.Now;
                lock (gate)
                {
                    beat++;
                    foreach (Session s in sessions.ToArray()) Send(s, 1, 9, new Packet().I32(beat));
                }
            }
        }

        void Send(Session s, byte main, byte sub, Packet p)
        {
            try { s.Tcp.GetStream().Write(Frame.Encode(main, sub, p.ToArray())); }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException) { return; }
            Log("s " + main + "-" + sub + " to " + (s.Acc == null ? "?" : s.Acc.Id.ToString()));
        }

        void PushTo(Account a, byte main, byte sub, Packet p)
        {
            foreach (Session s in sessions.Where(x => x.Acc == a).ToArray()) Send(s, main, sub, p);
        }

        public Account Find(uint id) { lock (gate) return accounts.Find(a => a.Id == id); }

        // A task's progress counts from the start of the server's day.
        Dictionary<ushort, uint> TasksToday(Account a)
        {
            if (a.TaskDay != Today.Date) { a.Tasks.Clear(); a.TaskDay = Today.Date; }
            return a.Tasks;
        }
        bool Online(Account a) => sessions.Exists(s => s.Acc == a);

        Account NewAccount(string accountName)
        {
            Account a = new Account { Id = (uint)accounts.Count + 1, Password = Guid.NewGuid().ToString("N").Substring(0, 8) };
            a.AccountName = accountName != "" ? accountName : "guest" + a.Id;
            if (a.AccountName.EndsWith("@fb")) a.FBID = a.AccountName.Substring(0, a.AccountName.Length - 3);
            accounts.Add(a);
            return a;
        }

        // u32 id, str fbid, u16 model, u16 maxKun, u8 sign: 0 playing, 1 offline (15-1, 15-2, 15-5, 15-6, 15-8; YJoin.showFriendsList)
        Packet Brief(Packet p, Account a) => p.U32(a.Id).Str(a.FBID).U16(a.Role).U16(a.MaxKun).U8(Online(a) ? 0 : 1);

        void Befriend(Account a, Account b)
        {
            a.Friends.Add(b.Id);
            b.Friends.Add(a.Id);
            PushTo(a, 15, 2, Brief(new Packet().U8(a.Friends.Count - 1), b));
            PushTo(b, 15, 2, Brief(new Packet().U8(b.Friends.Count - 1), a));
        }

        void Handle(Session s, byte main, byte sub, PacketReader r)
        {
            Account me = s.Acc;
            DateTime now = DateTime.Now;
            switch (main << 8 | sub)
            {
                case 0x0101: Login(s, r); break;
                case 0x0109: lastEcho = r.I32(); echoes++; break;
                case 0x0202:
                    {
                        string n = r.Str();
                        bool bad = n == "" || accounts.Exists(a => a != me && a.Name == n);
                        if (!bad) me.Name = n;
                        Send(s, 2, 2, new Packet().U8(bad ? 2 : 1));
                        if (!bad) SendPlayer(s, me);
                        break;
                    }
                case 0x0204: me.ShowModel = r.U16(); Send(s, 2, 4, new Packet().U8(1)); break;
                case 0x0208:
                    {
                        ushort plat = r.U16();
                        string token = r.Str(), key = plat + ":" + token;
                        byte res = token == "" ? BindUnverified : accounts.Exists(a => a != me && a.Bound.Contains(key)) ? BindAlready : BindOk;
                        if (res == BindOk && !me.Bound.Contains(key)) me.Bound.Add(key);
                        Send(s, 2, 8, new Packet().U16(plat).U8(res));
                        break;
                    }
                case 0x0209:
                    {
                        string n = r.Str();
                        if (n != "") me.Name = n;
                        Send(s, 2, 9, new Packet().U8(n != "" ? 1 : 0).Str(n));
                        break;
                    }
                case 0x020A: r.U8(); me.Save = r.Bytes(r.U16()); Send(s, 2, 10, new Packet().U8(1)); break;
                case 0x0401:
                    {
                        ushort level = r.U16();
                        var rows = accounts.Where(a => (a == me || me.Friends.Contains(a.Id)) && a.Scores.ContainsKey(level))
                            .OrderByDescending(a => a.Scores[level]).Take(255).ToList();
                        Packet p = new Packet().U16(level).U32(me.Scores.TryGetValue(level, out uint mine) ? mine : 0).U8(rows.Count);
                        foreach (Account a in rows) p.U32(a.Id).U32(a.Scores[level]);
                        Send(s, 4, 1, p);
                        break;
                    }
                case 0x0402:
                    {
                        ushort level = r.U16(), next = (ushort)(me.MaxKun % 100 >= 10 ? me.MaxKun / 100 * 100 + 101 : Math.Max(me.MaxKun + 1, 101));
                        Send(s, 4, 2, new Packet().U8(level > next ? GradeCouldNotJump : GradeOk).U16(level));   // the role that follows is not checked
                        break;
                    }
                case 0x0403:
                    {
                        ushort level = r.U16();
                        uint score = r.U32();
                        if (!me.Scores.TryGetValue(level, out uint old) || score > old) me.Scores[level] = score;
                        me.MaxKun = Math.Max(me.MaxKun, level);
                        Send(s, 4, 4, new Packet());
                        break;
                    }
                case 0x0405:
                    {
                        ushort ch = r.U16();
                        List<uint> givers = me.Tickets.TryGetValue(ch, out List<uint> g) ? g : new List<uint>();
                        Packet p = new Packet().U16(ch).U8(givers.Count);
                        foreach (uint id in givers) p.U32(id);
                        int k = 0;
                        for (int i = 1; i <= 10; i++) if (me.Scores.ContainsKey((ushort)(ch * 100 + i))) k = i;
                        p.U8(k);
                        for (int i = 1; i <= k; i++) p.U8(me.Scores.TryGetValue((ushort)(ch * 100 + i), out uint sc) ? (int)(sc % 10) : 0);
                        Send(s, 4, 5, p);
                        break;
                    }
                case 0x0408:
                    me.Role = r.U16();
                    if (!me.Roles.ContainsKey(me.Role)) me.Roles[me.Role] = 1;
                    Send(s, 4, 8, new Packet().U8(1).U16(me.Role));
                    break;
                case 0x0614:
                    {
                        ushort id = r.U16();
                        me.Tasks[id] = (TasksToday(me).TryGetValue(id, out uint done) ? done : 0) + r.U32();
                        Send(s, 6, 20, new Packet().U16(id).U32(me.Tasks[id]));
                        break;
                    }
                case 0x0E16: purchases.Add(new Purchase { PlayerId = r.U32(), Type = r.U16(), Price = r.U32(), Points = r.U32() }); break;
                case 0x0F00:
                    {
                        byte kind = r.U8();
                        Packet p = new Packet().U8(kind);
                        while (r.More)
                        {
                            Account a = Find(r.U32());
                            if (a != null) p.U32(a.Id).U16(a.Role).U16(a.MaxKun).Str(a.Name).Str(a.FBID);
                        }
                        Send(s, 15, 0, p);
                        break;
                    }
                case 0x0F01:
                    {
                        Account a = Find(r.U32());
                        Send(s, 15, 1, a == null || a == me ? new Packet().U8(0) : Brief(new Packet().U8(1), a));
                        break;
                    }
                case 0x0F02:
                    {
                        Account a = Find(r.U32());
                        if (a == null || a == me || me.Friends.Contains(a.Id) || a.Invites.Contains(me.Id)) break;
                        a.Invites.Add(me.Id);
                        PushTo(a, 3, 0, new Packet().U16(44).U8(a.Invites.Count));
                        break;
                    }
                case 0x0F03:
                    while (r.More)
                    {
                        r.U8();
                        uint id = r.U32();
                        Account a = Find(id);
                        bool ok = me.Invites.Remove(id) && a != null;
                        Send(s, 15, 3, new Packet().U8(ok ? 0 : 1).U32(id));
                        if (ok) Befriend(me, a);
                    }
                    break;
                case 0x0F04:
                    {
                        byte idx = r.U8();
                        uint id = r.U32();
                        Account a = Find(id);
                        int theirIdx = a == null ? -1 : a.Friends.IndexOf(me.Id);
                        me.Friends.Remove(id);
                        me.Deletes.Add(now);
                        Send(s, 15, 4, new Packet().U8(idx).U32(id).U8(0));
                        if (theirIdx < 0) break;
                        a.Friends.Remove(me.Id);
                        PushTo(a, 15, 4, new Packet().U8(theirIdx).U32(me.Id).U8(1));
                        break;
                    }
                case 0x0F05:
                    {
                        Packet p = new Packet().U8(me.Friends.Count);
                        for (int i = 0; i < me.Friends.Count; i++)
                            Brief(p.U8(i), Find(me.Friends[i])).U8(me.Greeted.Contains(me.Friends[i]) ? 1 : 0);
                        Send(s, 15, 5, p);
                        break;
                    }
                case 0x0F06:
                    {
                        var list = accounts.Where(a => a != me && !me.Friends.Contains(a.Id))
                            .OrderBy(a => me.PlatformFriends.Contains(a.FBID) ? 0 : 1).Take(3).ToList();
                        Packet p = new Packet().U8(list.Count);
                        foreach (Account a in list) Brief(p, a);
                        Send(s, 15, 6, p);
                        break;
                    }
                case 0x0F08:
                    {
                        Packet p = new Packet().U8(me.Invites.Count);
                        foreach (uint id in me.Invites) Brief(p, Find(id));
                        Send(s, 15, 8, p);
                        break;
                    }
                case 0x0F09:
                    {
                        r.U8();
                        Account a = Find(r.U32());
                        ushort kind = r.U16(), map = r.U16();
                        if (a == null) break;
                        a.Mails.Add(new Mail { Sn = nextSn++, From = me.Id, PropsId = kind, Number = map, Date = now });
                        if (kind == GivePower && !me.Greeted.Contains(a.Id)) me.Greeted.Add(a.Id);
                        if (kind == GiveTicket)
                        {
                            if (!a.Tickets.ContainsKey(map)) a.Tickets[map] = new List<uint>();
                            a.Tickets[map].Add(me.Id);
                        }
                        PushTo(a, 3, 0, new Packet().U16(45).U16(a.Mails.Count));
                        break;
                    }
                case 0x0F0A:
                    {
                        var list = me.Mails.Where(m => m.From != 0 || !m.Sent).ToList();   // a system mail goes into the client's own mailbox once
                        Packet p = new Packet().U16(list.Count);
                        for (int i = 0; i < list.Count; i++)
                        {
                            Mail m = list[i];
                            m.Sent = true;
                            p.U16(i).U32(m.Sn).U32(m.From).U16(m.TitleId).U8(m.RewardKind).U32(m.PropsId).U32(m.Number)
                                .U8(m.Date.Year - 2000).U8(m.Date.Month).U8(m.Date.Day);
                        }
                        Send(s, 15, 10, p);
                        break;
                    }
                case 0x0F0B:
                    {
                        r.U16();
                        uint sn = r.U32();
                        Send(s, 15, 11, new Packet().U8(me.Mails.RemoveAll(m => m.Sn == sn) > 0 ? 1 : 0));
                        break;
                    }
                case 0x0F0C:
                    while (r.More) { r.U8(); me.Invites.Remove(r.U32()); }
                    break;
                case 0x0F0D:
                    {
                        ushort idx = r.U16();
                        uint sn = r.U32();
                        me.Mails.RemoveAll(m => m.Sn == sn);
                        Send(s, 15, 13, new Packet().U16(idx).U32(sn));
                        break;
                    }
                case 0x0F15:
                    r.U16(); // the count may disagree with the ids that follow (gaps: protocol.md §5.11)
                    me.PlatformFriends.Clear();
                    while (r.More) me.PlatformFriends.Add(r.Str());
                    foreach (Account a in accounts.Where(a => a != me && a.FBID != "" && me.PlatformFriends.Contains(a.FBID) && !me.Friends.Contains(a.Id)))
                    { me.Friends.Add(a.Id); a.Friends.Add(me.Id); }   // platform friends who play become friends (showFriends.getFBFriend)
                    break;
                case 0x0F16:
                    {
                        var list = me.InvitedFb.Where(e => (now - e.Value).TotalDays < 7).ToList();
                        Packet p = new Packet().U16(list.Count);
                        foreach (var e in list) p.Str(e.Key).U8(7 - (int)(now - e.Value).TotalDays);
                        Send(s, 15, 22, p);
                        break;
                    }
                case 0x0F17:
                    {
                        Packet p = new Packet();
                        while (r.More)
                        {
                            string fb = r.Str();
                            if (me.InvitedFb.TryGetValue(fb, out DateTime when) && (now - when).TotalDays < 7) { p.Str(fb).U8(3); continue; }
                            me.InvitedFb[fb] = now;
                            p.Str(fb).U8(1).U16(me.InvitedFb.Count);
                        }
                        Send(s, 15, 23, p);
                        break;
                    }
            }
        }

        // c 1-1: i32 appVer, i32, str account, str password, u8, u8, u8 tokenFlag, str token
        void Login(Session s, PacketReader r)
        {
            r.I32(); r.I32();
            string name = r.Str(), pass = r.Str();
            r.U8(); r.U8();
            bool byToken = r.U8() == 1 && r.Str() != "";
            Account a = accounts.Find(x => name != "" && x.AccountName == name);
            if (a == null) a = NewAccount(name);
            else if (a.Password != pass && !byToken) { Send(s, 1, 0, new Packet().U8(ErrorPasswd)); return; }
            if (RedirectTo != null && !a.Redirected)
            {
                a.Redirected = true;
                Send(s, 1, 0, new Packet().U8(JoinOffset).U32(a.Id).U16(GsId).Str(a.AccountName).Str(a.Password).Str(RedirectTo));
                return;
            }
            foreach (Session old in sessions.Where(x => x != s && x.Acc == a).ToArray())
            {
                Send(old, 1, 10, new Packet().U8(DisconnectSomeoneElseLogin));   // the older session ends
                old.Tcp.Close();
            }
            s.Acc = a;
            DateTime now = Today;
            Send(s, 1, 0, new Packet().U8(JoinOk).U32(a.Id).U16(DataVer).U16(GroupId).U16(GsId).U32((uint)Environment.TickCount)
                .Str(a.AccountName).Str(a.Password).U8(0).U16(now.Year).U8(now.Month).U8(now.Day).U8(now.Hour).U8(now.Minute).U8(now.Second));
            if (a.Name == "") Send(s, 2, 1, new Packet().U8(1));
            if (a.Name != "" || !byToken) SendPlayer(s, a);          // a Facebook/QQ client creates its role (c 2-2) first
        }

        // s 2-3: player data, role levels, saved data, then kind 0 (the client may play).
        void SendPlayer(Session s, Account a)
        {
            DateTime now = Today;
            Packet p = new Packet().U8(1).U16(a.ShowModel + 200).U16(a.Role).Str(a.Name).U16(a.MaxKun).U16(0).U8(a.MaxPower)
                .U8(a.Invites.Count).U16(a.Mails.Count(m => m.From != 0)).U16(a.Mails.Count(m => m.From == 0)).Str(a.Id.ToString("X8"));
            for (int i = 0; i < ItemCount; i++) p.U32(i < a.Items.Length ? a.Items[i] : 0);
            p.Str(a.FBID).U8(a.Mails.Count(m => m.PropsId == GivePower && m.Date.Date == now.Date)).U8(a.Deletes.Count(d => d.Date == now.Date))
                .U8(a.InvitedFb.Values.Count(d => d.Date == now.Date)).U8(a.InvitedFb.Count).U8(purchases.Exists(x => x.PlayerId == a.Id) ? 0 : 1);
            Send(s, 2, 3, p);
            p = new Packet().U8(3).U16(a.Roles.Count);
            foreach (var e in a.Roles) p.U16(e.Key).U8(e.Value);
            Send(s, 2, 3, p);
            Send(s, 2, 3, new Packet().U8(2).U16(a.Save == null ? 0 : a.Save.Length).Bytes(a.Save ?? new byte[0]));
            Send(s, 2, 3, new Packet().U8(0));
        }
    }
}
