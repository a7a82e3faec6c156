/*
 * Runs each job of the game on the scene that Play.Start builds, after seeding PlayerPrefs with
 * the given key and value pairs. Each test drives the scene with scripted steps through Do, such
 * as clicks, typing, touches and waits. It advances time with Play.Until or single Engine.Frame
 * calls, then reads back texts, prefs, analytics events and object states. Scores, run flags and
 * prefs are static, so every test starts with its own Play.Start or Play.ContinueOffered call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of ../shared/JOBS.md, on the example's scene.</summary>
public class JobTests
{
    [Fact]
    public void Job01_StartShowsTheMenu()
    {
        // The seeded best of 120 must show as text, RemoveAds 1 must hide the remove-ads image,
        // and MUSIC_SETTING 1 must mute the music; with no attempt key the counter reads #0.
        var s = Play.Start(("best", 120), ("RemoveAds", 1), ("MUSIC_SETTING", 1));
        Assert.True(s.Shown("Main"));
        Assert.Equal("120", s.ui.txts.best.text);
        Assert.Equal("#0", s.ui.txts.attempt.text);
        Assert.False(s.ui.btns.challenge.gameObject.activeSelf);
        Assert.Equal(1, SaveLoadManager.getAdImpCount());
        Assert.False(s.game.removeAds.image.enabled);
        Assert.True(MusicController.instance.GetComponent<AudioSource>().mute);
        // One second of frames gives the FPS display time to show its first reading.
        s.Do("wait 1");
        Assert.Equal("(60 fps)", FPSDisplay.Instance._textFPS.text);
        Assert.Equal((Color)FPSDisplay.Instance._goodColor, FPSDisplay.Instance._textFPS.color);
    }

    [Fact]
    public void Job02_NormalRunRisesBuildsAndScores()
    {
        var s = Play.Start(("attempt", 4));
        s.Do("click Play", "wait 14");
        Assert.True(s.Shown("GameIn") && !s.Shown("Main") && !s.Shown("Hand"));
        // The camera rises at GameManager.speed per second; for example, a speed of 10 allows y
        // between 139.5 and 140.1 after 14 seconds.
        Assert.InRange(s.camera.transform.position.y, 14 * GameManager.speed - 0.5f, 14 * GameManager.speed + 0.1f);
        Assert.Equal("FirstLong(Clone)", s.spawner.list_createdLevels[0].name);
        Assert.Equal("1 / 45", s.ui.txts.gameInLevel.text);
        Assert.Equal("1", s.Built(1).txt_level.text);
        Assert.InRange(ScoreHandler.score, 140, 160);
        // The shown score is the float score truncated to an int, as in 152.8 shown as 152.
        Assert.Equal(((int)ScoreHandler.score).ToString(), s.ui.txts.gameInScore.text);
    }

    [Fact]
    public void Job03_ShieldFollowsTheFingerAndTheSensitivity()
    {
        var s = Play.Start(("attempt", 4));
        // With orthographicSize 5 on the 960 px high camera, one world unit is 96 px. The first
        // drag from the screen centre therefore covers 1 unit and the second 0.5 unit; the
        // expected shield x, about 1 and then about 2, checks the sensitivity typed in between.
        s.Do("click Play", "wait 1", "press 270 480", "drag 366 480", "wait 0.5", "release");
        Assert.InRange(s.shield.transform.localPosition.x, 0.95f, 1.05f);
        Assert.InRange(s.shield.transform.localPosition.y, -0.1f, 0.1f);
        s.Do("type Sensitivity 20", "press 100 100", "drag 148 100", "wait 0.5", "release");
        Assert.InRange(s.shield.transform.localPosition.x, 1.95f, 2.05f);
    }

    [Fact]
    public void Job04_ObstaclesFallSpawnAndLeave()
    {
        var s = Play.Start(("attempt", 4));
        s.Do("type Level 1", "click LevelPlay");
        Play.Until(() => s.spawner.list_createdLevels.Count == 2);
        var repeater = s.Built(1).GetComponentInChildren<Repeater>();
        var enemy = s.Built(1).transform.Find("Enemy").gameObject;
        var body = enemy.GetComponent<Rigidbody2D>();
        Assert.Equal(0, body.gravityScale);
        // Each repeated copy gets a sideways velocity of 0.3 times its index, giving 0, 0.3 and
        // 0.6; one frame later it rises at 1.5 times the game speed.
        for (int copy = 1; copy <= 3; copy++)
        {
            Play.Until(() => repeater.GetComponentsInChildren<GoUp>().Length == copy);
            var spawned = repeater.GetComponentsInChildren<GoUp>().Last();
            Assert.Equal(0.3f * (copy - 1), spawned.GetComponent<Rigidbody2D>().velocity.x, 3);
            Assert.NotEqual(0, spawned.GetComponent<Rigidbody2D>().angularVelocity);
            Engine.Frame();
            Assert.Equal(1.5f * GameManager.speed, spawned.GetComponent<Rigidbody2D>().velocity.y, 3);
        }
        // The enemy switches from zero gravity to falling once it is 3.9 to 4 units above the
        // camera. The run must still be going after the enemy is gone.
        Play.Until(() => body.gravityScale == 1);
        Assert.InRange(enemy.transform.position.y - s.camera.transform.position.y, 3.9f, 4);
        Play.Until(() => !enemy, 3);
        Assert.True(GameManager.isRunning);
    }

    [Fact]
    public void Job05_GameOverResetsToTheMenu()
    {
        var s = Play.Start(("attempt", 4));
        s.Do("type Level 4", "click LevelPlay");
        Play.Until(() => s.ui.img.flash.enabled);
        Assert.Equal("s7h3me", AnalyticsManager.instance.events.Last());
        Assert.Equal(0.2f, Time.timeScale);
        // The seeded attempt 4 becomes #5 once the lost run resets to the menu.
        Play.Until(() => !GameManager.isRunning && s.Shown("Main"), 5);
        Assert.True(s.Shown("GameOver") && !s.Offered());
        Assert.Equal("#5", s.ui.txts.attempt.text);
        Assert.True(SaveLoadManager.getBest() > 0);
        Assert.Equal(SaveLoadManager.getBest().ToString(), s.ui.txts.gameOverScore.text);
        Assert.Equal(s.ui.txts.best.text, s.ui.txts.gameOverScore.text);
        Assert.True(s.game._leaderBoard.activeSelf);
        s.game._leaderBoard.SetActive(false);
        // A best of 100000 cannot be beaten, so the next lost run must leave the hidden
        // leaderboard off; it showed after the first run because that run set a new best.
        PlayerPrefs.SetInt("best", 100000);
        s.LoseRun();
        Assert.False(s.game._leaderBoard.activeSelf);
        // After two resets the balloon still holds each look frame for 0.15 s.
        var looks = new List<string>();
        // At the 60 fps that Job01 checks, 81 samples span 80 frames, or 1.33 s. Divided by 0.15 s
        // per look that is about 8.9, so 8 or 9 changes.
        for (int i = 0; i < 81; i++, Engine.Frame()) looks.Add(s.game.player_1.spriteRenderer.sprite.name);
        Assert.InRange(looks.Zip(looks.Skip(1)).Count(pair => pair.First != pair.Second), 8, 9);
    }

    [Fact]
    public void Job06_WatchingTheAdContinuesAtTheLevelOfDeath()
    {
        var s = Play.ContinueOffered();
        s.Do("wait 2");
        // Two seconds after the offer appears, the countdown must read 8.
        Assert.Equal("8", s.panels["Continue"].GetComponentsInChildren<Text>().Single(t => t.name == "Counter").text);
        s.Do("click Watch");
        Assert.False(s.Offered());
        Assert.True(GameManager.isRunning && GameManager.isContinueUsed);
        Play.Until(() => s.spawner.list_createdLevels.Count == 2);
        Assert.Equal("FirstShort(Clone)", s.spawner.list_createdLevels[0].name);
        Assert.Equal(4, s.Built(1).number);
        Assert.Equal("3 / 45", s.ui.txts.gameInLevel.text);
        Play.Until(() => !GameManager.isRunning);
        // The continue is offered at most once per run, so the second death goes straight on.
        Assert.False(s.Offered());
        Assert.Equal(11, SaveLoadManager.getAttempt());
    }

    [Fact]
    public void Job07_ChallengeWonWithTwoBalloonsLeft()
    {
        var s = Play.Start(("attempt", 1));
        s.Do("click Challenge");
        Assert.Equal("1", s.ui.txts.crntChallenceNumber.text);
        s.Do("click Start");
        Assert.All(s.game.player_3, p => Assert.True(p.gameObject.activeSelf));
        Play.Until(() => s.panels["Completed"].activeSelf);
        // Exactly one of the three balloons is hidden, so two remain, which earns 2 stars.
        Assert.Equal(1, s.game.player_3.Count(p => !p.spriteRenderer.enabled));
        Assert.All(s.challenges.confetti.GetComponentsInChildren<ParticleSystem>(), p => Assert.True(p.isPlaying));
        Assert.Equal("Challenge 1 completed: 2 stars", s.ui.txts.challengeResult.text);
        Assert.Equal(2, SaveLoadManager.getChallengeStar(0));
        Assert.Equal(1, SaveLoadManager.getCurrentChallenge());
        s.Do("click Next");
        Assert.True(s.panels["Challenge"].activeSelf);
        Assert.Equal("2", s.ui.txts.crntChallenceNumber.text);
        // Saving a lower star count must keep the earlier 2, and it must not move the current
        // challenge.
        SaveLoadManager.setChallengeStar(0, 1);
        Assert.Equal(2, SaveLoadManager.getChallengeStar(0));
        Assert.Equal(1, SaveLoadManager.getCurrentChallenge());
    }

    [Fact]
    public void Job08_MissionUnlocksALook()
    {
        var s = Play.Start(("best", 500));
        // Page 1 of the missions scroll holds the best-score mission that the seeded best of 500
        // completes.
        s.Do("click Missions", "page 1");
        Assert.Equal("Reach a best score of 500", s.missions.txt_explanation.text);
        Assert.Equal("(Completed)", s.missions.txt_process.text);
        s.Do("click Select", "click Close", "wait 1.5");
        Assert.Equal(1, PlayerPrefs.GetInt("selectedChar"));
        // Selecting a look and closing must raise the played-with-balls count to 2.
        Assert.Equal(2, SaveLoadManager.getPlayedWithBallsCount());
        Assert.StartsWith("look1_", s.game.player_1.spriteRenderer.sprite.name);
    }

    [Fact]
    public void Job09_MusicButtonTogglesAndKeepsTheSetting()
    {
        var s = Play.Start();
        var source = MusicController.instance.GetComponent<AudioSource>();
        // MUSIC_SETTING 1 stands for muted and 0 for playing, and each click flips both the mute
        // and the button sprite.
        s.Do("click Music");
        Assert.True(source.mute);
        Assert.Equal("musicOff", s.buttons["Music"].image.sprite.name);
        Assert.Equal(1, PlayerPrefs.GetInt("MUSIC_SETTING"));
        s.Do("click Music");
        Assert.False(source.mute);
        Assert.Equal("musicOn", s.buttons["Music"].image.sprite.name);
        Assert.Equal(0, PlayerPrefs.GetInt("MUSIC_SETTING"));
    }

    [Fact]
    public void Job10_LevelFieldForcesTheLevel()
    {
        var s = Play.Start(("attempt", 10));
        s.Do("type Level 7", "click LevelPlay");
        // Both levels built after the first must take the typed level 7, not the one that attempt
        // 10 would give.
        Play.Until(() => s.spawner.list_createdLevels.Count == 3);
        Assert.Equal(7, s.Built(1).number);
        Assert.Equal(7, s.Built(2).number);
    }

    [Fact]
    public void Job11_RateUsOnTheFifthAndTwentiethGameOverOpensTheStore()
    {
        var s = Play.Start(("attempt", 10));
        // Twenty lost runs in a row must open the rate-us panel only after the 5th and the 20th.
        // After the 5th, the console is captured to read the URL that the click prints, and then
        // the panel is closed so later runs start without it.
        for (int gameOver = 1; gameOver <= 20; gameOver++)
        {
            s.LoseRun();
            Assert.Equal(gameOver == 5 || gameOver == 20, s.panels["RateUs"].activeSelf);
            if (gameOver != 5) continue;
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            s.Do("click RateUs");
            Console.SetOut(console);
            Assert.Contains("open URL: https://play.google.com/store/apps/details?id=" + Application.identifier, output.ToString());
            s.panels["RateUs"].SetActive(false);
        }
    }

    [Fact]
    public void Job12_AdImpressionsAndClicksAreCounted()
    {
        // The seeded 9 impressions become 10 at start, which logs a lifetime milestone event; once
        // no-ads is set, a reset must not count another impression.
        var s = Play.Start(("AdImpCount", 9));
        Assert.Equal(10, SaveLoadManager.getAdImpCount());
        Assert.Equal("lifeTimeAdImp_10 n", AnalyticsManager.instance.events.Last());
        SaveLoadManager.SetNoAds(1);
        Assert.True(SaveLoadManager.hasNoAds());
        s.game.ResetGame();
        Assert.Equal(10, SaveLoadManager.getAdImpCount());
        // Each counted ad click logs its running total in the event name.
        SaveLoadManager.increaseClickCount();
        Assert.Equal("lifeTimeAdClick_1 n", AnalyticsManager.instance.events.Last());
        SaveLoadManager.increaseClickCount();
        Assert.Equal("lifeTimeAdClick_2 n", AnalyticsManager.instance.events.Last());
    }
}
