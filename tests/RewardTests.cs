/*
 * Drives the game through Session's command strings and checks that each reward path credits
 * Http.totalredtips and updates the canvases. Each test calls Launch first, then issues button
 * commands or "wait" steps through Do and reads state from the CanvasManager and HttpManager
 * components. Results are compared with Http.redtips, the amount of the latest reward. Several
 * tests also check that a repeated claim leaves the balance unchanged and logs a refusal message.
 */
using UnityEngine;
using Xunit;

/// <summary>Rewards credited after a watched reward video, each shown the way its button expects.</summary>
public class RewardTests : Session
{
    [Fact]
    public void BubbleReward_ShowsTheCreditInDigits()
    {
        Launch();
        Do("ButtonManager.ToBubble", "ButtonManager.GetBubbleReward");
        int reward = Http.redtips;
        // The 1–99 range keeps the amount within the two digit displays checked below.
        Assert.InRange(reward, 1, 99);
        Assert.Equal(reward, Http.totalredtips);
        Assert.True(Canvas.canvas_bubblereward.activeSelf && !Canvas.canvas_bubble.activeSelf);
        // Each display shows the child whose index equals its digit: for a reward of 37, child 7
        // of single and child 3 of ten are active.
        Assert.True(Canvas.single.transform.GetChild(reward % 10).gameObject.activeSelf);
        Assert.True(Canvas.ten.transform.GetChild(reward / 10).gameObject.activeSelf);
        Do("ButtonManager.CloseBubbleReward");
        Assert.False(Canvas.canvas_bubblereward.activeSelf);
        // The wallet text equals this single reward only because a fresh session's balance starts
        // at zero.
        Assert.Equal(reward + "红包券", Canvas.redpapertext_wallet.text);
    }

    [Fact]
    public void StreakOfFourTiles_OpensTheStreakReward()
    {
        Launch();
        // TilesMaking24(4) picks four tiles whose values sum to 24; if no such set exists it
        // returns null, and the test then fails inside Tap.
        Tap(TilesMaking24(4));
        Assert.True(Canvas.canvas_lianxiao.activeSelf);
        Do("ButtonManager.GetLianXiaoReward");
        Assert.True(Canvas.canvas_bubblereward.activeSelf);
        Assert.True(Canvas.single.transform.GetChild(Http.redtips % 10).gameObject.activeSelf);
        Assert.Equal(Http.redtips, Http.totalredtips);
    }

    [Fact]
    public void SignIn_MarksTheDay_OnceADay()
    {
        Launch();
        // The day objects are fetched before signing, so the same array is inspected afterwards.
        GameObject[] days = Program.Manager.GetComponent<DailySignManager>().dailysign;
        Do("ButtonManager.ToDailySign", "ButtonManager.Sign");
        Assert.Equal(1, Http.signcount);
        Assert.True(days[0].transform.GetChild(1).gameObject.activeSelf);
        Assert.False(days[1].transform.GetChild(1).gameObject.activeSelf);
        int balance = Http.totalredtips;
        // A second sign on the same day must log the already-signed message and leave the balance
        // as it was.
        Do("ButtonManager.Sign");
        Assert.Contains("今日已签到", Log);
        Assert.Equal(balance, Http.totalredtips);
    }

    [Fact]
    public void Turntable_SpinsToItsEnd_ShowsTheCredit_ThenTheBalance_AndSpinsRunOut()
    {
        Launch();
        Do("ButtonManager.ToTurntable", "ButtonManager.StartTurntable");
        GameObject reward = GameObject.FindGameObjectWithTag("Turntable").GetComponent<TurntableManager>().turntablereward;
        Assert.True(Canvas.canvas_shelter.activeSelf);
        // Right after the first start, the remaining-count text already reads 2.
        Assert.Equal("剩余次数：2", Canvas.surturntabletext.text);
        // The reward panel is still hidden at 9 seconds and shown by 11, so the spin and its
        // reveal finish between those marks; the shelter canvas stays up until then.
        Do("wait 9");
        Assert.False(reward.activeSelf);
        Do("wait 2");
        Assert.True(reward.activeSelf && !Canvas.canvas_shelter.activeSelf);
        Assert.Equal($"+{Http.totalredtips}红包券", Text(reward.transform, 2));
        Do("ButtonManager.CloseTurntableReward");
        Assert.False(reward.activeSelf);
        // The money text converts coupons at 0.0001 each, formatted to two decimals: 1234 coupons
        // show as 0.12.
        Assert.Equal($"约{Http.totalredtips * 0.0001:N2}元", Canvas.moneytext.text);
        // Three more starts go past the remaining spins, so the log must hold the used-up message.
        Do("ButtonManager.StartTurntable", "ButtonManager.StartTurntable", "ButtonManager.StartTurntable");
        Assert.Contains("今日转盘次数已用完", Log);
    }

    [Fact]
    public void TapRedPaper_TipsTheAmount_ForASecond_AndALaterVideoCreditsNothing()
    {
        Launch();
        Do("ButtonManager.ClickRedPaper");
        // TipsText reads the tip box only while it is active, so null after one second shows the
        // box hid itself.
        Assert.Equal($"+{Http.redtips}红包券", TipsText);
        Assert.Equal(Http.redtips, Http.totalredtips);
        Do("wait 1");
        Assert.Null(TipsText);
        // Showing a reward ad directly, with no reward button pressed first, must not add a second
        // credit.
        YFAPI.ADV.YFAdvMgr.Instance.ShowExpressRewardAd();
        Do("wait 0.1");
        Assert.Equal(Http.redtips, Http.totalredtips);
    }

    [Fact]
    public void LevelRedPaper_NoneBeforeALevel_OneClaimedAfterIt()
    {
        Launch();
        Do("ButtonManager.ThroughRedpaper");
        Assert.Contains("当前无红包", Log);
        // Calling CheckUp directly ends a level; two seconds later the game-over canvas shows one
        // pending level reward, and nothing is credited yet.
        Game.CheckUp(new int[100], 100, 24);
        Do("wait 2");
        Assert.True(Canvas.canvas_gameover.activeSelf);
        Assert.Equal("1", Canvas.surredgktext.text);
        Assert.Equal(0, Http.totalredtips);
        // Claiming closes the game-over canvas, drops the pending count to 0 and credits redtips;
        // the second claim finds nothing left.
        Do("ButtonManager.ToThrough");
        Assert.False(Canvas.canvas_gameover.activeSelf);
        Assert.Equal("0", Canvas.surredgktext.text);
        Assert.Equal(Http.redtips, Http.totalredtips);
        Do("ButtonManager.ToThrough");
        Assert.Contains("当前无红包", Log);
    }

    [Fact]
    public void DailyTask_RefusedUntilReached_ThenClaimedOnce()
    {
        Launch();
        // The button is child 3 of the third daily task entry; its child 2 turns on once the task
        // is reached, and its child 3 after it is claimed.
        Transform button = Program.Manager.GetComponent<TaskManager>().dailytaskparent.transform.GetChild(2).GetChild(3);
        Do("ButtonManager.ToTask", "task daily 2");
        Assert.Contains("任务尚未完成", Log);
        // Signing in reaches this task, so reopening the panel shows child 2.
        Do("ButtonManager.CloseTask", "ButtonManager.Sign", "ButtonManager.ToTask");
        Assert.True(button.GetChild(2).gameObject.activeSelf);
        int balance = Http.totalredtips;
        Do("task daily 2");
        Assert.True(Http.totalredtips > balance);
        Assert.True(button.GetChild(3).gameObject.activeSelf && !button.GetChild(2).gameObject.activeSelf);
        // A third attempt logs the all-done message instead of crediting again.
        Do("task daily 2");
        Assert.Contains("已完成所有任务", Log);
    }
}
