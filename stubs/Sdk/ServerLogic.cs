// Stand-in for the game server behind ServerLogic: player names, mailboxes, the endless rank and its
// seasons, redeem codes. It keeps them in a file beside the player's preferences (their file + ".server"),
// read when it starts and written on each change; with preferences in memory (tests) it keeps them in
// memory. Nothing goes over the network. A call
// answers at once through its success or fail callback with "<code>|<payload>": code 1 and a JSON
// payload computed from that state on success; on a wrong input a negative code and the reason
// (-10 name taken, -11 name malformed, -1 anything else: no user id, unknown mail id or code, ...).
// A new ServerLogic is a new server, in memory (a test may set Instance to one).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using LitJson;

public class ServerLogic
{
    static readonly string[] Surnames = { "王", "李", "张", "刘", "陈", "杨", "赵", "黄" };
    static readonly string[] GivenNames = { "小明", "铁柱", "晓雪", "子龙", "飞虎", "无忌", "雨涵", "大壮" };
    static readonly JsonSerializerOptions StateOptions = new JsonSerializerOptions { IncludeFields = true };
    public static ServerLogic Instance = Start(UnityEngine.PlayerPrefs.FilePath == null ? null : UnityEngine.PlayerPrefs.FilePath + ".server");

    // 客户端缓存的最近一次返回
    [JsonIgnore] public string serviceUserData;
    [JsonIgnore] public string serviceMailData;
    [JsonIgnore] public string serviceUpdateRankData;
    [JsonIgnore] public string serviceBigWheelData;
    [JsonIgnore] public string serviceActiveData;

    class Award
    {
        public int Type;
        public int ExtraData;
        public int Amount;

        public Award()
        {
        }

        public Award(Item_Type type, int amount)
        {
            Type = (int)type;
            Amount = amount;
        }
    }

    class Mail
    {
        public int EmailID;
        public string SendID;
        public string ReceiveID;
        public string Title;
        public string Content;
        public Award[] MultipleItem;
        public DateTime SendTime;
    }

    class Season
    {
        public int SeasonID;
        public DateTime StartTime;
        public DateTime EndTime;
        public List<RankBean> Ranklist;
        public RankBean myRank;
    }

    const string RankType = "EndlessType";
    const int RankListSize = 20;
    const int SeasonDays = 7;
    const int RivalCount = 12;

    readonly Random random = new Random(1);
    string file; // 保存状态的文件，null 只在内存中
    [JsonInclude] Dictionary<string, string> names = new Dictionary<string, string>(); // uid -> 名字
    [JsonInclude] Dictionary<string, List<Mail>> mailboxes = new Dictionary<string, List<Mail>>();
    [JsonInclude] Dictionary<string, Award[]> redeemCodes = new Dictionary<string, Award[]>();
    [JsonInclude] int nextUserId = 10001;
    [JsonInclude] int nextMailId = 1;

    [JsonInclude] Season season = new Season();
    [JsonInclude] Season lastSeason;
    [JsonInclude] Dictionary<string, RankBean> scores = new Dictionary<string, RankBean>(); // 本赛季 uid -> 分数
    [JsonInclude] Dictionary<string, RankBean> lastScores;

    public ServerLogic()
    {
        for (int i = 0; i < RivalCount; i++)
        {
            names["r" + i] = NewName();
        }
        season.SeasonID = 1;
        season.StartTime = DateTime.Today;
        season.EndTime = season.StartTime.AddDays(SeasonDays);
        ScoreRivals();
        redeemCodes["ZOMBIE666"] = new Award[] { new Award(Item_Type.Gem, 100) };
    }

    /// <summary>启动服务器：状态从文件读出（没有文件则是新服务器），之后每次改动都写回；file 为 null 时只在内存中</summary>
    public static ServerLogic Start(string file)
    {
        bool kept = file != null && File.Exists(file);
        ServerLogic server = kept ? JsonSerializer.Deserialize<ServerLogic>(File.ReadAllText(file), StateOptions) : new ServerLogic();
        server.file = file;
        if (!kept) server.Save();
        return server;
    }

    void Save()
    {
        if (file != null)
        {
            File.WriteAllText(file, JsonSerializer.Serialize(this, StateOptions));
        }
    }

    static void Answer(Action<string> callback, int code, string payload)
    {
        if (callback != null)
        {
            callback(code + "|" + payload);
        }
    }

    string NewName()
    {
        for (int tries = 0; ; tries++)
        {
            string name = Surnames[random.Next(Surnames.Length)] + GivenNames[random.Next(GivenNames.Length)];
            if (tries > 20)
            {
                name += random.Next(100);
            }
            if (!names.ContainsValue(name))
            {
                return name;
            }
        }
    }

    public void GetRndName(Action<string> success, Action<string> fail, bool refresh = false)
    {
        List<string> rnd = new List<string>();
        while (rnd.Count < 5)
        {
            string name = NewName();
            if (!rnd.Contains(name)) rnd.Add(name);
        }
        Dictionary<string, List<string>> payload = new Dictionary<string, List<string>>();
        payload["u_name"] = rnd;
        Answer(success, 1, JsonMapper.ToJson(payload));
    }

    public void Regist(string userName, string password, Action<string> success, Action<string> fail)
    {
        if (string.IsNullOrEmpty(userName) || userName.Length > 8 || userName.Contains(" ") || userName.All(char.IsDigit))
        {
            Answer(fail, -11, "malformed name");
        }
        else if (names.ContainsValue(userName))
        {
            Answer(fail, -10, "name taken");
        }
        else
        {
            string uid = (nextUserId++).ToString();
            names[uid] = userName;
            Save();
            Dictionary<string, string> user = new Dictionary<string, string>();
            user["u_id"] = uid;
            user["u_name"] = userName;
            Answer(success, 1, JsonMapper.ToJson(user));
        }
    }

    List<Mail> Mailbox(string uid)
    {
        List<Mail> box;
        if (!mailboxes.TryGetValue(uid, out box))
        {
            box = new List<Mail>();
            box.Add(NewMail(uid, "欢迎来到游戏", "欢迎指挥官！在设置里输入兑换码 ZOMBIE666 可领取100水晶。", new Award[0], DateTime.Now.AddDays(-2)));
            box.Add(NewMail(uid, "开服奖励", "送上5000金币，祝您作战顺利。", new Award[] { new Award(Item_Type.Gold, 5000) }, DateTime.Now.AddHours(-3)));
            box.Add(NewMail(uid, "新手补给", "金币和水晶各一份。", new Award[] { new Award(Item_Type.Gold, 2000), new Award(Item_Type.Gem, 50) }, DateTime.Now.AddMinutes(-10)));
            mailboxes[uid] = box;
            Save();
        }
        return box;
    }

    Mail NewMail(string uid, string title, string content, Award[] items, DateTime sendTime)
    {
        Mail mail = new Mail();
        mail.EmailID = nextMailId++;
        mail.SendID = "系统";
        mail.ReceiveID = uid;
        mail.Title = title;
        mail.Content = content;
        mail.MultipleItem = items;
        mail.SendTime = sendTime;
        return mail;
    }

    public void GetMailLst(string uid, Action<string> success, Action<string> fail)
    {
        if (string.IsNullOrEmpty(uid))
        {
            Answer(fail, -1, "no user");
            return;
        }
        Answer(success, 1, JsonMapper.ToJson(Mailbox(uid)));
    }

    /// <summary>删除邮件，ids: "1;2;"</summary>
    public void DeleteMail(string uid, string ids, Action<string> success, Action<string> fail)
    {
        RemoveMails(uid, ids, success, fail);
    }

    /// <summary>领取邮件附件（领取后邮件删除），ids: "1;2;"，成功返回 "1|1;2"</summary>
    public void AcceptMailAward(string uid, string ids, Action<string> success, Action<string> fail)
    {
        RemoveMails(uid, ids, success, fail);
    }

    void RemoveMails(string uid, string ids, Action<string> success, Action<string> fail)
    {
        if (string.IsNullOrEmpty(uid))
        {
            Answer(fail, -1, "no user");
            return;
        }
        List<Mail> box = Mailbox(uid);
        List<Mail> found = new List<Mail>();
        foreach (string id in (ids ?? string.Empty).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
        {
            Mail mail = box.Find(m => m.EmailID.ToString() == id);
            if (mail == null)
            {
                Answer(fail, -1, "unknown mail " + id);
                return;
            }
            found.Add(mail);
        }
        box.RemoveAll(found.Contains);
        Save();
        Answer(success, 1, string.Join(";", found.Select(m => m.EmailID.ToString()).ToArray()));
    }

    /// <summary>赛季到期则结算：本赛季成为上赛季，新赛季从零开始</summary>
    void CheckSeason()
    {
        while (DateTime.Now >= season.EndTime)
        {
            lastSeason = season;
            lastScores = scores;
            season = new Season();
            season.SeasonID = lastSeason.SeasonID + 1;
            season.StartTime = lastSeason.EndTime;
            season.EndTime = season.StartTime.AddDays(SeasonDays);
            scores = new Dictionary<string, RankBean>();
            ScoreRivals();
            Save();
        }
    }

    /// <summary>其他玩家（服务器上的对手）本赛季的分数</summary>
    void ScoreRivals()
    {
        for (int i = 0; i < RivalCount; i++)
        {
            string uid = "r" + i;
            scores[uid] = new RankBean(0, uid, names[uid], (RivalCount - i) * 400 + random.Next(400), string.Empty);
        }
    }

    /// <summary>排名：分数从高到低，_id 为名次；不在榜上的玩家名次为0</summary>
    static Season Ranked(Season info, Dictionary<string, RankBean> table, string uid)
    {
        List<RankBean> ranked = table.Values.OrderByDescending(b => b._score).ToList();
        Season result = new Season();
        result.SeasonID = info.SeasonID;
        result.StartTime = info.StartTime;
        result.EndTime = info.EndTime;
        result.Ranklist = new List<RankBean>();
        result.myRank = new RankBean(0, uid, string.Empty, 0, string.Empty);
        for (int i = 0; i < ranked.Count; i++)
        {
            RankBean b = ranked[i];
            RankBean bean = new RankBean(i + 1, b._uid, b._uname, b._score, b._heroandweapon);
            if (i < RankListSize) result.Ranklist.Add(bean);
            if (b._uid == uid) result.myRank = bean;
        }
        return result;
    }

    public void UpdateRankInfo(RankBean rankBean, Action<string> success, Action<string> fail, bool force)
    {
        CheckSeason();
        if (rankBean == null || string.IsNullOrEmpty(rankBean._uid))
        {
            Answer(fail, -1, "no user");
            return;
        }
        RankBean old;
        if (force || !scores.TryGetValue(rankBean._uid, out old) || rankBean._score > old._score)
        {
            scores[rankBean._uid] = new RankBean(0, rankBean._uid, rankBean._uname, rankBean._score, rankBean._heroandweapon);
            Save();
        }
        Answer(success, 1, JsonMapper.ToJson(Ranked(season, scores, rankBean._uid).myRank));
    }

    /// <summary>返回 {"EndlessType":{"season":{...},"lastSeason":{...}或null}}</summary>
    public void GetRankSeasonInfo(string uid, Action<string> success, Action<string> fail)
    {
        CheckSeason();
        if (string.IsNullOrEmpty(uid))
        {
            Answer(fail, -1, "no user");
            return;
        }
        Dictionary<string, Season> info = new Dictionary<string, Season>();
        info["season"] = Ranked(season, scores, uid);
        info["lastSeason"] = lastSeason == null ? null : Ranked(lastSeason, lastScores, uid);
        Dictionary<string, Dictionary<string, Season>> payload = new Dictionary<string, Dictionary<string, Season>>();
        payload[RankType] = info;
        Answer(success, 1, JsonMapper.ToJson(payload));
    }

    /// <summary>兑换码：每个码只能兑换一次，返回奖励列表</summary>
    public void GetRedeemCode(string code, Action<string> success, Action<string> fail)
    {
        Award[] awards;
        if (code == null || !redeemCodes.TryGetValue(code.ToUpper(), out awards))
        {
            Answer(fail, -1, "unknown code");
            return;
        }
        redeemCodes.Remove(code.ToUpper());
        Save();
        Answer(success, 1, JsonMapper.ToJson(awards));
    }

    /// <summary>本赛季的时间</summary>
    public void GetPKInfo(Action<string> success, Action<string> fail)
    {
        CheckSeason();
        Season info = new Season();
        info.SeasonID = season.SeasonID;
        info.StartTime = season.StartTime;
        info.EndTime = season.EndTime;
        Answer(success, 1, JsonMapper.ToJson(info));
    }

    /// <summary>运营活动列表：服务器上没有活动</summary>
    public void GetActivityCenterInfo(Action<string> success, Action<string> fail)
    {
        Answer(success, 1, "[]");
    }
}
