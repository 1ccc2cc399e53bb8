/*
 * Drives the game's UI by switching canvases on and off, in response to button handlers and to
 * calls from the other managers found on the object tagged GameManager. Start hides most panels
 * and shows the enter and awake screens. Login callbacks then go through HttpManager, and its
 * success paths call back here to open the game canvas and start GameManager. Score, level,
 * red-paper and withdrawal counts are copied from HttpManager fields into Text components, and the
 * wallet, task, sign, turntable, slot and bubble panels open and close through paired methods. The
 * agreement screens hold the user back through the shared cantonext flag, and Update hides a timed
 * tips box.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CanvasManager : MonoBehaviour
{
    /// <summary>
    /// References to sibling components on the GameManager-tagged object. They are resolved in
    /// Start, so the public handlers rely on Start having run first.
    /// </summary>
    private RedpaperManager redpaperManager;
    private GameManager gameManager;
    private HttpManager httpManager;
    private DailySignManager dailySignManager;
    private GuideManager guideManager;
    private SoundManager soundManager;

    /// <summary>
    /// 界面
    /// </summary>
    public GameObject canvas_login;
    public GameObject canvas_register;
    public GameObject canvas_game;
    public GameObject canvas_mywallet;
    public GameObject canvas_withdrawalrecord;
    public GameObject canvas_task;
    public GameObject canvas_dailysign;
    public GameObject canvas_turntable;
    public GameObject canvas_slot;
    public GameObject canvas_previouswin;
    public GameObject canvas_slotrule;
    public GameObject canvas_enter;
    public GameObject canvas_gamesuccess;
    public GameObject canvas_gameover;
    public GameObject canvas_setup;
    public GameObject canvas_useragreement;
    public GameObject canvas_privacy;
    public GameObject canvas_aboutus;
    public GameObject canvas_privacy_open;
    public GameObject canvas_useragreement_open;
    public GameObject canvas_shelter;
    public GameObject canvas_dailytask;
    public GameObject canvas_successtask;
    public GameObject canvas_bubble;
    public GameObject canvas_bubblereward;

    public GameObject canvas_fcm;
    public GameObject canvas_awake;
    public GameObject canvas_lianxiao;

    /// <summary>
    /// 加载
    /// </summary>
    public GameObject canvas_loading;

    /// <summary>
    /// 登录账号输入
    /// </summary>
    public InputField account_login;
    public InputField password_login;

    /// <summary>
    /// 注册账号输入
    /// </summary>
    public InputField account_register;
    public InputField password_register;
    public InputField passwordagain_register;
    public InputField email_register;

    /// <summary>
    /// 游戏结束得分
    /// </summary>
    public GameObject gameoverscore;

    /// <summary>
    /// TipsBox shows this box and sets the timer. Update counts tipsshowtime down while isshowtips
    /// is set, and hides the box once the timer drops below zero.
    /// </summary>
    public GameObject tipsbox;
    private float tipsshowtime;
    private bool isshowtips;

    /// <summary>
    /// 增加红包得分文本
    /// </summary>
    public Text addredpapertext;

    /// <summary>
    /// 得分条
    /// </summary>
    public Image score_slider;
    /// <summary>
    /// Selected withdrawal amount in yuan. A value of 0 means no amount has been chosen, and
    /// ToWithdrawalRight rejects it. It starts at 0.3 to match button 0, which Start highlights. It
    /// is reset to 0 when the wallet closes or the record screen opens.
    /// </summary>
    private float withdrawalmoney = 0.3f;//提现金额


    /// <summary>
    /// Persisted in PlayerPrefs under the key istheone. 0 means the first-run agreement screens
    /// have not been passed yet; 1 means they have, or that this is a visitor login.
    /// </summary>
    private int istheone;
    /// <summary>
    /// Shared gate for ClosePrivacy, CloseUserAgreement and Iknow. This class only ever sets it to
    /// false, so it becomes true only from outside.
    /// </summary>
    public bool cantonext;
    /// <summary>
    /// Set true in Start. WXLogin goes ahead only while it is true.
    /// </summary>
    public bool ison;
    /// <summary>
    /// Each of these is 0 until its Close method succeeds, then 1. Unlike istheone, they live in
    /// memory only.
    /// </summary>
    private int privacyagreed;
    private int useragreementagreed;

    /// <summary>
    /// 红包个数文本
    /// </summary>
    public Text redpapertext_game;
    public Text redpapertext_wallet;

    /// <summary>
    /// 余额
    /// </summary>
    public Text moneytext;

    /// <summary>
    /// 关卡文本
    /// </summary>
    public Text leveltext;

    /// <summary>
    /// 积分文本
    /// </summary>
    public Text scoretext;

    /// <summary>
    /// 目标积分
    /// </summary>
    public Text scoretargettext;

    /// <summary>
    /// 计算文本
    /// </summary>
    public Text calculationtext;

    /// <summary>
    /// 剩余红包
    /// </summary>
    public Text surredgktext;

    /// <summary>
    /// 转盘
    /// </summary>
    public Text surturntabletext;

    /// <summary>
    /// 老虎机
    /// </summary>
    public Text slotredtips;


    /// <summary>
    /// 红包个数
    /// </summary>
    private int redpaper;

    /// <summary>
    /// 余额
    /// </summary>
    private float money;

    /// <summary>
    /// 关卡
    /// </summary>
    private int level;

    /// <summary>
    /// 得分
    /// </summary>
    private int score;

    /// <summary>
    /// 目标得分
    /// </summary>
    private int scoretarget;

    /// <summary>
    /// 提现红包
    /// </summary>
    public GameObject single;
    public GameObject ten;
    /// <summary>
    /// Digits of the last reward shown. They are kept so CloseBubbleReward can hide the same child
    /// objects that were turned on.
    /// </summary>
    private int singledigit;
    private int tendigit;
    public GameObject withdrawalbtnall;
    /// <summary>
    /// Index of the highlighted child under withdrawalbtnall, starting at 0.
    /// </summary>
    private int withdrawalbtnnub;
 
    public GameObject withdrawalrecordprefab;
    public GameObject withdrawalrecordparent;

    public GameObject previousprefab;
    public GameObject previousparent;

    /// <summary>
    /// Set only when CallBackModifyLoginType receives login type 0.
    /// </summary>
    private bool isvisitor;//是否游客登陆
    /// <summary>
    /// Set before any login request goes out, so JudgeLoginType sends at most one login request.
    /// </summary>
    private bool islogin;//是否登录

    // Start is called before the first frame update
    void Start()
    {
        // Each lookup searches for the GameManager tag again; all six managers are expected on
        // that same object.
        redpaperManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<RedpaperManager>();
        httpManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<HttpManager>();
        gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        dailySignManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<DailySignManager>();
        guideManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GuideManager>();
        soundManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<SoundManager>();

        // Sets the starting visibility at launch, so the state saved in the scene does not matter
        // for the canvases listed here.
        canvas_login.SetActive(false);
        canvas_register.SetActive(false);
        canvas_game.SetActive(false);
        canvas_mywallet.SetActive(false);
        canvas_withdrawalrecord.SetActive(false);
        canvas_task.SetActive(false);
        canvas_dailysign.SetActive(false);
        canvas_turntable.SetActive(false);
        canvas_slot.SetActive(false);
        canvas_previouswin.SetActive(false);
        canvas_slotrule.SetActive(false);
        canvas_enter.SetActive(true);
        canvas_gamesuccess.SetActive(false);
        canvas_gameover.SetActive(false);
        canvas_setup.SetActive(false);
        canvas_useragreement.SetActive(false);
        canvas_useragreement_open.SetActive(false);
        canvas_privacy.SetActive(false);
        canvas_privacy_open.SetActive(false);
        canvas_shelter.SetActive(false);
        canvas_bubble.SetActive(false);
        canvas_bubblereward.SetActive(false);
        canvas_fcm.SetActive(false);
        canvas_awake.SetActive(true);
        canvas_loading.SetActive(false);
        // Starts as accepted, so WXLogin is allowed unless ison is cleared elsewhere.
        ison = true;

        // withdrawalbtnnub is still 0 here, so the first button is highlighted to match the 0.3
        // default amount.
        withdrawalbtnall.transform.GetChild(withdrawalbtnnub).GetComponent<Image>().color = Color.yellow;
    }

    // Update is called once per frame
    void Update()
    {
        // With the 1 second that TipsBox sets, the box hides about one second after it is shown;
        // calling TipsBox again restarts the timer.
        if (isshowtips)
        {
            tipsshowtime -= Time.deltaTime;
            if (tipsshowtime < 0)
            {
                isshowtips = false;
                tipsbox.SetActive(false);
            }
        }
    }

    public void IsFirst()
    {
    }

    /// <summary>
    /// 回调修改登录方式
    /// </summary>
    /// <param name="logintypeandurl"></param>
    public void CallBackModifyLoginType(string logintypeandurl)
    {
        Debug.Log("oncreater调" + logintypeandurl);
        // The argument has the form type,url. The text before the first comma is parsed as the
        // login type and the rest becomes the server URL; for example "0,abc" gives type 0 and URL
        // "abc". With no comma, IndexOf returns -1 and Substring throws; a non-numeric type makes
        // int.Parse throw.
        int index = logintypeandurl.IndexOf(",");
        int logintype = int.Parse(logintypeandurl.Substring(0,index));
        httpManager.theURL = logintypeandurl.Substring(index + 1);
        httpManager.logintype = logintype;
        // Only type 0 marks a visitor. Nothing here clears isvisitor, so any other type leaves it
        // unchanged.
        if (logintype == 0)
        {
            isvisitor = true;
        }
        JudgeLoginType();
    }



    /// <summary>
    /// 判断是否游客登陆
    /// </summary>
    private void JudgeLoginType()
    {
        if (isvisitor == false)
        {
            // Reads the persisted flag and falls back to the in-memory value when the key does not
            // exist yet.
            istheone = PlayerPrefs.GetInt("istheone", istheone);
            Debug.Log(istheone);
            // On first run, only the privacy screen opens and no login is sent; Iknow later stores
            // the flag.
            if (istheone == 0)
            {
                //第一次进入打开
                canvas_privacy_open.gameObject.SetActive(true);
            }
            else
            {
                if (islogin == false)
                {
                    islogin = true;
                    httpManager.WXLogin();
                }
            }
        }
        else
        {
            // Visitors skip the agreement screens, so the flag is stored as passed right away.
            istheone = 1;
            PlayerPrefs.SetInt("istheone", istheone);
            if (islogin == false)
            {
                islogin = true;
                httpManager.VisitorsLogin();
            }

        }
    }

    /// <summary>
    /// 登录
    /// </summary>
    public void Login()
    {

        // HttpManager.Login takes no arguments, so the credentials are handed over through its
        // fields first.
        httpManager.account = account_login.text;
        httpManager.password = password_login.text;
        httpManager.Login();
    }
    /// <summary>
    /// 注册
    /// </summary>
    public void Register()
    {
        // The account text is used as both nickname and username.
        httpManager.thenickname = account_register.text;
        httpManager.username = account_register.text;
        httpManager.password = password_register.text;
        httpManager.passwordagain = passwordagain_register.text;
        httpManager.email = email_register.text;
        httpManager.Register();
    }
    /// <summary>
    /// 微信登录
    /// </summary>
    public void WXLogin()
    {

        // Calls LoginToAndroidid when ison is set; otherwise it only shows an Android message.
        if (ison)
        {
            httpManager.LoginToAndroidid();
        }
        else
        {
            AndroidMgr.ShowAndroidMessage("同意协议后才能登录");
        }
    }

    /// <summary>
    /// 登录成功
    /// </summary>
    public void LoginSuccess()
    {
        // Writes the credentials held by HttpManager back into the login fields, then switches to
        // the game canvas, starts the game and plays the background music. WXLoginSuccess does the
        // same switch without touching the fields.
        account_login.text = httpManager.account;
        password_login.text = httpManager.password;
        canvas_login.SetActive(false);//打开游戏界面
        canvas_register.SetActive(false);
        canvas_enter.SetActive(false);
        canvas_game.SetActive(true);
        gameManager.GameStart();
        soundManager.Audio_BGM();
    }
    /// <summary>
    /// 微信登录成功
    /// </summary>
    public void WXLoginSuccess()
    {
        canvas_login.SetActive(false);//打开游戏界面
        canvas_register.SetActive(false);
        canvas_enter.SetActive(false);
        canvas_game.SetActive(true);
        gameManager.GameStart();
        soundManager.Audio_BGM();
    }
    /// <summary>
    /// 界面切换
    /// </summary>
    public void ToLogin()
    {
        canvas_login.SetActive(true);
        canvas_register.SetActive(false);
    }
    public void ToRegister()
    {
        canvas_login.SetActive(false);
        canvas_register.SetActive(true);
    }

    /// <summary>
    /// 返回登录
    /// </summary>
    public void QuitLogin()
    {
        // Returns to the enter screen by hiding only the setup and game canvases.
        canvas_setup.SetActive(false);
        canvas_game.SetActive(false);
        canvas_enter.SetActive(true);
    }

    /// <summary>
    /// 打开加载
    /// </summary>
    public void OpenLoading()
    {
        canvas_loading.SetActive(true);
    }
    /// <summary>
    /// 关闭加载
    /// </summary>
    public void CloseLoading()
    {
        canvas_loading.SetActive(false);
    }

    /// <summary>
    /// 游戏开始
    /// </summary>
    public void GameStart(int lv)
    {
        // Levels 1 to 6 take their targets from fixed values. Every level after 6 adds 1200 to the
        // level-6 target; for example, level 8 gives 5400 + 1200 * 2 = 7800.
        if (lv == 1)
        {
            scoretarget = 750;
        }
        else if (lv == 2)
        {
            scoretarget = 1550;
        }
        else if (lv == 3)
        {
            scoretarget = 2400;
        }
        else if (lv == 4)
        {
            scoretarget = 3300;
        }
        else if (lv == 5)
        {
            scoretarget = 4300;
        }
        else if (lv == 6)
        {
            scoretarget = 5400;
        }
        else
        {
            scoretarget = 5400 + 1200 * (lv - 6);
        }
        // Writes the bare number. UpdateUserData and UpdateGuanKa write a labelled value taken
        // from HttpManager.scoregoal, so whichever runs last decides what is shown.
        scoretargettext.text = scoretarget.ToString();
        // Redraws the bar against the new target; score itself is not reset here.
        ScoreSlider();
        calculationtext.text = "";
    }
    public void CalculationTextChange(string thetext)
    {
        calculationtext.text = thetext;
    }

    /// <summary>
    /// 加分
    /// </summary>
    public void AddScore(int score_add, int type)
    {
        // Score accumulates across calls. Type 1 also reports the new total through
        // Addbdguankatwo; any other type only updates the display.
        score += score_add;
        if (type == 1)
        {
            httpManager.Addbdguankatwo(score);
        }
        
        scoretext.text = score.ToString();
        ScoreSlider();
    }

    /// <summary>
    /// 得分条变化
    /// </summary>
    public void ScoreSlider()
    {
        Debug.Log("得分"+score.ToString()+"目标"+ scoretarget.ToString());
        // The cast to float keeps the ratio fractional; for example, 375 of 750 gives 0.5.
        // Image.fillAmount clamps to 0..1, so a score past the target shows a full bar.
        score_slider.fillAmount = (float)score / scoretarget;
    }

    /// <summary>
    /// 加红包
    /// </summary>
    public void AddRedpaper(int addredpaper)
    {
        // Red paper counts units of 1/10000 yuan, so 3000 gives money 0.3. The popup shows the
        // increment converted the same way, and AddRedPaper hides it after one second.
        redpaper += addredpaper;
        money = redpaper / 10000f;
        redpapertext_game.text = redpaper.ToString() + "券";
        redpapertext_wallet.text = redpaper.ToString() + "券";
        moneytext.text = money.ToString() + "元";
        addredpapertext.gameObject.SetActive(true);//通关显示增加元数
        addredpapertext.text ="+" + (addredpaper / 10000f).ToString() + "元";
        StartCoroutine(AddRedPaper());
    }
    IEnumerator AddRedPaper()
    {
        yield return new WaitForSeconds(1f);
        addredpapertext.gameObject.SetActive(false);//通关显示增加元数
    }

    /// <summary>
    /// 游戏结束
    /// </summary>
    public void GameOver()
    {
        // Adds one pending level red paper before refreshing the labels, so surredgktext already
        // shows the new count when the game-over panel opens.
        httpManager.surredgk += 1;
        UpdateUserData();
        canvas_gameover.SetActive(true);
    }
    /// <summary>
    /// 通关红包
    /// </summary>
    public void ThroughRedpaper()
    {
        // Reopens the game-over panel only while HttpManager reports pending level red papers.
        if (httpManager.surredgk > 0)
        {
            canvas_gameover.SetActive(true);
        }
        else
        {
            AndroidMgr.ShowAndroidMessage("当前无红包");
        }
    }
    /// <summary>
    /// 关闭游戏结束
    /// </summary>
    public void CloseGameOver()
    {
        canvas_gameover.SetActive(false);
    }

    /// <summary>
    /// 游戏界面
    /// </summary>
    public void EnterGame()
    {
        canvas_enter.SetActive(false);
        canvas_game.SetActive(true);
    }
    /// <summary>
    /// 打开遮罩
    /// </summary>
    public void OpenShelter()
    {
        canvas_shelter.SetActive(true);
    }
    /// <summary>
    /// 关闭遮罩
    /// </summary>
    public void CloseShelter()
    {
        canvas_shelter.SetActive(false);
    }
    /// <summary>
    /// 打开我的钱包
    /// </summary>
    public void ToMyWallet()
    {
        canvas_mywallet.SetActive(true);
    }

    /// <summary>
    /// 提现按钮
    /// </summary>
    public void Withdrawal1()
    {
        // The old index must be whitened before withdrawalbtnnub is overwritten, or the previous
        // button stays yellow. Withdrawal1 to Withdrawal7 select child 0 to 6, with amounts 0.3,
        // 0.5, 1, 10, 30, 50 and 100.
        withdrawalbtnall.transform.GetChild(withdrawalbtnnub).GetComponent<Image>().color = Color.white;
        withdrawalmoney = 0.3f;
        withdrawalbtnnub = 0;
        withdrawalbtnall.transform.GetChild(withdrawalbtnnub).GetComponent<Image>().color = Color.yellow;

    }
    public void Withdrawal2()
    {
        withdrawalbtnall.transform.GetChild(withdrawalbtnnub).GetComponent<Image>().color = Color.white;
        withdrawalmoney = 0.5f;
        withdrawalbtnnub = 1;
        withdrawalbtnall.transform.GetChild(withdrawalbtnnub).GetComponent<Image>().color = Color.yellow;
    }
    public void Withdrawal3()
    {
        withdrawalbtnall.transform.GetChild(withdrawalbtnnub).GetComponent<Image>().color = Color.white;
        withdrawalmoney = 1;
        withdrawalbtnnub = 2;
        withdrawalbtnall.transform.GetChild(withdrawalbtnnub).GetComponent<Image>().color = Color.yellow;
    }
    public void Withdrawal4()
    {
        withdrawalbtnall.transform.GetChild(withdrawalbtnnub).GetComponent<Image>().color = Color.white;
        withdrawalmoney = 10;
        withdrawalbtnnub = 3;
        withdrawalbtnall.transform.GetChild(withdrawalbtnnub).GetComponent<Image>().color = Color.yellow;
    }
    public void Withdrawal5()
    {
        withdrawalbtnall.transform.GetChild(withdrawalbtnnub).GetComponent<Image>().color = Color.white;
        withdrawalmoney = 30;
        withdrawalbtnnub = 4;
        withdrawalbtnall.transform.GetChild(withdrawalbtnnub).GetComponent<Image>().color = Color.yellow;
    }
    public void Withdrawal6()
    {
        withdrawalbtnall.transform.GetChild(withdrawalbtnnub).GetComponent<Image>().color = Color.white;
        withdrawalmoney = 50;
        withdrawalbtnnub = 5;
        withdrawalbtnall.transform.GetChild(withdrawalbtnnub).GetComponent<Image>().color = Color.yellow;
    }
    public void Withdrawal7()
    {
        withdrawalbtnall.transform.GetChild(withdrawalbtnnub).GetComponent<Image>().color = Color.white;
        withdrawalmoney = 100;
        withdrawalbtnnub = 6;
        withdrawalbtnall.transform.GetChild(withdrawalbtnnub).GetComponent<Image>().color = Color.yellow;
    }
    //右提现
    public void ToWithdrawalRight()
    {
        // Visitors never reach Tixian; they only get a message.
        if (isvisitor == false)
        {
            // A zero amount means no button has been pressed since the wallet last closed or the
            // record screen opened.
            if (withdrawalmoney != 0f)
            {
                Debug.Log(httpManager.totalredtips * 0.0001 + ":::" + withdrawalmoney);
                // Compared as float, like withdrawalmoney, so a balance of exactly 0.3 yuan can
                // withdraw 0.3.
                if ((float)(httpManager.totalredtips * 0.0001) >= withdrawalmoney)
                {
                    // totalredtips is in 1/10000 yuan; for example, 5000 is 0.5, which covers the
                    // 0.3 and 0.5 options but not 1.
                    httpManager.Tixian(withdrawalmoney);
                }
                else
                {
                    AndroidMgr.ShowAndroidMessage("余额不足");
                }
            }
            else
            {
                AndroidMgr.ShowAndroidMessage("请选择提现金额");
            }
        }
        else
        {
            AndroidMgr.ShowAndroidMessage("提交审核中，请耐心等待");
        }
    }

    /// <summary>
    /// 关闭我的钱包
    /// </summary>
    public void CloseMyWallet()
    {
        // Clearing the amount means the user must pick an amount again the next time the wallet is
        // used.
        withdrawalmoney = 0f ;
        canvas_mywallet.SetActive(false);
    }
    /// <summary>
    /// 打开提现记录
    /// </summary>
    public void ToWithdrawalRecord()
    {
        withdrawalmoney = 0f;
        canvas_withdrawalrecord.SetActive(true);
        canvas_mywallet.SetActive(false);

    }
    /// <summary>
    /// 更新提现记录
    /// </summary>
    public void UpdateWithdrawalRecord()
    {
        
    }

    /// <summary>
    /// 关闭提现记录
    /// </summary>
    public void CloseWithdrawal()
    {
        // The reverse of ToWithdrawalRecord: closing the record brings the wallet back.
        canvas_mywallet.SetActive(true);
        canvas_withdrawalrecord.SetActive(false);
    }

    /// <summary>
    /// 去任务界面
    /// </summary>
    public void ToTask()
    {
        // Asks HttpManager for the task list before the panel is shown.
        httpManager.GetTasklist();
        canvas_task.SetActive(true);
    }
    /// <summary>
    /// 打开日常任务
    /// </summary>
    public void ToDailyTask()
    {
        // The daily and achievement tabs are mutually exclusive; each opener hides the other tab.
        canvas_dailytask.SetActive(true);
        canvas_successtask.SetActive(false);
    }
    /// <summary>
    /// 打开成就任务
    /// </summary>
    public void ToSuccessTask()
    {
        canvas_dailytask.SetActive(false);
        canvas_successtask.SetActive(true);
    }
    /// <summary>
    /// 关闭任务
    /// </summary>
    public void CloseTask()
    {
        canvas_task.SetActive(false);
    }
    /// <summary>
    /// 每日签到
    /// </summary>
    public void ToDailySign()
    {
        // Marks the days already signed before the panel becomes visible.
        dailySignManager.UpdateSign();
        canvas_dailysign.SetActive(true);
    }

    /// <summary>
    /// 关闭每日签到
    /// </summary>
    public void CloseDailySign()
    {
        canvas_dailysign.SetActive(false);
    }

    /// <summary>
    /// 打开转盘界面
    /// </summary>
    public void ToTurntable()
    {
        canvas_turntable.SetActive(true);
        // The panel is activated before RedpaperManager.OpenTurntable runs.
        redpaperManager.OpenTurntable();
    }
    /// <summary>
    /// 关闭转盘界面
    /// </summary>
    public void CloseTurntable()
    {
        canvas_turntable.SetActive(false);
    }

    /// <summary>
    /// 从关卡界面去老虎机
    /// </summary>
    public void ToSlot()
    {
        canvas_slot.SetActive(true);
    }

    /// <summary>
    /// 打开老虎机往期获奖界面
    /// </summary>
    public void ToPreviousWin()
    {
        canvas_previouswin.SetActive(true);
    }
    /// <summary>
    /// 更新往期获奖界面
    /// </summary>
    public void UpdatePreviousWin()
    {
      
    }

    /// <summary>
    /// 关闭老虎机往期获奖界面
    /// </summary>
    public void ClosePreviousWin()
    {
        canvas_previouswin.SetActive(false);
    }

    /// <summary>
    /// 打开老虎机规则界面
    /// </summary>
    public void ToSlotRule()
    {
        // The rules replace the slot panel, and CloseSlotRule brings the slot panel back.
        canvas_slot.SetActive(false);
        canvas_slotrule.SetActive(true);
    }

    /// <summary>
    /// 关闭老虎机规则界面
    /// </summary>
    public void CloseSlotRule()
    {
        canvas_slot.SetActive(true);
        canvas_slotrule.SetActive(false);
    }

    /// <summary>
    /// 关闭老虎机
    /// </summary>
    public void CloseSlot()
    {
        canvas_slot.SetActive(false);
    }

    /// <summary>
    /// 打开设置界面
    /// </summary>
    public void ToSetUp()
    {
        canvas_setup.SetActive(true);
    }
    /// <summary>
    /// 关闭设置界面
    /// </summary>
    public void CloseSetUp()
    {
        canvas_setup.SetActive(false);
    }

    /// <summary>
    /// 打开隐私政策界面
    /// </summary>
    public void ToPrivacy()
    {
        // Until the privacy terms have been accepted once, opening them clears cantonext, so
        // ClosePrivacy refuses until the flag is set true again from outside. After acceptance,
        // the gate keeps whatever value it has.
        if (privacyagreed == 0)
        {
            cantonext = false;
        }
        canvas_privacy.SetActive(true);
    }
    /// <summary>
    /// 关闭隐私政策界面
    /// </summary>
    public void ClosePrivacy()
    {
        if (cantonext)
        {
            // Recorded so later openings no longer clear the gate.
            privacyagreed = 1;
            canvas_privacy.SetActive(false);
        }
        else
        {
            AndroidMgr.ShowAndroidMessage("同意协议后才能继续使用");
        }
    }

    /// <summary>
    /// 打开用户协议界面
    /// </summary>
    public void ToUserAgreement()
    {
        // Same gate as ToPrivacy, tracked separately through useragreementagreed, but sharing the
        // single cantonext flag.
        if (useragreementagreed == 0)
        {
            cantonext = false;
        }
       
        canvas_useragreement.SetActive(true);
    }
    /// <summary>
    /// 关闭用户协议界面
    /// </summary>
    public void CloseUserAgreement()
    {
        if (cantonext)
        {
            useragreementagreed = 1;
            canvas_useragreement.SetActive(false);
        }
        else
        {
            AndroidMgr.ShowAndroidMessage("同意协议后才能继续使用");
        }
    }

    /// <summary>
    /// 打开关于我们界面
    /// </summary>
    public void ToAboutUs()
    {
        canvas_aboutus.SetActive(true);
    }
    /// <summary>
    /// 关闭关于我们界面
    /// </summary>
    public void CloseAboutUs()
    {
        canvas_aboutus.SetActive(false);
    }

    public void UpdateUserData()
    {
        // Refreshes the labels from HttpManager fields. Money is totalredtips / 10000 with two
        // decimals; for example, 12345 shows 1.23.
        redpapertext_game.text = httpManager.totalredtips.ToString();
        redpapertext_wallet.text = string.Format("{0}红包券", httpManager.totalredtips.ToString() );
        moneytext.text = string.Format("约{0:N2}元", httpManager.totalredtips * 0.0001);
        leveltext.text = string.Format("关卡：{0}",httpManager.gk);
        scoretext.text = string.Format("当前分数：{0}",httpManager.scoreall);
        scoretargettext.text = string.Format("目标：{0}", httpManager.scoregoal);
        surredgktext.text = httpManager.surredgk.ToString();
        surturntabletext.text = string.Format("剩余次数：{0}", httpManager.surturntable);
        slotredtips.text = httpManager.slotredtips.ToString();
        // Only the first three withdrawal buttons show a remaining count, read from suramount[0]
        // to suramount[2]. Each label is reached through child 1, then child 0, of its button.
        withdrawalbtnall.transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<Text>().text = string.Format("剩余{0}次",httpManager.suramount[0]);
        withdrawalbtnall.transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<Text>().text = string.Format("剩余{0}次", httpManager.suramount[1]);
        withdrawalbtnall.transform.GetChild(2).GetChild(1).GetChild(0).GetComponent<Text>().text = string.Format("剩余{0}次", httpManager.suramount[2]);
    }

    public void UpdateGuanKa()
    {
        // Updates only the level and target labels, without the full refresh that UpdateUserData
        // does.
        leveltext.text = string.Format("关卡：{0}", httpManager.gk);
        scoretargettext.text = string.Format("目标：{0}", httpManager.scoregoal);
    }

    /// <summary>
    /// 打开气泡奖励界面
    /// </summary>
    public void ToBubble()
    {
        canvas_bubble.SetActive(true);
    }
    /// <summary>
    /// 进入连消界面
    /// </summary>
    public void ToLianXiao()
    {
        canvas_lianxiao.SetActive(true);
    }
    public void GetLianXiaoReward()
    {
        // rewardtype is set on GameManager before the reward ad is shown; this path uses 8, and
        // GetBubbleReward uses 1.
        gameManager.rewardtype = 8;
        YFAPI.ADV.YFAdvMgr.Instance.ShowExpressRewardAd();
    }
    /// <summary>
    /// 关闭气泡奖励界面
    /// </summary>
    public void CloseBubble()
    {
        // Also closes the chain-reward panel, so this one handler closes both.
        canvas_bubble.SetActive(false);
        canvas_lianxiao.SetActive(false);
    }
    /// <summary>
    /// 气泡获得奖励
    /// </summary>
    public void GetBubbleReward()
    {
        gameManager.rewardtype = 1;
        YFAPI.ADV.YFAdvMgr.Instance.ShowExpressRewardAd();
    }
    /// <summary>
    /// 气泡界面获得奖励
    /// </summary>
    public void ToGetBubbleReward(int reward)
    {
        canvas_bubble.SetActive(false);
        canvas_bubblereward.SetActive(true);

        // Shows the reward as two digit images: child reward % 10 under single and child reward /
        // 10 under ten. For example, 37 turns on child 7 and child 3. The reward must map to
        // existing children, for example 0 to 99 when each holder has ten.
        singledigit = reward % 10;
        tendigit = reward / 10;
        single.transform.GetChild(singledigit).gameObject.SetActive(true);
        ten.transform.GetChild(tendigit).gameObject.SetActive(true);
    }

    /// <summary>
    /// 得到连消奖励
    /// </summary>
    /// <param name="reward"></param>
    public void ToGetLianXiaoReward(int reward)
    {
        // Uses the same two-digit display as ToGetBubbleReward.
        canvas_bubble.SetActive(false);
        canvas_bubblereward.SetActive(true);
        singledigit = reward % 10;
        tendigit = reward / 10;
        single.transform.GetChild(singledigit).gameObject.SetActive(true);
        ten.transform.GetChild(tendigit).gameObject.SetActive(true);
    }

    /// <summary>
    /// 关闭获得奖励界面
    /// </summary>
    public void CloseBubbleReward()
    {
        // Hides the digits recorded by the last reward call, then refreshes all labels from
        // HttpManager.
        single.transform.GetChild(singledigit).gameObject.SetActive(false);
        ten.transform.GetChild(tendigit).gameObject.SetActive(false);
        canvas_bubblereward.SetActive(false);
        UpdateUserData();
    }

    /// <summary>
    /// 打开防沉迷
    /// </summary>
    public void FCM_Open(string title,string content)
    {
        Debug.Log("显示防沉迷");
        canvas_fcm.gameObject.SetActive(true);
        // The title and content go to the first two children of child 1. FCM_ToOpen shows the
        // panel again without changing the text.
        canvas_fcm.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = title;
        canvas_fcm.transform.GetChild(1).GetChild(1).GetComponent<Text>().text = content;
    }
    public void FCM_ToOpen()
    {
        Debug.Log("再次显示防沉迷");
        canvas_fcm.gameObject.SetActive(true);
    }
    /// <summary>
    /// 关闭防沉迷
    /// </summary>
    public void FCM_Close()
    {
        // With underagetype 0 the notice simply closes. With underagetype 1, logintype 1 closes it
        // and logintype 0 quits the application. Any other combination leaves the panel open.
        if (httpManager.underagetype == 0)
        {
            canvas_fcm.gameObject.SetActive(false);
        }
        else if(httpManager.underagetype == 1)
        {
            if (httpManager.logintype == 1)//微信
            {
                canvas_fcm.gameObject.SetActive(false);
            }
            else if (httpManager.logintype == 0)//游客
            {
                Application.Quit();
            }
        }
        
    }
    /// <summary>
    /// 开启用户协议同意界面
    /// </summary>
    public void ToUseragreement_Open()
    {
        canvas_useragreement_open.SetActive(true);
    }
    /// <summary>
    /// 开启隐私政策同意界面
    /// </summary>
    public void ToPrivacy_Open()
    {
        canvas_privacy_open.SetActive(true);
    }
    /// <summary>
    /// 开启界面时点击我知道了
    /// </summary>
    public void Iknow()
    {
        if (cantonext)
        {
            // On first run, accepting privacy moves on to the user agreement screen and clears the
            // gate again, so that screen needs its own acceptance. The flag is saved so
            // JudgeLoginType does not open the privacy screen again. Once istheone is 1, the next
            // accepted press closes both screens.
            if (istheone == 0)
            {
                istheone = 1;
                canvas_privacy_open.SetActive(false);
                canvas_useragreement_open.SetActive(true);
                cantonext = false;
                istheone = 1;
                PlayerPrefs.SetInt("istheone", istheone);
            }
            else
            {
                canvas_privacy_open.SetActive(false);
                canvas_useragreement_open.SetActive(false);
            }
        }
        else
        {
            TipsBox("同意协议才可继续使用");
        }
    }

    /// <summary>
    /// 提示框
    /// </summary>
    /// <param name="tips"></param>
    public void TipsBox(string tips)
    {
        // The text goes to child 1 of the box, and Update counts down the 1 second timer.
        isshowtips = true;
        tipsshowtime = 1.0f;
        tipsbox.SetActive(true);
        tipsbox.transform.GetChild(1).GetComponent<Text>().text = tips;
    }


}
