/*
 * Exposes parameterless public methods for UI button click events, and each one forwards to a
 * manager found on the object tagged GameManager. Most calls go to CanvasManager to open and close
 * panels, reward-type actions go to RedpaperManager, audio toggles go to SoundManager and guide
 * paging goes to GuideManager. Start must run before any click, because the manager references are
 * only assigned there, and an earlier click would hit a null reference.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonManager : MonoBehaviour
{
    CanvasManager canvasManager;
    DailySignManager dailysignManager;
    RedpaperManager redpaperManager;
    SoundManager soundManager;
    GuideManager guideManager;
    // Start is called before the first frame update
    void Start()
    {
        // All five managers are looked up on the same tagged object. If it lacks one of them,
        // GetComponent returns null and only the handlers that use that manager fail.
        canvasManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<CanvasManager>();
        dailysignManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<DailySignManager>();
        redpaperManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<RedpaperManager>();
        soundManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<SoundManager>();
        guideManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GuideManager>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    //初始界面===============
    public void Login() { canvasManager.Login(); }
    public void Register() { canvasManager.Register(); }
    public void ToLogin() { canvasManager.ToLogin(); }
    public void ToRegister() { canvasManager.ToRegister(); }
    public void WXLogin() { canvasManager.WXLogin(); }
    public void QuitLogin() { canvasManager.QuitLogin(); }
    public void CloseGameOver() { canvasManager.CloseGameOver(); }
    public void ToMyWallet() { canvasManager.ToMyWallet(); }
    /// <summary>
    /// Each of the seven withdrawal handlers calls its own numbered CanvasManager method, so the
    /// handler named in a button's click event decides which option that button triggers.
    /// </summary>
    public void Withdrawal1() { canvasManager.Withdrawal1(); }
    public void Withdrawal2() { canvasManager.Withdrawal2(); }
    public void Withdrawal3() { canvasManager.Withdrawal3(); }
    public void Withdrawal4() { canvasManager.Withdrawal4(); }
    public void Withdrawal5() { canvasManager.Withdrawal5(); }
    public void Withdrawal6() { canvasManager.Withdrawal6(); }
    public void Withdrawal7() { canvasManager.Withdrawal7(); }
    public void WithdrawalRight() { canvasManager.ToWithdrawalRight(); }
    public void CloseMyWallet() { canvasManager.CloseMyWallet(); }
    public void ToWithdrawalRecord() { canvasManager.ToWithdrawalRecord(); }
    /// <summary>
    /// CloseWithdrawalRecord maps to CanvasManager.CloseWithdrawal, and ToAchieveTask below maps to
    /// ToSuccessTask, so the names seen by buttons differ from the names of the methods they call.
    /// </summary>
    public void CloseWithdrawalRecord() { canvasManager.CloseWithdrawal(); }
    public void ToTask() { canvasManager.ToTask(); }
    public void ToDailyTask() { canvasManager.ToDailyTask(); }
    public void ToAchieveTask() { canvasManager.ToSuccessTask(); }
    public void CloseTask() { canvasManager.CloseTask(); }
    public void ToDailySign() { canvasManager.ToDailySign(); }
    public void CloseDailySign() { canvasManager.CloseDailySign(); }
    public void ToTurntable() { canvasManager.ToTurntable(); }
    public void CloseTurntable() { canvasManager.CloseTurntable(); }
    /// <summary>
    /// Closing the turntable reward goes through RedpaperManager rather than CanvasManager.
    /// </summary>
    public void CloseTurntableReward() { redpaperManager.CloseTurntableReward(); }
    public void ToSlot() { canvasManager.ToSlot(); }
    public void ToPreviousWin() { canvasManager.ToPreviousWin(); }
    public void ClosePreviousWin(){ canvasManager.ClosePreviousWin(); }
    public void ToSlotRule() { canvasManager.ToSlotRule(); }
    public void CloseSlotRule() { canvasManager.CloseSlotRule(); }
    public void CloseSlot() { canvasManager.CloseSlot(); }
    public void ToSetUp() { canvasManager.ToSetUp(); }
    public void CloseSetUp() { canvasManager.CloseSetUp(); }
    public void ToPrivacy() { canvasManager.ToPrivacy(); }
    public void ClosePrivacy() { canvasManager.ClosePrivacy(); }
    public void ToUserAgreement() { canvasManager.ToUserAgreement(); }
    public void CloseUserAgreement() { canvasManager.CloseUserAgreement(); }
    public void ToAboutUs() { canvasManager.ToAboutUs(); }
    public void CloseAboutUs() { canvasManager.CloseAboutUs(); }
    public void FCM_Close() { canvasManager.FCM_Close(); }
    public void ToUseragreement_Open() { canvasManager.ToUseragreement_Open(); }
    public void ToPrivacy_Open() { canvasManager.ToPrivacy_Open(); }
    /// <summary>
    /// Refuse quits the application directly through Application.Quit instead of going through a
    /// manager. In the editor, Application.Quit has no effect.
    /// </summary>
    public void Refuse() { Application.Quit(); }
    public void IKnow() { canvasManager.Iknow();  }

    public void ToBubble() {canvasManager.ToBubble(); }
    /// <summary>
    /// ToThrough and ClickRedPaper go through RedpaperManager, while ThroughRedpaper, between them,
    /// goes to CanvasManager.
    /// </summary>
    public void ToThrough() {redpaperManager.ThroughType();}
    public void ThroughRedpaper() { canvasManager.ThroughRedpaper(); }
    public void ClickRedPaper() { redpaperManager.ClickType(); }
    public void CloseBubble() { canvasManager.CloseBubble(); }
    public void GetLianXiaoReward() { canvasManager.GetLianXiaoReward(); }
    public void GetBubbleReward() { canvasManager.GetBubbleReward(); }
    public void CloseBubbleReward() { canvasManager.CloseBubbleReward(); }
    /// <summary>
    /// Sign, StartTurntable and StartSlot each call a RedpaperManager method whose name ends in
    /// Type, rather than a CanvasManager panel method.
    /// </summary>
    public void Sign() { redpaperManager.SignType(); }
    public void StartTurntable() { redpaperManager.TurntableType(); }
    public void StartSlot() { redpaperManager.SlotType(); }
    /// <summary>
    /// Music and Sound forward to SoundManager, and this class keeps no toggle state of its own.
    /// </summary>
    public void Music() { soundManager.Music(); }
    public void Sound() { soundManager.Sound(); }
    /// <summary>
    /// Guide paging and closing go to GuideManager.
    /// </summary>
    public void UpPage_Guide() {guideManager.UpPage(); }
    public void DownPage_Guide() { guideManager.DownPage(); }
    public void CloseGuide() { guideManager.CloseGuide(); }
}
