/*
 * Pins the rules gameplay depends on at their boundaries, each test again starting from a fresh
 * save and driving the scene with the shared helpers. Several tests show the other side of a
 * branch covered in GameplayTests: no coin item, no partner, no ad fill, a record not beaten.
 * Values such as 79 and 80 gems or levels 1 and 10 sit on the edges of a table or threshold, so a
 * change there should move these values together.
 */
using System.Linq;
using GoogleMobileAds.Common;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules and branches that gameplay rests on, related cases grouped.</summary>
public class RuleTests : SceneTest
{
    [Fact]
    public void SoundMuteSilencesMusicAndEffects()
    {
        // With TotalSoundMute set to "Y", the music is muted and neither a coin nor the gas plays
        // any clip.
        Global.TotalSoundMute = "Y";
        var m = Load();

        Assert.True(m.Bgm.mute);
        InGameScene.Trigger(m, "SilverCoin");
        InGameScene.Press(m.GB);
        InGameScene.Frames(1);
        Assert.DoesNotContain(Engine.Records, r => r.StartsWith("PlayClipAtPoint"));
    }

    [Theory]
    [InlineData("1", "1", 70, 1.0, 2)]
    [InlineData("10", "10", 270, 1.63, 40)]
    public void LevelAndUpgradeTablesAtTheirEnds(string level, string upgrade, float hp, double width, float gain)
    {
        Global.u_char01_lv = level;
        Global.u_char02_up = upgrade;
        var m = Load();
        m.healthBarSlider2.value = 1;

        Assert.Equal(hp, m.healthBarSlider1.maxValue);
        Assert.Equal(width, Find(m.healthBarSlider1.gameObject, "Handle Slide Area").transform.localScale.x, 3);
        InGameScene.Frames(1);
        Assert.Equal(1 + gain, m.healthBarSlider2.value);
    }

    [Fact]
    public void SoloPlayEndsWithBarOneAlone()
    {
        // Partner "0" leaves bar two disabled and empty, so emptying bar one ends the run with
        // Char01 still shown.
        var m = Load(partner: "0");
        Assert.False(m.Hp2.enabled);
        Assert.Equal(0, m.healthBarSlider2.value);
        InGameScene.Frames(1);

        m.healthBarSlider1.value = 0;
        InGameScene.Frames(6);
        Assert.True(m.FinishGUI.active);
        Assert.Equal("Char01_Ingame", m.Player.runtimeAnimatorController.name);
    }

    [Theory]
    [InlineData("0", "2")]
    [InlineData("3", "0")]
    public void TagWithNoItemOrNoPartnerDoesNothing(string items, string partner)
    {
        Global.u_item01 = items;
        var m = Load(partner: partner);

        m.CharChange(2);
        InGameScene.Frames(1);
        Assert.Equal("Char01_Ingame", m.Player.runtimeAnimatorController.name);
        Assert.Equal(items, m.item3_count.text);
        Assert.True(m.TagBtn.GetComponent<Button>().interactable);
        Assert.Equal(0f, m.rect1.localPosition.x);
    }

    [Fact]
    public void NoDamageInTheBlinkWindowOrTheBonusStage()
    {
        var m = Load();
        // Right after load a hit costs nothing. After 120 frames a hit lands, and for 30 frames
        // after it even Obstacle3 does no harm; in the bonus stage roofs do no harm.
        InGameScene.Collide(m, "Obstacle");
        Assert.Equal(70, m.healthBarSlider1.value);

        InGameScene.Frames(120);
        InGameScene.Collide(m, "Obstacle");
        InGameScene.Frames(30);
        var hp = m.healthBarSlider1.value;
        InGameScene.Trigger(m, "Obstacle3");
        Assert.Equal(hp, m.healthBarSlider1.value);

        InGameScene.Frames(200);
        InGameScene.Trigger(m, "StartLine");
        InGameScene.Frames(1);
        hp = m.healthBarSlider1.value;
        InGameScene.Collide(m, "Roof_Top");
        Assert.Equal(hp, m.healthBarSlider1.value);
    }

    [Fact]
    public void GasGivesNoLiftWhenFastOrInRecoil()
    {
        var m = Load();
        var body = m.GetComponent<Rigidbody2D>();
        // With gas held, a fall at -5 keeps its speed, and so does -1 during the recoil after a
        // hit.
        InGameScene.Press(m.GB);

        body.velocity = new Vector2(0, -5);
        InGameScene.Frames(1);
        Assert.Equal(-5, body.velocity.y);
        InGameScene.Frames(120);
        InGameScene.Collide(m, "Obstacle");
        body.velocity = new Vector2(0, -1);
        InGameScene.Frames(1);
        Assert.Equal(-1, body.velocity.y);
    }

    [Fact]
    public void WithoutTheCoinItemGoldIsSingle()
    {
        // Without the coin item the coin marker is hidden, a big coin pays 30 (half the 60 the
        // item gives) and u_item02 stays "0".
        var m = Load();

        Assert.False(m.Item_Coin.active);
        Assert.False(Find(m.Final_GUI, "Canvas/Coinx2").active);
        InGameScene.Trigger(m, "BigCoin");
        EndRun(m);
        Assert.Equal("30", Text(m.Final_GUI, "Canvas/CoinTxt"));
        Assert.Equal("0", Global.u_item02);
    }

    [Theory]
    [InlineData("1", "3", "3")]
    [InlineData("3", "3", "4")]
    public void StageUnlockMovesOnlyForwardFromTheHighest(string stage, string unlocked, string after)
    {
        Global.u_stage_unlock = unlocked;
        var m = Load(stage);

        InGameScene.Trigger(m, "FinishLine");
        Assert.Equal(after, Global.u_stage_unlock);
        Assert.True(Find(m.FinishGUI, "clear").active);
    }

    [Fact]
    public void GameOverTwiceCountsPlayAndGoldOnce()
    {
        Global.u_gold = "5";
        var m = Load();
        InGameScene.Trigger(m, "SilverCoin");

        // Calling GameOver after the run has already ended still counts one play and adds the 10
        // gold once: 5 + 10 = 15.
        EndRun(m);
        m.GameOver();
        Assert.Equal("1", Global.myrecord_play);
        Assert.Equal("15", Global.u_gold);
        Assert.Equal("15", PlayerPrefs.GetString("u_gold"));
    }

    [Theory]
    [InlineData(79, 4, "UI_grade_d")]
    [InlineData(80, 0, "UI_grade_c")]
    [InlineData(319, 4, "UI_grade_a")]
    [InlineData(320, 0, "UI_grade_s")]
    public void GradeThresholdsAtTheirEdges(int gems, int diamonds, string grade)
    {
        var m = Load();
        for (int i = 0; i < gems + diamonds; i++)
        {
            InGameScene.Trigger(m, i < gems ? "GemBlueR" : "Eat01");
        }

        EndRun(m);
        Assert.Equal(grade, Sprite(m.Final_GUI, "Canvas/grade"));
    }

    [Fact]
    public void ResultScreenAtOnceWithoutAnAd()
    {
        // With no ad fill the result screen is up by frame 149, and no ad or banner event is
        // logged.
        AdNetwork.HasFill = false;
        var m = Load();
        EndRun(m);

        InGameScene.Frames(149);
        Assert.True(m.Final_GUI.active);
        Assert.False(m.FinishGUI.active);
        Assert.DoesNotContain(Engine.Records, r => r.Contains("InterstitialAd") || r.Contains("AD_banner"));
    }

    [Fact]
    public void BackKeyPausesAndUnpauses()
    {
        var m = Load();

        // One Escape press pauses, and the pause holds on following frames; a second press resumes
        // at time scale 1.
        Engine.PressKey(KeyCode.Escape);
        InGameScene.Frames(1);
        Assert.True(m.Pause_GUI.active);
        Assert.Equal(0, Time.timeScale);
        InGameScene.Frames(1);
        Assert.True(m.Pause_GUI.active);
        Engine.PressKey(KeyCode.Escape);
        InGameScene.Frames(1);
        Assert.False(m.Pause_GUI.active);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void UnpausingAfterGameOverDoesNotResumeTheRun()
    {
        var m = Load(partner: "0");
        InGameScene.Frames(1);
        m.healthBarSlider1.value = 0;
        InGameScene.Frames(6);
        var score = m.Text_score.text;
        var meter = m.Text_Meter.text;

        // After game over, pausing and unpausing leaves time stopped, the score and meter frozen,
        // and only the first play event logged.
        m.Pause();
        m.UnPause();
        InGameScene.Frames(120);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(meter, m.Text_Meter.text);
        Assert.Equal(score, m.Text_score.text);
        Assert.Equal(1, Count("Adbrix.retention Play_easy1"));
        Assert.Equal(0, Count("Adbrix.retention Play_easy2"));
    }

    [Fact]
    public void RecordNotBeatenIsKept()
    {
        // Stored bests above this run's results are kept, with no new-record badge, leaderboard
        // post or sound 6.
        Global.myrecord_score = "100000";
        Global.myrecord_gold = "500";
        Global.myrecord_playtime = "300";
        var m = Load();
        InGameScene.Trigger(m, "SilverCoin");

        EndRun(m);
        Assert.Equal(("100000", "500", "300"), (Global.myrecord_score, Global.myrecord_gold, Global.myrecord_playtime));
        Assert.False(Find(m.Final_GUI, "Canvas/newrecord").active);
        Assert.Empty(Social.Scores);
        Assert.Equal(0, Count("PlayClipAtPoint sound 6"));
    }
}
