/*
 * Drives the in-game scene one feature per test. Each test sets save fields on Global, loads the
 * scene through the shared Load helper, then steps whole frames with InGameScene.Frames and acts
 * on it through Trigger, Collide, Press and Release. It then asserts on the manager's widgets,
 * Global, PlayerPrefs and the engine's record log. Unless a test changes them, slot one is Char01
 * with 70 health and the partner is Char02, so most health figures start from 70. Frame counts
 * land just before or just after a timed change, so changing a duration means changing the
 * matching count here.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each thing the in-game scene does, from stage setup to replay.</summary>
public class GameplayTests : SceneTest
{
    /// <summary>
    /// Stage 4 has no music: its clip name is null and no "Bgm plays" record is logged, and the
    /// null in the music column drives both of those asserts.
    /// </summary>
    [Theory]
    [InlineData("1", "Easy", "STAGE 1", "stage_easy", "BackGround1", "EasyStage")]
    [InlineData("2", "Normal", "STAGE 2", "stage_Nomal", "BackGround2", "NormalStage")]
    [InlineData("3", "Hard", "STAGE 3", "stage_hard", "BackGround3", "HardStage")]
    [InlineData("4", "Hell", null, "stage_hell", "BackGround4", "HellStage")]
    public void StageSetupShowsTheChosenStage(string stage, string label, string music, string sprite, string background, string course)
    {
        var m = Load(stage);

        Assert.Equal(music, m.Bgm.clip?.name);
        Assert.Equal(music == null ? 0 : 1, Engine.Records.Count(r => r.StartsWith("Bgm plays")));
        Assert.Equal(label, Text(m.Sub_GUI, "StageTxt"));
        Assert.Equal(sprite, Sprite(m.Sub_GUI, "StageBg"));
        // The result and pause screens repeat the stage label and sprite, so both are checked the
        // same way.
        foreach (var gui in new[] { m.Final_GUI, m.Pause_GUI })
        {
            Assert.Equal(label, Text(gui, "Canvas/stageTxt"));
            Assert.Equal(sprite, Sprite(gui, "Canvas/stageBg"));
        }
        Assert.Equal(stage == "4", Find(m.Sub_GUI, "HellTxt").active);
        Assert.True(Find(m.StageBG, background).active);
        Assert.True(Find(m.StageObj, course).active);
    }

    [Fact]
    public void TeamSetupLoadsEachCharactersLookAndHealth()
    {
        // Slot one is character 3 at level 4 and the partner is character 4 at level 10, so slot
        // one's bar reads 100 at full. The partner's reads 270 with width 1.63, the same figures
        // RuleTests gives for level 10.
        Global.u_char01_sel = "3";
        Global.u_char03_lv = "4";
        Global.u_char04_lv = "10";
        var m = Load(partner: "4");

        Assert.Equal("Char03_Ingame", m.Player.runtimeAnimatorController.name);
        Assert.Equal("HpChar03", Sprite(m.rect1.gameObject, "Char01"));
        Assert.Equal("HpChar04", Sprite(m.rect2.gameObject, "Char02"));
        Assert.Equal(100, m.healthBarSlider1.maxValue);
        Assert.Equal(100, m.healthBarSlider1.value);
        // Level also scales the bar's child widths, here to 1.21 for the fill and 1.15 for the
        // background.
        Assert.Equal(1.21, Find(m.healthBarSlider1.gameObject, "Fill Area").transform.localScale.x, 3);
        Assert.Equal(1.15, Find(m.healthBarSlider1.gameObject, "Background").transform.localScale.x, 3);
        Assert.Equal(270, m.healthBarSlider2.value);
        Assert.Equal(1.63, Find(m.healthBarSlider2.gameObject, "BackBg2/Panel").transform.localScale.x, 3);
        Assert.True(m.Hp2.enabled);
    }

    [Fact]
    public void CoinItemDoublesGoldAndOneIsUsed()
    {
        // With two coin items owned, ending the run spends exactly one, in Global and in
        // PlayerPrefs alike.
        Global.u_item02 = "2";
        var m = Load();

        Assert.True(m.Item_Coin.active);
        Assert.True(Find(m.Final_GUI, "Canvas/Coinx2").active);
        InGameScene.Trigger(m, "SilverCoin");
        InGameScene.Frames(1);
        // A silver coin pays 10 without the item (see WithoutTheCoinItemGoldIsSingle and
        // GameOverTwiceCountsPlayAndGoldOnce), so 20 here is the doubled amount.
        Assert.Equal("20", m.Text_Gold.text);
        EndRun(m);
        Assert.Equal("1", Global.u_item02);
        Assert.Equal("1", PlayerPrefs.GetString("u_item02"));
    }

    [Fact]
    public void RunLoopDrainsRecoversScoresAndBlinks()
    {
        // Upgrade 5 on the partner recovers 10 per step, so bar two goes from 10 to 20 in the
        // first frame; the three tag items show as "3".
        Global.u_item01 = "3";
        Global.u_char02_up = "5";
        var m = Load();
        m.healthBarSlider2.value = 10;

        InGameScene.Frames(1);
        Assert.Equal(20, m.healthBarSlider2.value);
        Assert.Equal("0", m.Text_Gold.text);
        Assert.Equal("3", m.item3_count.text);
        Assert.True(m.Handle1.active);
        Assert.False(m.Handle2.active);
        // Handle1 blinks at the start: it is shown after frame 1 and hidden by frame 13.
        InGameScene.Frames(12);
        Assert.False(m.Handle1.active);
        InGameScene.Frames(47);
        // After 60 frames in all, bar one has drained from 70 to 69, the score reads 50 and the
        // meter 5M.
        Assert.Equal(69, m.healthBarSlider1.value, 3);
        Assert.Equal("50", m.Text_score.text);
        Assert.Equal("5M", m.Text_Meter.text);
        // By frame 660 bar two has had only one more step, to 30, so recovery is not applied every
        // frame.
        InGameScene.Frames(600);
        Assert.Equal(30, m.healthBarSlider2.value);
    }

    [Fact]
    public void GasButtonLiftsThePlayer()
    {
        var m = Load();
        var body = m.GetComponent<Rigidbody2D>();

        // By the third frame held the effect shows and upward velocity reads 1.5. Sound 8 plays
        // once per press, not once per frame, as the second press adds exactly one more.
        InGameScene.Press(m.GB);
        InGameScene.Frames(3);
        Assert.True(Find(m.gameObject, "GasEffect").active);
        Assert.Equal(1.5f, body.velocity.y);
        Assert.Equal(1, Count("PlayClipAtPoint sound 8"));
        InGameScene.Release(m.GB);
        InGameScene.Frames(1);
        Assert.False(Find(m.gameObject, "GasEffect").active);
        InGameScene.Press(m.GB);
        InGameScene.Frames(1);
        Assert.Equal(2, Count("PlayClipAtPoint sound 8"));
    }

    [Fact]
    public void FireButtonThrowsShuriken()
    {
        var m = Load();

        // Holding fire for 30 frames throws one shuriken per frame from the same spawn point, and
        // the 10 frames after release add none.
        InGameScene.Press(m.GB2);
        InGameScene.Frames(30);
        InGameScene.Release(m.GB2);
        InGameScene.Frames(10);
        Assert.Equal(30, Count("Player Animator.SetTrigger attack"));
        Assert.Equal(30, Count("Instantiate Shuriken(Clone) at (-2.0, 1.2, 0.0)"));
    }

    [Theory]
    [InlineData("SilverCoin", "20", "200", "A_SilverCoinEffect", 0)]
    [InlineData("GoldCoin", "40", "400", "A_GoldCoinEffect", 0)]
    [InlineData("BigCoin", "60", "600", "A_GoldCoinEffect", 2)]
    [InlineData("Eat03", "0", "400", "A_DiaEffect", 3)]
    [InlineData("GemGreenR", "0", "1,000", "D_GreenJemEffect", 4)]
    public void PickupsPayGoldAndScore(string tag, string gold, string score, string effect, int sound)
    {
        // With one coin item and game speed 2, gold is the doubled value; Eat03 and the green gem
        // pay score only.
        Global.u_item02 = "1";
        Global.game_speed = 2f;
        var m = Load();

        // A collected pickup stays active, swaps to its effect sprite and moves to x -2.3; only
        // the pickups that pay no gold turn their Animator on.
        var pickup = InGameScene.Trigger(m, tag);
        InGameScene.Frames(1);
        Assert.Equal(gold, m.Text_Gold.text);
        Assert.Equal(score, m.Text_score.text);
        Assert.Equal(effect, pickup.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(-2.3, pickup.transform.position.x, 3);
        Assert.Equal(gold == "0", pickup.GetComponent<Animator>().enabled);
        Assert.True(pickup.active);
        Assert.Equal(1, Count("PlayClipAtPoint sound " + sound));
    }

    [Theory]
    [InlineData("Item01")]
    [InlineData("Item_30")]
    [InlineData("Item_40")]
    [InlineData("Item_60")]
    public void HealthItemsRefillTheActiveBar(string tag)
    {
        var m = Load();
        // From 20, each of the four items adds 40 and hides itself; a second one stops bar one at
        // 70, the level-1 maximum.
        m.healthBarSlider1.value = 20;

        var item = InGameScene.Trigger(m, tag);
        Assert.Equal(60, m.healthBarSlider1.value);
        Assert.False(item.active);
        Assert.Equal(1, Count("PlayClipAtPoint sound 5"));
        InGameScene.Trigger(m, tag);
        Assert.Equal(70, m.healthBarSlider1.value);
        Assert.Equal(70, m.healthBarSlider2.value);
    }

    [Theory]
    [InlineData(false, "Obstacle", 20, "D_FireDemage", 1)]
    [InlineData(false, "Roof_Top", 20, "D_FireDemage", 1.7)]
    [InlineData(false, "Roof_Bottom", 20, "D_FireDemage", 1)]
    [InlineData(true, "Obstacle2", 20, "H_FireSkull", 1)]
    [InlineData(true, "hurdle01", 50, "D_FireDemage", 1)]
    public void HitsCostHealthAndStunTheRunner(bool trigger, string tag, float loss, string sprite, float y)
    {
        var m = Load();
        // The 120 frames first get past the opening window in which hits cost nothing (see
        // NoDamageInTheBlinkWindowOrTheBonusStage).
        InGameScene.Frames(120);
        m.transform.position = new Vector3(-2, 3, 0);
        var hp = m.healthBarSlider1.value;

        // Obstacle2 and hurdle01 hit by trigger and the rest by collision; hurdle01 costs 50 and
        // the others 20.
        var obstacle = trigger ? InGameScene.Trigger(m, tag) : InGameScene.Collide(m, tag);
        Assert.Equal(hp - loss, m.healthBarSlider1.value, 3);
        Assert.Equal(sprite, m.Player.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(0, m.GetComponent<Rigidbody2D>().gravityScale);
        Assert.False(m.Player.enabled);
        // Roofs stay active and set the runner to y 1.7 (top) or 1 (bottom); any other obstacle is
        // hidden and y stays at 3.
        Assert.Equal(tag.StartsWith("Roof"), obstacle.active);
        Assert.Equal(tag.StartsWith("Roof") ? y : 3, m.transform.position.y, 3);
        // The stun ends within 25 frames: zero gravity and the stopped animator are both restored
        // by then.
        InGameScene.Frames(25);
        Assert.Equal(1, m.GetComponent<Rigidbody2D>().gravityScale);
        Assert.True(m.Player.enabled);
    }

    [Fact]
    public void TagSwapsTheRunners()
    {
        Global.u_item01 = "2";
        var m = Load();
        var tag = m.TagBtn.GetComponent<Button>();

        // Tagging at once swaps the runner's look, the bars' sort order, the frame positions and
        // the back panels, and locks the button.
        m.CharChange(2);
        Assert.Equal("Char02_Ingame", m.Player.runtimeAnimatorController.name);
        Assert.Equal((-2, -1), (m.Hp1.sortingOrder, m.Hp2.sortingOrder));
        Assert.Equal((24f, -17f), (m.rect1.localPosition.x, m.rect1.localPosition.y));
        Assert.Equal((0f, 0f), (m.rect2.localPosition.x, m.rect2.localPosition.y));
        Assert.True(m.BackBG1.active);
        Assert.False(m.BackBG2.active);
        Assert.False(tag.interactable);
        // The tag item count falls from 2 to 1 only a few frames later, and the partner, now
        // running, drains below 70.
        InGameScene.Frames(6);
        Assert.Equal("1", m.item3_count.text);
        Assert.True(m.healthBarSlider2.value < 70);
        // The button unlocks again within 186 frames of the tag.
        InGameScene.Frames(180);
        Assert.True(tag.interactable);

        // A second tag swaps back, so CharChange(2) toggles between the two runners rather than
        // selecting character 2.
        m.CharChange(2);
        Assert.Equal("Char01_Ingame", m.Player.runtimeAnimatorController.name);
        Assert.Equal((0f, 0f), (m.rect1.localPosition.x, m.rect1.localPosition.y));
        Assert.False(m.BackBG1.active);
        Assert.True(m.BackBG2.active);
    }

    [Fact]
    public void PartnerTakesOverThenTheRunEnds()
    {
        var m = Load();
        InGameScene.Frames(1);

        // With bar one emptied, the partner takes over within 6 frames instead of the run ending.
        m.healthBarSlider1.value = 0;
        InGameScene.Frames(6);
        Assert.Equal("Char02_Ingame", m.Player.runtimeAnimatorController.name);
        Assert.Equal(-1, m.Hp2.sortingOrder);
        Assert.False(m.FinishGUI.active);
        InGameScene.Frames(6);
        Assert.True(m.healthBarSlider2.value < 70);
        Assert.Equal(0, m.healthBarSlider1.value);

        // A small nonzero value lets the partner's own drain empty the bar within 12 frames, and
        // the run then ends in game over.
        m.healthBarSlider2.value = 0.05f;
        InGameScene.Frames(12);
        Assert.True(m.FinishGUI.active);
        Assert.True(Find(m.FinishGUI, "gameover").active);
    }

    [Fact]
    public void FeverRunsTheBonusStageWithACutIn()
    {
        var m = Load();
        InGameScene.Frames(1);
        var hp = m.healthBarSlider1.value;

        // The start line hides itself, and on the next frame the bonus stage begins: bonus music,
        // the bonus background and course in place of stage 1's, and the fever effect.
        var line = InGameScene.Trigger(m, "StartLine");
        Assert.False(line.active);
        InGameScene.Frames(1);
        Assert.Equal("BONUS_STAGE", m.Bgm.clip.name);
        Assert.True(Find(m.StageBG, "BackGroundB").active && Find(m.StageObj, "BonusStage").active);
        Assert.False(Find(m.StageBG, "BackGround1").active || Find(m.StageObj, "EasyStage").active);
        Assert.True(Find(m.gameObject, "FeverEffect").active);
        // The cut-in screen is up 51 frames after the start line with Fever at y 120, still there
        // 30 frames later and gone after 30 more. bonus_stage is then back to "0" and bar one
        // never drained.
        InGameScene.Frames(50);
        Assert.True(m.FeverGUI.active);
        Assert.Equal("cut-in_01", Sprite(m.FeverGUI, "Char"));
        Assert.Equal(280, Find(m.FeverGUI, "Cut").transform.localPosition.x);
        Assert.Equal(120, Find(m.FeverGUI, "Fever").transform.localPosition.y);
        InGameScene.Frames(30);
        Assert.Equal(120, Find(m.FeverGUI, "Fever").transform.localPosition.y);
        InGameScene.Frames(30);
        Assert.False(m.FeverGUI.active);
        Assert.Equal("0", Global.bonus_stage);
        Assert.Equal(hp, m.healthBarSlider1.value);
    }

    [Fact]
    public void FinishLineInHellGoesBackToTheHellCourse()
    {
        var m = Load("4");
        InGameScene.Trigger(m, "StartLine");
        InGameScene.Frames(120);
        Assert.False(Find(m.StageObj, "HellStage").active);

        // In Hell the finish line returns to the Hell course and background instead of clearing,
        // with the STAGE 3 clip; drain resumes and no finish screen appears.
        InGameScene.Trigger(m, "FinishLine");
        InGameScene.Frames(1);
        Assert.Equal("STAGE 3", m.Bgm.clip.name);
        Assert.True(Find(m.StageObj, "HellStage").active && Find(m.StageBG, "BackGround4").active);
        Assert.False(Find(m.StageObj, "BonusStage").active || Find(m.gameObject, "FeverEffect").active);
        var hp = m.healthBarSlider1.value;
        InGameScene.Frames(6);
        Assert.True(m.healthBarSlider1.value < hp);
        Assert.False(m.FinishGUI.active);
    }

    [Fact]
    public void StageClearUnlocksTheNextStage()
    {
        // Clearing stage 2 with 2 unlocked raises the unlock to 3 in Global and PlayerPrefs, shows
        // the clear screen and stops time.
        Global.u_stage_unlock = "2";
        var m = Load("2");

        InGameScene.Trigger(m, "FinishLine");
        Assert.Equal("3", Global.u_stage_unlock);
        Assert.Equal("3", PlayerPrefs.GetString("u_stage_unlock"));
        Assert.True(m.FinishGUI.active);
        Assert.True(Find(m.FinishGUI, "clear").active);
        Assert.False(Find(m.FinishGUI, "gameover").active);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void GameOverShowsTheScoreAndKeepsRecords()
    {
        // Solo run starting with 100 gold: after 60 frames one gold coin pays 20 without the item.
        // The score ends at 250 and saved gold at 100 + 20 = 120, and the fresh-save records
        // become this run's figures with the new-record badge, sound 6, the leaderboard post and
        // two analytics events in order.
        Global.u_gold = "100";
        var m = Load(partner: "0");
        InGameScene.Frames(60);
        InGameScene.Trigger(m, "GoldCoin");

        EndRun(m);
        Assert.True(m.FinishGUI.active);
        Assert.True(Find(m.FinishGUI, "gameover").active);
        Assert.Equal("250", Text(m.Final_GUI, "Canvas/score"));
        Assert.Equal("20", Text(m.Final_GUI, "Canvas/CoinTxt"));
        Assert.Equal("UI_grade_d", Sprite(m.Final_GUI, "Canvas/grade"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(("1", "1", "20", "250"), (Global.myrecord_playtime, Global.myrecord_play, Global.myrecord_gold, Global.myrecord_score));
        Assert.Equal("250", PlayerPrefs.GetString("myrecord_score"));
        Assert.Equal("1", PlayerPrefs.GetString("myrecord_play"));
        Assert.True(Find(m.Final_GUI, "Canvas/newrecord").active);
        Assert.Equal(1, Count("PlayClipAtPoint sound 6"));
        Assert.Equal(250, Social.Scores[GPGS.BoardId]);
        Assert.Equal("120", PlayerPrefs.GetString("u_gold"));
        Assert.Equal(new[] { "Adbrix.firstTimeExperience Play_easy1", "Adbrix.retention Play_easy1" }, Engine.Records.Where(r => r.StartsWith("Adbrix")));
    }

    [Fact]
    public void ResultScreenFollowsTheAd()
    {
        var m = Load();
        EndRun(m);

        // The finish screen holds for 148 frames after the run ends. On the next frame the
        // interstitial shows once, the result screen replaces it, the full-banner event is logged
        // and IGA_AD_Banner is set to 1.
        InGameScene.Frames(148);
        Assert.True(m.FinishGUI.active);
        Assert.False(m.Final_GUI.active);
        InGameScene.Frames(1);
        Assert.False(m.FinishGUI.active);
        Assert.Equal(1, Count("InterstitialAd shown"));
        Assert.True(m.Final_GUI.active);
        Assert.Contains("Adbrix.retention AD_banner_full1", Engine.Records);
        Assert.Equal(1, PlayerPrefs.GetInt("IGA_AD_Banner"));
    }

    [Fact]
    public void PauseStopsTheRunUntilUnpaused()
    {
        var m = Load();
        InGameScene.Frames(1);
        var hp = m.healthBarSlider1.value;

        // While paused, 60 frames change neither health nor score; after UnPause the drain
        // resumes.
        m.Pause();
        InGameScene.Frames(60);
        Assert.True(m.Pause_GUI.active);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(hp, m.healthBarSlider1.value);
        Assert.Equal("10", m.Text_score.text);
        m.UnPause();
        Assert.False(m.Pause_GUI.active);
        InGameScene.Frames(60);
        Assert.True(m.healthBarSlider1.value < hp);
    }

    [Fact]
    public void ReplayStartsANewRunWithTheSavedItemsAndMainGoesToTheLobby()
    {
        // Replay saves what is left before reloading: the tag used one of the 2 tag items and the
        // coin run one of the 3 coin items.
        Global.u_item01 = "2";
        Global.u_item02 = "3";
        var m = Load();
        m.CharChange(2);
        m.Pause();

        m.Replay();
        Assert.Equal("InGameScene", Engine.LoadedScene);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(("1", "2"), (PlayerPrefs.GetString("u_item01"), PlayerPrefs.GetString("u_item02")));
        // The next run starts with those saved counts, and MainGo opens the lobby after that run
        // has also spent a coin item, leaving 1.
        var again = InGameScene.Load();
        InGameScene.Frames(1);
        Assert.Equal("1", again.item3_count.text);
        Assert.True(again.Item_Coin.active);

        again.MainGo();
        Assert.Equal("LobbyScene", Engine.LoadedScene);
        Assert.Equal("1", Global.u_item02);
    }
}
