/*
 * Each test launches a game and works the board through Session's helpers: Tiles lists the tiles,
 * TilesMaking24 finds tiles adding up to 24, Tap presses tiles and "wait N" lets game time pass.
 * Besides tile selection and clearing, the tests check the end-of-level check and its bonus, level
 * targets, and the sound, guide, settings and slot screens. The last test runs the tap effect's
 * frame animation alone, outside a game.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The board, the level's end, and the screens that need only the scene.</summary>
public class BoardTests : Session
{
    [Fact]
    public void Board_ShowsTheSum_TakesATileBack_RefusesAnOvershoot_AndClearsA24()
    {
        Launch();
        Assert.Equal(10, Game.gameboxparent.transform.childCount);
        Assert.Equal(100, Tiles().Count);
        var three = TilesMaking24(3);
        // Because the three add up to 24 and big is larger than the third, three[0] + three[1] +
        // big must pass 24; Last throws if no such tile exists.
        var big = Tiles().Where(t => t.value > three[2].value && !three.Contains(t)).OrderBy(t => t.value).Last();
        Tap(three[0]);
        Assert.Equal(three[0].value.ToString(), Canvas.calculationtext.text);
        Tap(three[1], big);
        Assert.Equal("选择超出24!!!", TipsText);
        // The refused tap leaves the first two selected, with their sum shown as a+b=c.
        Assert.Equal($"{three[0].value}+{three[1].value}={three[0].value + three[1].value}", Canvas.calculationtext.text);
        // Tapping a selected tile again deselects it, so only the first value is shown.
        Tap(three[1]);
        Assert.Equal(three[0].value.ToString(), Canvas.calculationtext.text);
        Tap(three[1], three[2]);
        Assert.Equal("", Canvas.calculationtext.text);
        // The matched tiles go only after a delay, so the count is checked once 3 seconds have
        // passed: 100 − 3 = 97, with a score of 45.
        Do("wait 3");
        Assert.Equal(97, Tiles().Count);
        Assert.Equal("45", Canvas.scoretext.text);
    }

    [Fact]
    public void AColumnWhoseTilesAllClear_IsRemoved()
    {
        Launch();
        Transform column = Game.gameboxparent.transform.GetChild(0);
        int[] values = { 8, 8, 8, 6, 6, 6, 6, 8, 8, 8 };
        // Child 24 of each tile holds its number text, so this sets column 0 to groups 8+8+8,
        // 6+6+6+6 and 8+8+8, each making 24.
        for (int i = 0; i < 10; i++) column.GetChild(i).GetChild(24).GetComponent<Text>().text = values[i].ToString();
        Do("tile 0", "tile 1", "tile 2", "wait 3", "tile 3", "tile 4", "tile 5", "tile 6", "wait 3");
        // Seven of the column's ten tiles are gone, and the column stays.
        Assert.Equal(10, Game.gameboxparent.transform.childCount);
        Do("tile 7", "tile 8", "tile 9", "wait 3");
        // Clearing its last three tiles removes the whole column, leaving 9.
        Assert.Equal(9, Game.gameboxparent.transform.childCount);
        Assert.Equal("170", Canvas.scoretext.text);
    }

    [Fact]
    public void CheckUp_GoesOnWhileA24IsLeft_AndEndsTheLevelWhenNone()
    {
        Launch();
        int[] left = new int[100];
        // Zeros stand for cleared tiles; with 1, 5, 12 and 12 left, 12 + 12 makes 24, so the game
        // goes on and the shelter is closed.
        left[96] = 1; left[97] = 5; left[98] = 12; left[99] = 12;
        Canvas.OpenShelter();
        Game.CheckUp(left, 100, 24);
        Assert.False(Canvas.canvas_shelter.activeSelf);
        Assert.DoesNotContain("游戏结束__________________________", Log);
        // With 1, 5, 12 and 13 no subset adds up to 24 (12 + 13 = 25, 1 + 5 + 12 = 18), so the
        // level ends.
        left[99] = 13;
        Game.CheckUp(left, 100, 24);
        Assert.Contains("游戏结束__________________________", Log);
    }

    [Fact]
    public void LevelTargets_AreFixedToSix_ThenGrowBy1200()
    {
        Launch();
        // Levels 1 to 6 have fixed targets; after level 6 each level adds 1200, so level 7 needs
        // 6600 and level 8 needs 7800.
        foreach (var (level, target) in new[] { (1, 750), (2, 1550), (6, 5400), (8, 7800) })
        {
            Canvas.GameStart(level);
            Assert.Equal(target.ToString(), Canvas.scoretargettext.text);
        }
    }

    [Fact]
    public void LevelEnd_AddsTheBonus_BlinksAndDealsTheNextLevel_WhichSurvivesARestart()
    {
        Launch();
        // An all-zero board ends the level at once; the columns are hidden first and the next
        // level is dealt after about 2 seconds.
        Game.CheckUp(new int[100], 100, 24);
        Assert.All(Game.gameboxparent.transform.Cast<Transform>(), column => Assert.False(column.gameObject.activeSelf));
        Do("wait 2");
        // The expected total 1000 − 100 × 10 − 5 comes to −5, the same score the log line below
        // shows next to level 2's target.
        Assert.Equal(1000 - 100 * 10 - 5, Http.scoreall);
        Assert.Equal(2, PlayerPrefs.GetInt("level", 1));
        Assert.Equal("关卡：2", Canvas.leveltext.text);
        Assert.Equal(10, Game.gameboxparent.transform.childCount);
        Assert.Equal(100, Tiles().Count);
        Assert.Contains("得分-5目标1550", Log);
        Log.Clear();
        // Launching again reads the saved level 2 back, so level 2's target is logged with a score
        // of 0.
        Launch();
        Assert.Contains("得分0目标1550", Log);
    }

    [Fact]
    public void Sound_BgmPlaysWhenTheGameOpens_MusicToggles_SoundSilencesEffects()
    {
        Launch();
        AudioSource bgm = Program.Manager.GetComponent<SoundManager>().audio_BGM;
        Assert.True(bgm.isPlaying);
        Do("ButtonManager.Music");
        Assert.False(bgm.isPlaying);
        Do("ButtonManager.Music");
        Assert.True(bgm.isPlaying);
        var tile = TilesMaking24(3)[0];
        Do("ButtonManager.Sound");
        // Tapping one tile twice selects and then deselects it, which would normally play clicks;
        // the stub AudioSource logs "♪ " and the clip name, which is what the log checks look for.
        Tap(tile, tile);
        Assert.DoesNotContain("♪ click", Log);
        Do("ButtonManager.Sound");
        Tap(TilesMaking24(3));
        Assert.Contains("♪ click", Log);
        Assert.Contains("♪ clean", Log);
    }

    [Fact]
    public void Guide_PagesBothWays_AndShowsItsCloseButtonAfterTheFirstForwardPress()
    {
        Launch();
        var guide = Program.Manager.GetComponent<GuideManager>();
        // The guide opens on its first page with the close button hidden.
        Assert.True(guide.thisguide.activeSelf && guide.thefirst.activeSelf && !guide.closebutton.activeSelf);
        Do("ButtonManager.UpPage_Guide");
        Assert.Contains("当前已是第一页", Log);
        Do("ButtonManager.DownPage_Guide");
        Assert.True(guide.thelast.activeSelf && !guide.thefirst.activeSelf && guide.closebutton.activeSelf);
        Do("ButtonManager.DownPage_Guide");
        Assert.Contains("当前已是最后一页", Log);
        Do("ButtonManager.UpPage_Guide");
        Assert.True(guide.thefirst.activeSelf && !guide.thelast.activeSelf);
        Do("ButtonManager.CloseGuide");
        Assert.False(guide.thisguide.activeSelf);
    }

    [Fact]
    public void Settings_AgreementsCloseOnlyOnceAgreed_QuitLoginAndRefuse()
    {
        Launch();
        Do("ButtonManager.ToSetUp", "ButtonManager.ToAboutUs");
        Assert.True(Canvas.canvas_setup.activeSelf && Canvas.canvas_aboutus.activeSelf);
        Do("ButtonManager.CloseAboutUs");
        Assert.False(Canvas.canvas_aboutus.activeSelf);
        foreach (GameObject panel in new[] { Canvas.canvas_privacy, Canvas.canvas_useragreement })
        {
            string name = panel == Canvas.canvas_privacy ? "Privacy" : "UserAgreement";
            Log.Clear();
            // Closing an agreement without ticking it is refused and the panel stays open; after a
            // tick the same close works.
            Do("ButtonManager.To" + name, "ButtonManager.Close" + name);
            Assert.Contains("同意协议后才能继续使用", Log);
            Assert.True(panel.activeSelf);
            Do("TheToggle.Onclick", "ButtonManager.Close" + name);
            Assert.False(panel.activeSelf);
        }
        Do("ButtonManager.QuitLogin");
        Assert.True(Canvas.canvas_enter.activeSelf && !Canvas.canvas_game.activeSelf && !Canvas.canvas_setup.activeSelf);
        Do("ButtonManager.Refuse");
        Assert.True(Quit);
    }

    [Fact]
    public void Slot_SpinsThreeReelsForSixSeconds_ShowsItsReward_AndItsPanels()
    {
        Launch();
        var slot = Program.Manager.GetComponent<SlotManager>();
        // Starting through ButtonManager only logs that no ad is available; the spin below calls
        // SlotManager directly.
        Do("ButtonManager.ToSlot", "ButtonManager.StartSlot");
        Assert.Contains("当前无广告", Log);
        // Reads the name of each reel's second child, which changes as the reels spin.
        string Reels() => string.Join(",", new[] { slot.slot1, slot.slot2, slot.slot3 }.Select(r => r.GetChild(1).name));
        var seen = new HashSet<string>();
        Do("SlotManager.StartSlot");
        for (int i = 0; i < 25; i++)
        {
            Player.Frame();
            seen.Add(Reels());
        }
        // Over 25 frames of 0.02 s (0.5 s), more than three different reel combinations must
        // appear, so the reels are moving.
        Assert.True(seen.Count > 3);
        // 0.5 s of frames plus 5.2 s gives 5.7 s, enough for the spin to stop and show the reward
        // over the shelter.
        Do("wait 5.2");
        Assert.True(slot.slotreward.activeSelf && Canvas.canvas_shelter.activeSelf);
        Assert.NotEqual(slot.slot1.GetChild(1).name, slot.slot2.GetChild(1).name);
        // The reward and the shelter disappear by themselves 1.5 s later.
        Do("wait 1.5");
        Assert.False(slot.slotreward.activeSelf || Canvas.canvas_shelter.activeSelf);
        Do("ButtonManager.ToSlotRule");
        Assert.True(Canvas.canvas_slotrule.activeSelf && !Canvas.canvas_slot.activeSelf);
        Do("ButtonManager.CloseSlotRule", "ButtonManager.ToPreviousWin");
        Assert.True(Canvas.canvas_slot.activeSelf && Canvas.canvas_previouswin.activeSelf);
        Do("ButtonManager.ClosePreviousWin", "ButtonManager.CloseSlot");
        Assert.False(Canvas.canvas_slot.activeSelf || Canvas.canvas_previouswin.activeSelf);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TapEffect_StepsItsSprites_AndStopsOnTheLastUnlessLooping(bool loop)
    {
        Program.Build();
        // Child 26 of the block prefab holds the tap effect; the copy gets its own copy of the
        // animSprite array.
        var effect = Object.Instantiate(Game.blockprefab.transform.GetChild(26).gameObject);
        effect.SetActive(true);
        var animation = effect.GetComponent<FrameAnimtion3D>();
        animation.isLoop = loop;
        var shown = new List<Sprite>();
        for (int i = 0; i < 100; i++)
        {
            Player.Frame();
            shown.Add(effect.GetComponent<Image>().sprite);
        }
        Sprite last = animation.animSprite.Last();
        // Distinct keeps the order in which sprites first appear, so this checks that every sprite
        // is shown, in order, with none left out.
        Assert.Equal(animation.animSprite, shown.Distinct().Where(s => s != null));
        // Once the last sprite appears, a non-looping animation shows only that sprite from then
        // on, while a looping one starts its sprites over.
        Assert.Equal(!loop, shown.SkipWhile(s => s != last).All(s => s == last));
    }
}
