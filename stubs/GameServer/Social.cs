// Stands in for the game server's social side: friends, blacklist, visits, the park's rooms and the beauty contest,
// profile and head picture, dog-sitting ("u", read by ParkMgr), the visit-related user properties "up" 4/6-9
// (UserPropAction), the news lists "msg" (MsgManager), notice boards "notice" (NoticeUserMng, GGUI), world messages
// "world_msg" (WorldMsgMng) and the house mailbox "em" (EmailMng).
namespace GameServer;

/// <summary>A news message (MsgManager's record), a notice-board post, or a house mail.</summary>
public sealed class Note
{
    public int Id;
    public string Uuid = Guid.NewGuid().ToString("N"), To = "", From = "", Kind = "", MsgId = "", Text = "";
    public DateTime At = DateTime.Now;
}

public sealed partial class Player
{
    public List<string> Black = new List<string>();
    public List<Note> News = new List<Note>();
    public List<Note> Mails = new List<Note>();
    public string Notice = "";
    public DateTime? NoticeAt;
    /// <summary>Park room number (p_n), beauty contest entry (number, tickets, dog), free votes left, first visits
    /// received (popularity), who may look after this player's dogs (c_t: CareType 1 none, 2 friends, 3 lovers).</summary>
    public int Plate, BtyNum, BtyTkt, BtyDog, BeautyCnt = 3, Popularity, CareAllow = 1;
    /// <summary>The money tree: its waterings in all; shakes on the day of ShakeDay.</summary>
    public int TreeWaterings, Shakes;
    public string ShakeDay = "";
    public int ShakesToday => ShakeDay == DateTime.Now.ToString("yyyy-MM-dd") ? Shakes : 0;
    /// <summary>Dogs of others this player's care robot looks after: "owner_dog" → until.</summary>
    public Dictionary<string, DateTime> Caring = new Dictionary<string, DateTime>();
}

public sealed partial class World
{
    public List<Note> Posts = new List<Note>(), WorldMsgs = new List<Note>();
    private int nextNote = 1;
    public Note NewNote(string to, string from, string kind, string msgId, string text) =>
        new Note { Id = nextNote++, To = to, From = from, Kind = kind, MsgId = msgId, Text = text };

    /// <summary>A player as ParkMgr's User and UserDataAction.ParseUserBase/ParseDogBase read him (room, main dog, ...).</summary>
    public J Card(Player p)
    {
        J j = UserBase(p);
        Dog d = p.Dog(p.MainDog) ?? p.Dogs.FirstOrDefault();
        AssignPlate(p);
        j["p_n"] = p.Plate; j["lvl"] = Tables.Level(p.Exp); j["love"] = p.Love; j["pp"] = p.Popularity; j["vipv"] = p.VipVal;
        j["lft"] = p.LastLogin ?? DateTime.Now.AddDays(-30);
        if (d != null) { j["di"] = d.Id; j["name"] = Num.B64(d.Name); j["s"] = d.Sex; j["t"] = d.Type; j["lv"] = Tables.Level(d.Exp); j["e"] = d.Exp; j["skin"] = d.Skin; }
        if (FamilyOf(p) is Family f) j["familyListData"] = new J { ["name"] = Num.B64(f.Name) };
        j["ntc"] = p.Notice != "" ? "1" : "0";
        return j;
    }

    /// <summary>A player without a park room yet gets the one of his place in the list.</summary>
    public void AssignPlate(Player p)
    {
        if (p.Plate == 0) p.Plate = Players.IndexOf(p) + 1;
    }

    public void AssignPlates()
    {
        foreach (Player p in Players) AssignPlate(p);
    }

    public void AddNews(Player to, Player from, int type, string msgId, string param)
    {
        Note n = NewNote(to.Id, from?.Id ?? "", type.ToString(), msgId, param);
        to.News.Add(n);
    }

    public static J NewsData(World w, Note n) => new J
    {
        ["uuid"] = n.Uuid, ["u"] = n.To, ["t"] = n.Kind, ["fu"] = n.From, ["fn"] = Num.B64(w.User(n.From)?.Nick ?? ""),
        ["mi"] = n.MsgId, ["p"] = n.Text, ["a"] = "0", ["g_c"] = n.At,
    };
}

public static class Social
{
    private const int PAGE = 20;

    public static void Register(Server s)
    {
        World w = s.World;
        Tables t = w.Tables;
        int nbLen = Math.Max(1, t.Ints("park_nb_req_len", ',', "10,10")[0]);

        // u/2 {rc} friends and u/23 {rc} blacklist, page rc of PAGE: rm "0" while a later page follows.
        Handler page(Func<Player, List<string>> ids) => r =>
        {
            if (r.User == null) return Account.NoUser();
            List<Player> all = ids(r.User).Select(w.User).Where(p => p != null).ToList();
            int rc = Math.Max(1, r.I("rc"));
            J reply = J.Rm(all.Count > rc * PAGE ? "0" : "1");
            reply["d"] = all.Skip((rc - 1) * PAGE).Take(PAGE).Select(w.Card).ToList();
            return reply;
        };
        s.On("u", "2", page(p => p.Friends));
        s.On("u", "23", page(p => p.Black));
        s.On("u", "7", r => new J { ["rm"] = "0", ["d"] = new List<J>() });

        // u/5 {i} befriend (both ways), u/8 {i} unfriend; u/24 {i} blacklist (ends the friendship), u/25 {i} unblock.
        s.On("u", "5", r =>
        {
            Player p = r.User, o = w.User(r.S("i"));
            if (p == null) return Account.NoUser();
            if (o == null || o == p || o.Black.Contains(p.Id)) return J.Refuse();
            if (!p.Friends.Contains(o.Id)) p.Friends.Add(o.Id);
            if (!o.Friends.Contains(p.Id)) o.Friends.Add(p.Id);
            p.Black.Remove(o.Id);
            return new J { ["rm"] = "0", ["d"] = w.Card(o) };
        });
        s.On("u", "8", r =>
        {
            Player p = r.User, o = w.User(r.S("i"));
            if (p == null) return Account.NoUser();
            p.Friends.Remove(r.S("i"));
            o?.Friends.Remove(p.Id);
            return J.Ok();
        });
        s.On("u", "24", r =>
        {
            Player p = r.User, o = w.User(r.S("i"));
            if (p == null) return Account.NoUser();
            if (o == null || o == p) return J.Refuse();
            if (!p.Black.Contains(o.Id)) p.Black.Add(o.Id);
            p.Friends.Remove(o.Id);
            o.Friends.Remove(p.Id);
            return new J { ["rm"] = "0", ["d"] = w.Card(o) };
        });
        s.On("u", "25", r =>
        {
            Player p = r.User, o = w.User(r.S("i"));
            if (p == null) return Account.NoUser();
            p.Black.Remove(r.S("i"));
            return o == null ? J.Ok() : new J { ["rm"] = "0", ["d"] = w.Card(o) };
        });

        // u/1 {i, vr} visit: the house as ud gives it; the host gets a visit message (10099) and a point of popularity
        // on a first visit.
        s.On("u", "1", r =>
        {
            Player p = r.User, o = w.User(r.S("i"));
            if (p == null) return Account.NoUser();
            if (o == null) return J.Refuse();
            if (o != p && (r.S("vr") == "1" || r.S("vr") == "true")) { w.AddNews(o, p, 5, "10099", p.Nick); o.Popularity++; }
            J reply = new J
            {
                ["rm"] = "0", ["d"] = w.UserBase(o), ["upda"] = w.Upda(o), ["bd"] = w.BagData(o), ["black"] = o.Black.Contains(p.Id) ? "1" : "0",
                ["dd"] = o.Dogs.Where(d => d.Store != 100 && d.Store != 200).Select(d => w.DogData(o, d, w.Decay(d, DateTime.Now))).ToList(),
                ["dcared"] = new List<J>(),
            };
            if (w.FamilyOf(o) is Family f) reply["familyListData"] = new J { ["name"] = Num.B64(f.Name) };
            return reply;
        });
        // u/9 {i} base info (a list of one), u/11 {i} and u/15 {i} the player's card.
        s.On("u", "9", r => w.User(r.S("i")) is Player o ? new J { ["rm"] = "0", ["d"] = new List<J> { w.Card(o) } } : J.Refuse());
        Handler card = r => w.User(r.S("i")) is Player o ? new J { ["rm"] = "0", ["d"] = w.Card(o) } : J.Refuse();
        s.On("u", "11", card);
        s.On("u", "15", card);
        // u/16 {f_live: "id_id"}: each friend's last login.
        s.On("u", "16", r =>
        {
            J d = new J();
            foreach (string id in (r.S("f_live") ?? "").Split('_', StringSplitOptions.RemoveEmptyEntries))
                if (w.User(id) is Player o) d[id] = o.LastLogin ?? DateTime.Now.AddDays(-30);
            return new J { ["rm"] = "0", ["d"] = d };
        });

        // u/12 {i, nt}: the park rooms i .. i+len-1; at an end rm "1" and dir l/r/lr; idi/idm the first and last room.
        // Another's house shows its chest (c, uuid: chest/1 opens it) until the asker has opened it today.
        s.On("u", "12", r =>
        {
            w.AssignPlates();
            List<Player> rooms = w.Players.OrderBy(x => x.Plate).ToList();
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            return Pages(r.I("i"), nbLen, rooms.Select(x =>
            {
                J c = w.Card(x);
                if (r.User != null && x != r.User && r.User.Taken.GetValueOrDefault("chest_" + x.Id) != today) { c["c"] = "1"; c["uuid"] = "chest_" + x.Id; }
                return (x.Plate, c);
            }).ToList());
        });
        // u/14 {i room}: move into a free room; a taken room answers its occupant.
        s.On("u", "14", r =>
        {
            Player p = r.User;
            if (p == null) return Account.NoUser();
            w.AssignPlates();
            int room = r.I("i");
            Player occ = w.Players.FirstOrDefault(x => x.Plate == room);
            if (room <= 0 || occ == p) return J.Refuse();
            if (occ != null) return new J { ["rm"] = "1", ["d"] = w.Card(occ) };
            p.Plate = room;
            return new J { ["rm"] = "0", ["d"] = w.Card(p) };
        });

        // u/19 {i, nt}: beauty contest entries by number; u/21 {di}: enter a dog (20 bones, butyVoteCoin coins back).
        s.On("u", "19", r =>
        {
            List<(int, J)> entries = w.Players.Where(x => x.BtyNum > 0).OrderBy(x => x.BtyNum).Select(x =>
            {
                J c = w.Card(x);
                Dog d = x.Dog(x.BtyDog);
                c["btd"] = new J { ["num"] = x.BtyNum, ["t"] = x.BtyTkt, ["uid"] = x.Id, ["did"] = x.BtyDog, ["c"] = "" };
                if (d != null) c["dd"] = w.DogData(x, d);
                return (x.BtyNum, c);
            }).ToList();
            J reply = Pages(r.I("i"), nbLen, entries);
            Player top = w.Players.Where(x => x.BtyNum > 0).OrderByDescending(x => x.BtyTkt).FirstOrDefault();
            if (top != null) reply["bty_t"] = top.BtyNum == 1 ? "1" : "0";
            return reply;
        });
        s.On("u", "21", r =>
        {
            Player p = r.User;
            if (p == null) return Account.NoUser();
            if (p.BtyNum > 0) return new J { ["rm"] = "1", ["rt"] = "1", ["od"] = p.BtyNum };
            if (p.Dog(r.I("di")) == null || !p.Pay(true, 20)) return J.Refuse();
            p.Gm += t.Ints("buty_vote", ',', "3,15,10")[2];
            p.BtyNum = w.Players.Max(x => x.BtyNum) + 1;
            p.BtyDog = r.I("di");
            return new J { ["rm"] = "0", ["num"] = p.BtyNum, ["md"] = w.Money(p) };
        });
        // u/20 free vote (while free votes last, else rt 2); u/22 bought vote (2/5/8/12 bones as ParkMgr.VoteButy prices).
        Handler vote = r =>
        {
            Player p = r.User;
            if (p == null) return Account.NoUser();
            string[] key = (r.S("b_k") ?? "").Split('_');
            Player o = w.Players.FirstOrDefault(x => x.BtyNum == r.I("b_n") && x.BtyNum > 0) ?? w.User(key[0]);
            if (o == null || o.BtyNum == 0) return J.Refuse();
            if (r.Cmd == "20" && p.BeautyCnt <= 0) return new J { ["rm"] = "1", ["rt"] = "2" };
            if (r.Cmd == "22")
            {
                int c = p.BeautyCnt, price = c > -10 ? 2 : c > -30 ? 5 : c > -80 ? 8 : 12;
                if (!p.Pay(true, price)) return J.Refuse();
            }
            p.BeautyCnt--;
            o.BtyTkt++;
            w.AddNews(o, p, 11, "10214", o.BtyTkt.ToString());
            return new J { ["rm"] = "0", ["b_t"] = o.BtyTkt, ["md"] = w.Money(p) };
        };
        s.On("u", "20", vote);
        s.On("u", "22", vote);

        // u/4 {rn, s, cn, a, b, us, n[, img]} profile; u/6 + file "img": the head picture, served at img/<id>.jpg.
        s.On("u", "4", r =>
        {
            Player p = r.User;
            if (p == null) return Account.NoUser();
            p.RealName = Num.UnB64(r.S("rn")); p.Sign = Num.UnB64(r.S("s")); p.Constellation = Num.UnB64(r.S("cn"));
            p.Address = Num.UnB64(r.S("a")); p.Birthday = r.S("b") ?? ""; p.Sex = r.S("us") == "2" ? "2" : "1";
            if (r.Has("n")) p.Nick = Num.UnB64(r.S("n"));
            if (r.Has("img")) p.Img = r.S("img");
            return J.Ok();
        });
        s.On("u", "6", r =>
        {
            Player p = r.User ?? w.User(r.S("i"));
            if (p == null || !r.Files.TryGetValue("img", out byte[] img)) return J.Refuse();
            s.Uploads["img/" + p.Id + ".jpg"] = img;
            p.ImgVer++;
            return new J { ["rm"] = "0", ["iv"] = p.ImgVer };
        });

        // u/17 {c_swit}: who may look after the player's dogs (upda c_t); u/18 {c_dog, i}: take a friend's dog in care (c_on), give it back
        // (c_off), give back all (c_all), take one's own dog back from a carer (c_o_o). i is "owner_dog".
        s.On("u", "17", r =>
        {
            if (r.User == null) return Account.NoUser();
            r.User.CareAllow = r.I("c_swit");
            return J.Ok();
        });
        s.On("u", "18", r =>
        {
            Player p = r.User;
            if (p == null) return Account.NoUser();
            string key = r.S("i") ?? "";
            switch (r.S("c_dog"))
            {
                case "c_on":
                    string[] k = key.Split('_');
                    if (k.Length < 2 || w.User(k[0])?.Dog(Num.Int(k[1])) == null || w.Players.Any(x => x.Caring.ContainsKey(key))) return J.Refuse();
                    p.Caring[key] = DateTime.Now.AddHours(12);
                    return new J { ["rm"] = "0", ["md"] = w.Money(p) };
                case "c_off": return p.Caring.Remove(key) ? J.Ok() : J.Refuse();
                case "c_all": p.Caring.Clear(); return J.Ok();
                case "c_o_o":
                    foreach (Player x in w.Players) x.Caring.Remove(key);
                    return J.Ok();
            }
            return J.Refuse();
        });

        // up/4 {love, u}: love earned at a friend's house; up/6 {mpk}: coins of a breeding reward; up/7: a beauty
        // tree shake (1 bone, one more free vote, one more shake of the day); up/8: user properties; up/9: the Christmas reward (one item).
        s.On("up", "4", r =>
        {
            if (r.User == null) return Account.NoUser();
            r.User.Love += Math.Max(0, r.I("love"));
            return new J { ["rm"] = "0", ["love"] = r.User.Love };
        });
        s.On("up", "6", r =>
        {
            if (r.User == null) return Account.NoUser();
            r.User.Gm += Math.Max(0, r.I("mpk"));
            return new J { ["rm"] = "0", ["md"] = w.Money(r.User) };
        });
        s.On("up", "7", r =>
        {
            Player p = r.User;
            if (p == null) return Account.NoUser();
            if (!p.Pay(true, 1)) return J.Refuse();
            p.BeautyCnt++;
            p.Shakes = p.ShakesToday + 1;
            p.ShakeDay = DateTime.Now.ToString("yyyy-MM-dd");
            return new J { ["rm"] = "0", ["md"] = w.Money(p) };
        });
        s.On("up", "8", r =>
        {
            Player p = w.User(r.S("u")) ?? r.User;
            return p == null ? Account.NoUser() : new J { ["rm"] = "0", ["upda"] = w.Upda(p) };
        });
        s.On("up", "9", r =>
        {
            Player p = r.User;
            if (p == null) return Account.NoUser();
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            if (p.DailyDone.GetValueOrDefault("xmas") == today || w.Rules.ChestItems.Count == 0) return J.Refuse();
            p.DailyDone["xmas"] = today;
            BagItem got = p.AddItem(t, w.Rules.ChestItems[Random.Shared.Next(w.Rules.ChestItems.Count)]);
            return new J { ["rm"] = "0", ["bd"] = new J { ["i"] = got.I, ["idx"] = got.Idx } };
        });

        // msg/1 {u, t, gt, st}: news of u of type t (0 all): gt 1 the newest 10, 2 those after st, 3 the 10 before st.
        s.On("msg", "1", r =>
        {
            Player o = w.User(r.S("u")) ?? r.User;
            if (o == null) return Account.NoUser();
            IEnumerable<Note> list = o.News.Where(n => r.I("t") == 0 || n.Kind == r.S("t")).OrderByDescending(n => n.Id);
            DateTime st = DateParse(r.S("st"));
            list = Page(list, n => n.At, r.S("gt"), st, 10);
            return new J { ["rm"] = "0", ["ml"] = list.Select(n => World.NewsData(w, n)).ToList(), ["lt"] = DateTime.Now };
        });

        // notice: 1 {u} a player's board text; 4 {nm} own board (free); 3 city, 10 system, 7 friends, 8 love {nm, st}
        // broadcasts (city and system cost NOTICE_CITY_RMB bones); 2, 9, 5, 6 {gt, st} read those channels.
        s.On("notice", "1", r =>
        {
            Player o = w.User(r.S("u"));
            if (o == null) return J.Refuse();
            return new J { ["rm"] = "0", ["n"] = Num.B64(o.Nick), ["nm"] = Num.B64(o.Notice), ["g_c"] = o.NoticeAt ?? DateTime.Now };
        });
        s.On("notice", "4", r =>
        {
            if (r.User == null) return Account.NoUser();
            r.User.Notice = Num.UnB64(r.S("nm"));
            r.User.NoticeAt = DateTime.Now;
            return J.Ok();
        });
        const int cityCost = 5; // Constants.NOTICE_CITY_RMB (GGUI checks and charges it)
        foreach (var (post, read) in new[] { ("3", "2"), ("10", "9"), ("7", "5"), ("8", "6") })
        {
            string ch = post;
            s.On("notice", ch, r =>
            {
                Player p = r.User;
                if (p == null) return Account.NoUser();
                if ((ch == "3" || ch == "10") && !p.Pay(true, cityCost)) return J.Refuse();
                Note n = w.NewNote("", p.Id, ch, "", Num.UnB64(r.S("nm")));
                w.Posts.Add(n);
                if (ch == "3" || ch == "10") w.WorldMsgs.Add(n);
                J reply = Channel(w, p, ch, "2", r.S("st"));
                reply["md"] = w.Money(p);
                return reply;
            });
            s.On("notice", read, r => r.User == null ? Account.NoUser() : Channel(w, r.User, ch, r.S("gt"), r.S("st")));
        }

        // world_msg/1 {id}: the city and system broadcasts after id.
        s.On("world_msg", "1", r => new J
        {
            ["rm"] = "0",
            ["world_msg_data"] = w.WorldMsgs.Where(n => n.Id > r.I("id")).OrderByDescending(n => n.Id)
                .Select(n => new J { ["id"] = n.Id, ["content"] = Num.B64((w.User(n.From)?.Nick ?? "") + ": " + n.Text) }).ToList(),
        });

        // em/1 {gt, tu}: tu's house mailbox (gt 1 the newest 10, 2 those after the newest the asker has, 3 older);
        // em/2 {tu, em, st}: a mail into tu's box (at most 20 from one sender: rt 1), answers it and the mails after st.
        s.On("em", "1", r =>
        {
            Player p = r.User, box = w.User(r.S("tu"));
            if (p == null) return Account.NoUser();
            if (box == null) return J.Refuse();
            List<Note> mails = box.Mails.OrderByDescending(n => n.Id).ToList();
            J reply = new J { ["rm"] = "0", ["ed"] = mails.Take(10).Select(n => MailData(w, n)).ToList(), ["ac"] = mails.Count,
                ["hne"] = box == p && mails.Any(n => n.Kind == "new") ? "1" : "0" };
            if (box == p) mails.ForEach(n => n.Kind = "");
            return reply;
        });
        s.On("em", "2", r =>
        {
            Player p = r.User, box = w.User(r.S("tu"));
            if (p == null) return Account.NoUser();
            if (box == null) return J.Refuse();
            if (box.Mails.Count(n => n.From == p.Id) >= 20) return new J { ["rm"] = "1", ["rt"] = "1", ["ac"] = box.Mails.Count };
            Note mail = w.NewNote(box.Id, p.Id, box == p ? "" : "new", "10091", Num.UnB64(r.S("em")));
            box.Mails.Add(mail);
            // st is the newest mail the game has, to the second (g_c): those of later seconds, and the one just sent.
            DateTime st = DateParse(r.S("st")).AddSeconds(1);
            return new J { ["rm"] = "0", ["ed"] = box.Mails.Where(n => n == mail || n.At >= st).OrderByDescending(n => n.Id).Select(n => MailData(w, n)).ToList(), ["ac"] = box.Mails.Count };
        });
        // em/3 {uuid} deletes one mail of my box; em/4 all of them.
        s.On("em", "3", r =>
        {
            if (r.User == null) return Account.NoUser();
            r.User.Mails.RemoveAll(n => n.Uuid == r.S("uuid"));
            return J.Ok();
        });
        s.On("em", "4", r =>
        {
            if (r.User == null) return Account.NoUser();
            r.User.Mails.Clear();
            return J.Ok();
        });
    }

    private static J MailData(World w, Note n) => new J
    {
        ["uuid"] = n.Uuid, ["u"] = n.To, ["tu"] = n.From, ["tn"] = Num.B64(w.User(n.From)?.Nick ?? ""), ["em"] = Num.B64(n.Text), ["g_c"] = n.At,
    };

    /// <summary>A notice channel: gt 1 the newest 20, 2 those after st, 3 the 20 before st.</summary>
    private static J Channel(World w, Player p, string ch, string gt, string st)
    {
        DateTime at = DateParse(st);
        IEnumerable<Note> list = w.Posts.Where(n => n.Kind == ch).OrderByDescending(n => n.Id);
        if (ch == "7") list = list.Where(n => n.From == p.Id || p.Friends.Contains(n.From));
        list = Page(list, n => n.At, gt, at, PAGE);
        return new J { ["rm"] = "0", ["nd"] = list.Select(n => new J { ["uuid"] = n.Uuid, ["u"] = n.From, ["n"] = Num.B64(w.User(n.From)?.Nick ?? ""),
            ["nm"] = Num.B64(n.Text), ["t"] = n.Kind, ["g_c"] = n.At }).ToList(), ["lt"] = DateTime.Now };
    }

    /// <summary>A page of len numbered entries from first: rm "0", or "1" with dir (l, r, lr) at an end of the list.</summary>
    private static J Pages(int first, int len, List<(int num, J card)> all)
    {
        int min = all.Count > 0 ? all.Min(e => e.num) : 0, max = all.Count > 0 ? all.Max(e => e.num) : 0;
        bool atMin = first <= min, atMax = first + len > max;
        J reply = J.Rm(atMin || atMax ? "1" : "0");
        if (atMin || atMax) reply["dir"] = atMin && atMax ? "lr" : atMin ? "l" : "r";
        reply["d"] = all.Where(e => e.num >= first && e.num < first + len).Select(e => e.card).ToList();
        reply["idi"] = min;
        reply["idm"] = max;
        return reply;
    }

    /// <summary>A page of a list, newest first: gt 1 the newest len, 2 all those after from, 3 the len before from.</summary>
    public static IEnumerable<T> Page<T>(IEnumerable<T> list, Func<T, DateTime> at, string gt, DateTime from, int len) =>
        gt == "2" ? list.Where(x => at(x) > from) : gt == "3" ? list.Where(x => at(x) < from).Take(len) : list.Take(len);

    public static DateTime DateParse(string s) =>
        DateTime.TryParse(s, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime d) ? d : DateTime.MinValue;
}
