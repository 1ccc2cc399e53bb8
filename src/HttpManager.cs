using System;
using System.Collections;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Talks to the game server. Each request is a form POST to theURL/name; the answer is JSON
/// {code, msg, data}: code 0 is success, and data carries the player's numbers under the names of
/// the fields below, so it is copied straight into them.
/// </summary>
public class HttpManager : MonoBehaviour
{
    /// <summary>
    /// These are found in Start on the object tagged GameManager and stay null until then.
    /// </summary>
    private CanvasManager canvasManager;
    private SoundManager soundManager;
    private TaskManager taskManager;
    private DailySignManager dailySignManager;
    private RedpaperManager redpaperManager;
    private WithdrawalRecordMgr withdrawalRecordMgr;

    /// <summary>
    /// 服务器地址，由安卓端传入
    /// </summary>
    public string theURL;
    public int logintype;//0游客 1微信

    public string account, password, username, thenickname, passwordagain, email;
    public string gametime;//开始游戏时间
    public int tasknub;//领取的任务序号

    /// <summary>
    /// 用户数据
    /// </summary>
    public int totalredtips, gk, scoreall, scoregoal, surturntable, slotredtips, signcount, underagetype;
    /// <summary>
    /// Newtonsoft's PopulateObject replaces arrays rather than filling them in place, so these
    /// lengths only hold until an answer carries the field.
    /// </summary>
    public int[] suramount = new int[3];
    /// <summary>
    /// Only the type 5 reward callback changes this value, lowering it by one.
    /// </summary>
    public int surredgk;//剩余通关红包，只由游戏计数
    public int redtips;//本次奖励

    /// <summary>
    /// 提现记录
    /// </summary>
    public int recordnub;
    public string[] addtime = new string[0];
    public string[] withdrawalprice = new string[0];

    /// <summary>
    /// 任务
    /// </summary>
    public string[] tasktitle_daily = new string[4], tasktitle_achieve = new string[6];
    public int[] taskfinish_daily = new int[4], tasktotal_daily = new int[4], taskisfinish_daily = new int[4];
    public int[] taskfinish_achieve = new int[6], tasktotal_achieve = new int[6], taskisfinish_achieve = new int[6];

    /// <summary>
    /// JsonProperty lets PopulateObject write this private field from data.token, and every later
    /// Send posts it.
    /// </summary>
    [JsonProperty] private string token;

    void Start()
    {
        canvasManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<CanvasManager>();
        soundManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<SoundManager>();
        taskManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<TaskManager>();
        dailySignManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<DailySignManager>();
        redpaperManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<RedpaperManager>();
        withdrawalRecordMgr = GameObject.FindGameObjectWithTag("GameManager").GetComponent<WithdrawalRecordMgr>();
    }

    public void Login()
    {
        // Only this login path passes false, so only it goes through CanvasManager.LoginSuccess
        // instead of WXLoginSuccess.
        Post("Login", answer => LoginSuccess(answer, false), "account", account, "password", password);
    }

    public void Register()
    {
        // Registering does not log in; it shows the server's message and returns to the login
        // screen.
        Post("Register", answer =>
        {
            AndroidMgr.ShowAndroidMessage((string)answer["msg"]);
            canvasManager.ToLogin();
        }, "username", username, "thenickname", thenickname, "password", password, "passwordagain", passwordagain, "email", email);
    }

    /// <summary>
    /// 微信登录按钮
    /// </summary>
    public void LoginToAndroidid()
    {
        // This method and the next two send the same device id and all end in LoginSuccess with wx
        // true; they differ only in the endpoint.
        Post("LoginToAndroidid", answer => LoginSuccess(answer, true), "androidid", SystemInfo.deviceUniqueIdentifier);
    }

    /// <summary>
    /// 老玩家自动登录
    /// </summary>
    public void WXLogin()
    {
        Post("WXLogin", answer => LoginSuccess(answer, true), "androidid", SystemInfo.deviceUniqueIdentifier);
    }

    public void VisitorsLogin()
    {
        Post("VisitorsLogin", answer => LoginSuccess(answer, true), "androidid", SystemInfo.deviceUniqueIdentifier);
    }

    /// <summary>
    /// Send has already copied the data into the fields by now, so underagetype holds this answer's
    /// value. The anti-addiction title and content come straight from the answer because no field
    /// holds them.
    /// </summary>
    void LoginSuccess(JObject answer, bool wx)
    {
        if (wx)
        {
            canvasManager.WXLoginSuccess();
        }
        else
        {
            canvasManager.LoginSuccess();
        }
        canvasManager.UpdateUserData();
        if (underagetype == 1)
        {
            canvasManager.FCM_Open((string)answer["data"]["fcmtitle"], (string)answer["data"]["fcmcontent"]);
        }
    }

    /// <summary>
    /// 上传通关
    /// </summary>
    public void Addbdguankatwo(int score)
    {
        Post("Addbdguankatwo", answer => canvasManager.GameOver(), "score", score.ToString(), "gametime", gametime);
    }

    /// <summary>
    /// 上传连消
    /// </summary>
    public void AddBdpopLogtwo(int lianxiao)
    {
        Post("AddBdpopLogtwo", answer => canvasManager.ToLianXiao(), "lianxiao", lianxiao.ToString());
    }

    /// <summary>
    /// 领取奖励，type为gameManager.rewardtype
    /// </summary>
    public void AddBdorderListtwo(int type)
    {
        // redtips has just been filled from this answer's data, so type 1, type 4 or type 8 shows
        // the reward from this claim. The shared refresh and sound come before the type-specific
        // step.
        Post("AddBdorderListtwo", answer =>
        {
            if (type == 5)
            {
                surredgk -= 1;//通关红包少一个
            }
            canvasManager.UpdateUserData();
            soundManager.Audio_Reward();
            switch (type)
            {
                case 1:
                    canvasManager.ToGetBubbleReward(redtips);
                    break;
                case 2:
                    dailySignManager.UpdateSign();
                    break;
                case 3:
                    redpaperManager.StartTurntable();
                    break;
                case 4:
                    canvasManager.TipsBox(string.Format("+{0}红包券", redtips));
                    break;
                case 5:
                    canvasManager.CloseGameOver();
                    break;
                case 6:
                case 7:
                    // Task claims send a second request so the task lists are redrawn from fresh
                    // data.
                    GetTasklist();
                    break;
                case 8:
                    canvasManager.ToGetLianXiaoReward(redtips);
                    break;
            }
        }, "type", type.ToString(), "tasknub", tasknub.ToString());
    }

    /// <summary>
    /// 提现
    /// </summary>
    public void Tixian(float withdrawalmoney)
    {
        // The invariant culture sends 0.3 as "0.3" whatever the device locale is.
        Post("Tixian", answer =>
        {
            AndroidMgr.ShowAndroidMessage((string)answer["msg"]);
            canvasManager.UpdateUserData();
        }, "withdrawalmoney", withdrawalmoney.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    public void GetTasklist()
    {
        Post("GetTasklist", answer =>
        {
            taskManager.UpdateDailyTask();
            taskManager.UpdateSuccessTask();
        });
    }

    /// <summary>
    /// fields holds name and value pairs in turn. For example, "score", "120", "gametime", t adds
    /// two form fields after the token.
    /// </summary>
    void Post(string name, Action<JObject> success, params string[] fields)
    {
        StartCoroutine(Send(name, success, fields));
    }

    IEnumerator Send(string name, Action<JObject> success, string[] fields)
    {
        canvasManager.OpenLoading();
        WWWForm form = new WWWForm();
        // The token is added to every form, including the login ones.
        form.AddField("token", token);
        for (int i = 0; i < fields.Length; i += 2)
        {
            form.AddField(fields[i], fields[i + 1]);
        }
        // Every request starts a coroutine with Send, so a web request never blocks the frame.
        // Send shows the loading screen, posts the form, and closes the loading screen once the
        // answer arrives. Its checks run in a fixed order: a failed connection or a nonzero code
        // shows a message and stops, so no fields change and no callback runs. Otherwise the
        // answer's data object is copied into the public fields, the withdrawal records are
        // refreshed, and the request's own callback runs last. That callback passes control back
        // to CanvasManager, TaskManager, DailySignManager or RedpaperManager. Start must have run
        // before the first request, because Send uses canvasManager.
        using (UnityWebRequest www = UnityWebRequest.Post(theURL.TrimEnd('/') + "/" + name, form))
        {
            yield return www.SendWebRequest();
            canvasManager.CloseLoading();
            if (www.result != UnityWebRequest.Result.Success)
            {
                AndroidMgr.ShowAndroidMessage("网络连接失败，请稍后再试");
                yield break;
            }
            JObject answer = JObject.Parse(www.downloadHandler.text);
            if ((int)answer["code"] != 0)
            {
                AndroidMgr.ShowAndroidMessage((string)answer["msg"]);
                yield break;
            }
            // Answers without a data object skip both the copy and the record refresh, but still
            // reach the callback.
            if (answer["data"] is JObject data)
            {
                JsonConvert.PopulateObject(data.ToString(), this);
                withdrawalRecordMgr.StartUpdateRecord();
            }
            success(answer);
        }
    }
}
