/*
 * Grants redpaper amounts for each earning feature and gates some of them. Most features come in
 * pairs. A ...Type method either spends one of the per-instance daily counters, or stores a code
 * in gameManager.rewardtype and shows a rewarded ad. A ...Reward method rolls an amount with
 * UnityEngine.Random and credits it through canvasManager.AddRedpaper. Turntable calls are
 * forwarded to a TurntableManager that OpenTurntable looks up, so OpenTurntable must run before
 * StartTurntable or CloseTurntableReward.
 */
using UnityEngine;

public class RedpaperManager : MonoBehaviour
{
    //掘金次数
    int clicknub = 30;
    //突破次数
    int throughnub = 50;
    //百折次数
    int slotnub = 50;
    //摇钱次数
    int turntablenub = 20;
    //每日挑战 
    int dailytasknub = 6;
    //签到
    int signnub = 1;
    //气泡
    int bubblenub = 30;
    //清理
    int cleannub = 50;


    private CanvasManager canvasManager;
    private DailySignManager dailysignManager;
    private TurntableManager turntableManager;
    private SlotManager slotManager;
    private HttpManager httpManager;
    private GameManager gameManager;


    int redpaper;
    int money;

    int turntablerewardtype;
    int slotrewardtype;
    // Start is called before the first frame update
    void Start()
    {
        // All collaborators must sit on the single object tagged GameManager; if no object has
        // that tag, FindGameObjectWithTag returns null and this line throws.
        canvasManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<CanvasManager>();
        dailysignManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<DailySignManager>();
        slotManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<SlotManager>();
        httpManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<HttpManager>();
        gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();

    }

    // Update is called once per frame
    void Update()
    {
      
    }


    public void BubbleType() 
    {
        httpManager.AddBdorderListtwo(1);
    }

    public void BubbleReward() 
    {
        // Random.Range with int arguments excludes the upper bound, so (25, 201) credits 25 to
        // 200; redpaper is reset first because it is one field shared by every Reward method.
        redpaper = 0;
        redpaper += Random.Range(25, 201);
        canvasManager.AddRedpaper(redpaper);
    }


    //每日挑战
    public void DailyTaskType()
    {
        // Allows 6 calls from the field's start value: each call above 0 spends one, and at 0 only
        // the tip box is shown. This method credits nothing itself, and nothing in this class
        // restores the count.
        if (dailytasknub>0)
        {
            dailytasknub--;
        }
        else
        {
            canvasManager.TipsBox("今日已无领取次数");
        }
    }

    public void DailyTaskReward()
    {
        redpaper = 0;
        redpaper += Random.Range(25, 101);
        canvasManager.AddRedpaper(redpaper);

    }
    //成就任务
    public void AchieveTaskType()
    {
    }

    public void AchieveTaskReward()
    {
        redpaper = 0;
        redpaper += Random.Range(25, 31);
        canvasManager.AddRedpaper(redpaper);

    }

    //签到
    public void SignType()
    {
        // Code 2 marks the following rewarded ad as the sign-in one; the other features here write
        // 3, 4 and 5, and TaskManager writes 6 and 7.
        gameManager.rewardtype = 2;
        YFAPI.ADV.YFAdvMgr.Instance.ShowExpressRewardAd();
    }

    public void SignReward()
    {
        redpaper = 0;
        // Sign-in is the only fixed reward here: always 30.
        redpaper += 30;
        canvasManager.AddRedpaper(redpaper);

    }
    
    //转盘
    public void OpenTurntable()
    {
        // Assigns turntableManager, which StartTurntable and CloseTurntableReward use; an active
        // object tagged Turntable must exist when this runs.
        turntableManager = GameObject.FindGameObjectWithTag("Turntable").GetComponent<TurntableManager>();        
    }

    public void StartTurntable()
    {
        turntableManager.StartTurntable();
    }

    public void CloseTurntableReward()
    {
        turntableManager.CloseTurntableReward();
    }

    public void TurntableType()
    {
        gameManager.rewardtype = 3;
        YFAPI.ADV.YFAdvMgr.Instance.ShowExpressRewardAd();
    }

    public void TurntableReward()
    {
        redpaper = 0;
        // Only codes 1 to 3 credit anything (25–105, 400–600, 601–1000); any other value of
        // turntablerewardtype falls to default and credits nothing.
        switch (turntablerewardtype)
        {
            case 1:
                redpaper += Random.Range(25, 106);
                canvasManager.AddRedpaper(redpaper);
                break;
            case 2:
                redpaper += Random.Range(400, 601);
                canvasManager.AddRedpaper(redpaper);
                break;
            case 3:
                redpaper += Random.Range(601, 1001);
                canvasManager.AddRedpaper(redpaper);
                break;
            default:
                
                break;
        }
    }
    //百折
    public void SlotType()
    {
        AndroidMgr.ShowAndroidMessage("当前无广告");
    }

    public void SlotReward()
    {
        redpaper = 0;
        // Same shape as TurntableReward with tiers 20–200, 201–600 and 601–1000; the tiers do not
        // overlap, so the amount alone tells which tier paid.
        switch (slotrewardtype)
        {
            case 1:
                redpaper += Random.Range(20, 201);
                canvasManager.AddRedpaper(redpaper);
                break;
            case 2:
                redpaper += Random.Range(201, 601);
                canvasManager.AddRedpaper(redpaper);
                break;
            case 3:
                redpaper += Random.Range(601, 1001);
                canvasManager.AddRedpaper(redpaper);
                break;
            default:

                break;
        }
    }
    //挖矿
    public void ClickType()
    {
        gameManager.rewardtype = 4;
        YFAPI.ADV.YFAdvMgr.Instance.ShowExpressRewardAd();
    }

    public void ClickReward()
    {
        redpaper = 0;
        // Base of 10 to 20, then a 1-in-10 bonus when chance rolls 0 (out of 0..9) adds 50 to 100,
        // so one click pays 10 to 120, e.g. 14 + 73 = 87 on a bonus roll.
        redpaper += Random.Range(10, 21);
        int chance = Random.Range(0, 10);
        if (chance == 0)
        {
            redpaper += Random.Range(50, 101);
        }
        canvasManager.AddRedpaper(redpaper);
    }
    //清理
    public void CleanType()
    {
        // Same gate as DailyTaskType, but starting from 50 calls.
        if (cleannub>0)
        {
            cleannub--;
        }
        else
        {
            canvasManager.TipsBox("今日已无领取次数");
        }
    }

    public void CleanReward()
    {
        redpaper = 0;
        redpaper += Random.Range(30, 61);
        canvasManager.AddRedpaper(redpaper);
    }

    public void ThroughType()
    {
        gameManager.rewardtype = 5;
        YFAPI.ADV.YFAdvMgr.Instance.ShowExpressRewardAd();
    }

    public void ThroughReward()
    {
        redpaper = 0;
        redpaper += Random.Range(25, 201);
        canvasManager.AddRedpaper(redpaper);
    }

}
