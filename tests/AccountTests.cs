/*
 * Each test starts the game through Session's Launch, drives it with Do steps, either typing text
 * into a named field or pressing a Class.Method handler, and then checks the messages in Log,
 * which canvases are active and the texts shown. Registration, both kinds of login, consent, the
 * minors notice, withdrawals, the task list and a failed server connection are covered. Tests that
 * need a balance first build one up by claiming red packets.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Logins, the wallet and the task list against the stand-in server.</summary>
public class AccountTests : Session
{
    /// <summary>
    /// The third argument is the repeated password, so passing one that differs from the second
    /// exercises the mismatch check; the email is always the same.
    /// </summary>
    void Register(string name, string password, string again)
    {
        Do("ButtonManager.ToRegister", "type account_register " + name, "type password_register " + password,
            "type passwordagain_register " + again, "type email_register amy@example.org", "ButtonManager.Register");
    }

    [Fact]
    public void Register_RefusesMismatchOrTakenName_ThenOpensLogin()
    {
        Launch(consented: false);
        Register("amy", "pw1", "pw2");
        Assert.Contains("两次输入的密码不一致", Log);
        // Order matters: the taken-name refusal below only holds once this registration has
        // succeeded.
        Register("amy", "pw1", "pw1");
        Assert.Contains("注册成功，请登录", Log);
        Assert.True(Canvas.canvas_login.activeSelf);
        Register("amy", "pw1", "pw1");
        Assert.Contains("该账号已被注册", Log);
    }

    [Fact]
    public void AccountLogin_RefusesWrongPassword_ThenOpensTheGame()
    {
        Launch(consented: false);
        Register("bob", "secret", "secret");
        Do("type account_login bob", "type password_login wrong", "ButtonManager.Login");
        Assert.Contains("密码错误", Log);
        Assert.False(Canvas.canvas_game.activeSelf);
        Do("type password_login secret", "ButtonManager.Login");
        Assert.True(Canvas.canvas_game.activeSelf);
        Assert.Equal("关卡：1", Canvas.leveltext.text);
        // Ten columns are already dealt, so entering the game starts level 1 with its board.
        Assert.Equal(10, Game.gameboxparent.transform.childCount);
    }

    [Fact]
    public void FirstRun_AsksConsent_ThenTheWeChatButtonLogsInWhileTheAgreementIsTicked()
    {
        Launch(consented: false);
        Assert.True(Canvas.canvas_privacy_open.activeSelf);
        Do("ButtonManager.IKnow");
        Assert.Equal("同意协议才可继续使用", TipsText);
        // Pressing IKnow without ticking only shows the tip; a tick then IKnow moves from the
        // privacy panel to the user agreement, and a second pair closes both.
        Do("TheToggle.Onclick", "ButtonManager.IKnow");
        Assert.True(Canvas.canvas_useragreement_open.activeSelf);
        Do("TheToggle.Onclick", "ButtonManager.IKnow");
        Assert.False(Canvas.canvas_privacy_open.activeSelf || Canvas.canvas_useragreement_open.activeSelf);
        Assert.False(Canvas.canvas_game.activeSelf);
        // The test relies on the agreement box starting ticked: this first press unticks it, so
        // WeChat login is refused, and the next press ticks it again.
        Do("ToggleChange.OnClick", "ButtonManager.WXLogin");
        Assert.Contains("同意协议后才能登录", Log);
        Do("ToggleChange.OnClick", "ButtonManager.WXLogin");
        Assert.True(Canvas.canvas_game.activeSelf);
    }

    [Fact]
    public void NextLaunch_LogsTheSameDeviceInByItself()
    {
        Launch(consented: false);
        // Claiming a red packet gives the balance a value from this session, so an equal balance
        // after the relaunch shows that the login carried over instead of a fresh account.
        Do("TheToggle.Onclick", "ButtonManager.IKnow", "TheToggle.Onclick", "ButtonManager.IKnow", "ButtonManager.WXLogin", "ButtonManager.ClickRedPaper");
        int balance = Http.totalredtips;
        Launch(consented: false);
        Assert.True(Canvas.canvas_game.activeSelf);
        Assert.False(Canvas.canvas_privacy_open.activeSelf);
        Assert.Equal(balance, Http.totalredtips);
    }

    [Fact]
    public void MinorsNotice_ClosesForWeChat_AndQuitsForAVisitor()
    {
        // As the test name pairs them, "1" launches as a WeChat login, whose notice just closes,
        // and "0" as a visitor, for whom closing it quits.
        Launch("1", minors: true);
        Assert.True(Canvas.canvas_fcm.activeSelf);
        Assert.Equal("防沉迷提示", Text(Canvas.canvas_fcm.transform.GetChild(1), 0));
        Do("ButtonManager.FCM_Close");
        Assert.False(Canvas.canvas_fcm.activeSelf || Quit);
        Launch("0");
        Assert.True(Canvas.canvas_game.activeSelf && Canvas.canvas_fcm.activeSelf);
        Do("ButtonManager.FCM_Close");
        Assert.True(Quit);
    }

    [Fact]
    public void Withdrawal_IsMadeAndRecorded_AndRefusedWhenNoneSelectedTooLittleOrUsedUp()
    {
        Launch();
        // Claims up to 20 red packets until the balance passes 6000, enough for the 3000
        // withdrawal that Withdrawal1 picks.
        for (int i = 0; i < 20 && Http.totalredtips <= 6000; i++) Do("ButtonManager.ClickRedPaper");
        int balance = Http.totalredtips;
        Do("ButtonManager.ToMyWallet", "ButtonManager.Withdrawal1", "ButtonManager.WithdrawalRight");
        Assert.Contains("提现申请已提交", Log);
        Assert.Equal(balance - 3000, Http.totalredtips);
        // The shown amount is the balance times 0.0001 yuan: for example, 4200 left would show
        // "约0.42元".
        Assert.Equal($"约{(balance - 3000) * 0.0001:N2}元", Canvas.moneytext.text);
        Assert.Equal("剩余0次", Text(Canvas.withdrawalbtnall.transform.GetChild(0).GetChild(1), 0));
        // With Withdrawal1 still selected and its one allowed use spent, a second request is
        // refused.
        Do("ButtonManager.WithdrawalRight");
        Assert.Contains("该金额提现次数已用完", Log);
        Do("ButtonManager.Withdrawal7", "ButtonManager.WithdrawalRight");
        Assert.Contains("余额不足", Log);
        // Reopening the wallet clears the selection, so the request is refused for having no
        // amount.
        Do("ButtonManager.CloseMyWallet", "ButtonManager.ToMyWallet", "ButtonManager.WithdrawalRight");
        Assert.Contains("请选择提现金额", Log);
        Do("ButtonManager.ToWithdrawalRecord", "ButtonManager.ClickRedPaper");
        Transform rows = Program.Manager.GetComponent<WithdrawalRecordMgr>().recordparent.transform;
        Assert.Equal(1, rows.childCount);
        // The single record shows the 3000 withdrawal as 3000 × 0.0001 = 0.3 yuan.
        Assert.Equal("0.3元", Text(rows.GetChild(0), 1));
    }

    [Fact]
    public void VisitorWithdrawal_IsOnlyNoticed()
    {
        Launch("0");
        Do("ButtonManager.ToMyWallet", "ButtonManager.WithdrawalRight");
        Assert.Contains("提交审核中，请耐心等待", Log);
    }

    [Fact]
    public void TaskList_ShowsFourDailyAndSixAchievementTasks()
    {
        Launch();
        Do("ButtonManager.ToTask");
        var daily = Program.Manager.GetComponent<TaskManager>().dailytaskparent.transform;
        Assert.Equal(new[] { "通关1关", "完成1次连消", "签到1次", "领取3次红包" }, daily.Cast<Transform>().Select(row => Text(row, 1)));
        // The red-packet task's progress row starts at 0 of 3.
        Assert.Equal("0/3", Text(daily.GetChild(3).GetChild(2), 1));
        Assert.True(daily.GetChild(3).GetChild(3).GetChild(1).gameObject.activeSelf);
        Assert.Equal(6, Program.Manager.GetComponent<TaskManager>().achievetaskparent.transform.childCount);
        Assert.Equal("累计通关5关", Text(Program.Manager.GetComponent<TaskManager>().achievetaskparent.transform.GetChild(0), 1));
    }

    [Fact]
    public void UnreachableServer_EndsInAMessage()
    {
        Program.Build();
        // The argument joins the login kind and a server address with a comma; FreePort gives a
        // port with nothing listening, so the request fails and loading must end in the failure
        // message.
        Program.Launch("0,http://127.0.0.1:" + FreePort());
        Assert.Contains("网络连接失败，请稍后再试", Log);
        Assert.False(Canvas.canvas_loading.activeSelf);
    }
}
