// Stand-in for the game server, which can't be had here: an HttpListener on 127.0.0.1 that keeps
// accounts in memory and answers the game's form POSTs (/Login, /Tixian, ...) with JSON
// {code, msg, data}; code 0 is success, data the player's numbers under HttpManager's field names.
// Start: dotnet run --project stubs/GameServer -- PORT [--minors]   (--minors: every player is a minor)
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

public class GameServer
{
    class Account
    {
        public string Name, Nickname, Password, Email, Token, Today = "", LastSign = "";
        public bool Visitor;
        public int Coupons, Levels, Score, Signs, Spins, Streaks, Rewards, Withdrawals, PapersClaimed, SlotCoupons;
        public int DayLevels, DayStreaks, DaySigns, DayRewards;
        public int[] AmountsLeft = { 1, 1, 2 };
        public bool[] DailyClaimed = new bool[4], AchieveClaimed = new bool[6];
        public List<string> Times = new List<string>(), Prices = new List<string>();
    }

    static readonly string[] DailyTitles = { "通关1关", "完成1次连消", "签到1次", "领取3次红包" };
    static readonly int[] DailyTotals = { 1, 1, 1, 3 };
    static readonly string[] AchieveTitles = { "累计通关5关", "累计通关20关", "累计连消10次", "累计签到7天", "累计领取50次红包", "完成1次提现" };
    static readonly int[] AchieveTotals = { 5, 20, 10, 7, 50, 1 };
    static readonly float[] CountedAmounts = { 0.3f, 0.5f, 1f };
    static readonly int[] Targets = { 750, 1550, 2400, 3300, 4300, 5400 };
    static readonly string[] PlayerRequests = { "Addbdguankatwo", "AddBdpopLogtwo", "AddBdorderListtwo", "Tixian", "GetTasklist" };
    const int SpinsADay = 3;

    readonly HttpListener listener = new HttpListener();
    readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
    readonly Random random = new Random();
    readonly bool minors;

    public GameServer(int port, bool minors = false)
    {
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        this.minors = minors;
    }

    public static void Main(string[] args)
    {
        new GameServer(int.Parse(args[0]), args.Contains("--minors")).Start();
        Console.WriteLine($"game server on http://127.0.0.1:{args[0]}");
        Thread.Sleep(Timeout.Infinite);
    }

    public void Start()
    {
        listener.Start();
        Task.Run(Serve);
    }

    public void Stop() => listener.Close();

    async Task Serve()
    {
        while (true)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); }
            catch (Exception) { return; }
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            string reply;
            lock (accounts) reply = Handle(context.Request.Url.AbsolutePath.Trim('/'), HttpUtility.ParseQueryString(body));
            if (reply == null) context.Response.StatusCode = 404;
            byte[] bytes = Encoding.UTF8.GetBytes(reply ?? "");
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.OutputStream.Write(bytes);
            context.Response.Close();
        }
    }

    string Handle(string request, NameValueCollection form)
    {
        switch (request)
        {
            case "Register": return Register(form);
            case "Login":
                accounts.TryGetValue("user:" + form["account"], out Account user);
                if (user == null) return Refuse("账号不存在");
                if (string.IsNullOrEmpty(form["password"]) || form["password"] != user.Password) return Refuse("密码错误");
                return LoggedIn(user);
            case "LoginToAndroidid":
            case "WXLogin":
            case "VisitorsLogin":
                string device = form["androidid"];
                if (string.IsNullOrEmpty(device)) return Refuse("无法获取设备号");
                bool visitor = request == "VisitorsLogin";
                string key = (visitor ? "visitor:" : "device:") + device;
                if (!accounts.TryGetValue(key, out Account player))
                    accounts[key] = player = new Account { Name = key, Visitor = visitor };
                return LoggedIn(player);
        }
        if (!PlayerRequests.Contains(request)) return null;
        Account a = accounts.Values.FirstOrDefault(x => x.Token != null && x.Token == form["token"]);
        if (a == null) return Refuse("请先登录");
        NewDay(a);
        switch (request)
        {
            case "Addbdguankatwo":
                a.Levels++;
                a.DayLevels++;
                int.TryParse(form["score"], out a.Score);
                return Answer("通关成功", a);
            case "AddBdpopLogtwo":
                a.Streaks++;
                a.DayStreaks++;
                return Answer("连消" + form["lianxiao"], a);
            case "AddBdorderListtwo": return AddBdorderListtwo(a, form);
            case "Tixian": return Tixian(a, form);
            default: return Answer("", a);
        }
    }

    string Register(NameValueCollection form)
    {
        string[] fields = { "username", "thenickname", "password", "passwordagain", "email" };
        if (fields.Any(f => string.IsNullOrWhiteSpace(form[f]))) return Refuse("请填写完整的注册信息");
        if (form["password"] != form["passwordagain"]) return Refuse("两次输入的密码不一致");
        if (accounts.ContainsKey("user:" + form["username"])) return Refuse("该账号已被注册");
        accounts["user:" + form["username"]] = new Account
        {
            Name = form["username"], Nickname = form["thenickname"], Password = form["password"], Email = form["email"]
        };
        return Answer("注册成功，请登录", null);
    }

    string LoggedIn(Account a)
    {
        a.Token = Guid.NewGuid().ToString("N");
        NewDay(a);
        return Answer("登录成功", a);
    }

    void NewDay(Account a)
    {
        string today = DateTime.Now.ToString("yyyy-MM-dd");
        if (a.Today == today) return;
        a.Today = today;
        a.DayLevels = a.DayStreaks = a.DaySigns = a.DayRewards = 0;
        a.DailyClaimed = new bool[4];
        a.Spins = SpinsADay;
    }

    string AddBdorderListtwo(Account a, NameValueCollection form)
    {
        int.TryParse(form["type"], out int type);
        int.TryParse(form["tasknub"], out int task);
        int coupons;
        switch (type)
        {
            case 1:
            case 8:
                coupons = random.Next(10, 100);
                break;
            case 2:
                if (a.LastSign == a.Today) return Refuse("今日已签到");
                a.LastSign = a.Today;
                a.Signs++;
                a.DaySigns++;
                coupons = 1000;
                break;
            case 3:
                if (a.Spins <= 0) return Refuse("今日转盘次数已用完");
                a.Spins--;
                coupons = random.Next(300, 1001);
                break;
            case 4:
                coupons = random.Next(500, 1501);
                break;
            case 5:
                if (a.PapersClaimed >= a.Levels) return Refuse("当前无红包");
                a.PapersClaimed++;
                coupons = random.Next(500, 1501);
                break;
            case 6:
                if (task < 0 || task >= 4 || TaskState(DailyDone(a), DailyTotals, a.DailyClaimed, task) != 2) return Refuse("任务尚未完成");
                a.DailyClaimed[task] = true;
                coupons = random.Next(300, 801);
                break;
            case 7:
                if (task < 0 || task >= 6 || TaskState(AchieveDone(a), AchieveTotals, a.AchieveClaimed, task) != 2) return Refuse("任务尚未完成");
                a.AchieveClaimed[task] = true;
                coupons = random.Next(1000, 3001);
                break;
            default:
                return Refuse("未知的奖励");
        }
        a.Coupons += coupons;
        a.Rewards++;
        a.DayRewards++;
        return Answer("领取成功", a, coupons);
    }

    string Tixian(Account a, NameValueCollection form)
    {
        if (!float.TryParse(form["withdrawalmoney"], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float money) || money <= 0)
            return Refuse("请选择提现金额");
        int coupons = (int)Math.Round(money * 10000);
        int counted = Array.IndexOf(CountedAmounts, money);
        if (a.Coupons < coupons) return Refuse("余额不足");
        if (counted >= 0 && a.AmountsLeft[counted] <= 0) return Refuse("该金额提现次数已用完");
        if (counted >= 0) a.AmountsLeft[counted]--;
        a.Coupons -= coupons;
        a.Withdrawals++;
        a.Times.Add(DateTime.Now.ToString("yyyy-MM-dd HH:mm"));
        a.Prices.Add(money.ToString(System.Globalization.CultureInfo.InvariantCulture) + "元");
        return Answer("提现申请已提交", a);
    }

    int[] DailyDone(Account a) => new[] { a.DayLevels, a.DayStreaks, a.DaySigns, a.DayRewards };
    int[] AchieveDone(Account a) => new[] { a.Levels, a.Levels, a.Streaks, a.Signs, a.Rewards, a.Withdrawals };

    /// <summary>1 under way, 2 reached, 3 claimed.</summary>
    static int TaskState(int[] done, int[] totals, bool[] claimed, int i) => claimed[i] ? 3 : done[i] >= totals[i] ? 2 : 1;

    static int Target(int level) => level <= 6 ? Targets[level - 1] : 5400 + 1200 * (level - 6);

    static string Refuse(string msg) => JsonSerializer.Serialize(new { code = 1, msg });

    string Answer(string msg, Account a, int redtips = 0)
    {
        if (a == null) return JsonSerializer.Serialize(new { code = 0, msg });
        int[] daily = DailyDone(a), achieve = AchieveDone(a);
        var data = new
        {
            token = a.Token,
            totalredtips = a.Coupons,
            gk = a.Levels + 1,
            scoreall = a.Score,
            scoregoal = Target(a.Levels + 1),
            surturntable = a.Spins,
            slotredtips = a.SlotCoupons,
            suramount = a.AmountsLeft,
            signcount = a.Signs == 0 ? 0 : (a.Signs - 1) % 7 + 1,
            underagetype = minors ? 1 : 0,
            fcmtitle = "防沉迷提示",
            fcmcontent = "您是未成年人，每日游戏时间受到限制，请合理安排游戏时间。",
            redtips,
            recordnub = a.Times.Count,
            addtime = a.Times,
            withdrawalprice = a.Prices,
            tasktitle_daily = DailyTitles,
            taskfinish_daily = daily.Select((d, i) => Math.Min(d, DailyTotals[i])),
            tasktotal_daily = DailyTotals,
            taskisfinish_daily = daily.Select((d, i) => TaskState(daily, DailyTotals, a.DailyClaimed, i)),
            tasktitle_achieve = AchieveTitles,
            taskfinish_achieve = achieve.Select((d, i) => Math.Min(d, AchieveTotals[i])),
            tasktotal_achieve = AchieveTotals,
            taskisfinish_achieve = achieve.Select((d, i) => TaskState(achieve, AchieveTotals, a.AchieveClaimed, i)),
        };
        return JsonSerializer.Serialize(new { code = 0, msg, data });
    }
}
