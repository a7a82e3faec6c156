/*
 * Each test makes a fresh launch through Play.Start, drives the scene with text commands and frame
 * waits, then asserts on statics, PlayerPrefs and UI. Prefs passed to Start, such as "attempt",
 * choose which branch a test reaches, so Start must come before any Do or Until.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules and branches that the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void FirstAttemptsHoldTheCameraUntilThePress()
    {
        // With "attempt" at 3, the hand prompt is expected while the camera stays at height 0 and
        // the score at 0, until a press and release at 270, 480.
        var s = Play.Start(("attempt", 3));
        s.Do("click Play", "wait 2");
        Assert.True(s.Shown("Hand"));
        Assert.Equal(0, s.camera.transform.position.y);
        Assert.Equal(0, ScoreHandler.score);
        s.Do("press 270 480", "release", "wait 1");
        Assert.False(s.Shown("Hand"));
        Assert.True(s.camera.transform.position.y > 1.5f);
        Assert.True(ScoreHandler.score > 5);
    }

    [Fact]
    public void FirstSectionIsShortFromTheTenthAttempt()
    {
        // From "attempt" 10 on, the first level built is expected to be the FirstShort prefab's
        // clone.
        var s = Play.Start(("attempt", 10));
        s.Do("click Play");
        Assert.Equal("FirstShort(Clone)", s.spawner.list_createdLevels[0].name);
    }

    [Fact]
    public void NoContinueWithTwoAttemptsOrThreeLevelsOrFewer()
    {
        // The first run starts at attempt 2 and dies after three levels; the second starts at
        // attempt 3, which the assert on getAttempt confirms, and dies after two. Neither run may
        // offer the continue.
        var s = Play.Start(("attempt", 2));
        s.Do("click Play", "wait 0.1", "press 270 480", "release");
        s.DieAfter(3);
        Assert.False(s.Offered());
        Play.Until(() => s.Shown("Main"), 5);
        Assert.Equal(3, SaveLoadManager.getAttempt());
        s.Do("click Play", "wait 0.1", "press 270 480", "release");
        s.DieAfter(2);
        Assert.False(s.Offered());
    }

    [Fact]
    public void DecliningTheContinueOrLettingItRunOutResetsOnce()
    {
        // ContinueOffered starts at attempt 10. Letting the 11 s pass and clicking NoThanks each
        // raise the count by exactly one, to 11 and then 12.
        var s = Play.ContinueOffered();
        s.Do("wait 11");
        Assert.False(s.Offered());
        Assert.True(s.Shown("Main"));
        Assert.Equal(11, SaveLoadManager.getAttempt());
        s.Do("click Play");
        s.DieAfter(3);
        s.Do("click NoThanks", "wait 1");
        Assert.False(s.Offered());
        Assert.Equal(12, SaveLoadManager.getAttempt());
    }

    [Fact]
    public void ContinueLeavesNoOldRoutineBuildingLevels()
    {
        var s = Play.ContinueOffered();
        s.Do("click Watch");
        // With its collider off the player cannot be hit, and forceLevel 1 keeps building missable
        // levels. The label is expected to read exactly 7 once the camera passes 75 units.
        s.game.player_1.coll.enabled = false;
        LevelSpawner.forceLevel = 1;
        Play.Until(() => s.camera.transform.position.y > 75, 60);
        Assert.Equal("7 / 45", s.ui.txts.gameInLevel.text);
    }

    [Fact]
    public void ChallengeFailedWhenEveryBalloonPops()
    {
        // "crntChallange" 1 is shown to the player as challenge 2, as the result text checks.
        var s = Play.Start(("attempt", 1), ("crntChallange", 1));
        s.Do("click Challenge", "click Start");
        Play.Until(() => s.panels["Completed"].activeSelf);
        Assert.All(s.game.player_3, p => Assert.False(p.spriteRenderer.enabled));
        Assert.Equal("Challenge 2 failed", s.ui.txts.challengeResult.text);
        Assert.False(s.ui.btns.nextChallenge.interactable);
        Assert.False(PlayerPrefs.HasKey("star1"));
        Assert.DoesNotContain(s.challenges.confetti.GetComponentsInChildren<ParticleSystem>(), p => p.isPlaying);
        s.Do("click Home", "wait 0.3");
        Assert.True(s.Shown("Main") && s.game.player_1.gameObject.activeSelf);
    }

    [Fact]
    public void MissionsAreDoneFromTheirThresholds()
    {
        var s = Play.Start();
        s.Do("click Missions");
        // Indexing this sorted array by a mission's no matches the mission only while numbers run
        // from 0 without gaps; the rules need at least eleven missions.
        var missions = MissionManager.listMissions.OrderBy(m => m.no).ToArray();
        var rules = new[]
        {
            (1, "best", 500), (2, "best", 1000), (3, "best", 2000), (4, "best", 4000), (5, "attempt", 10),
            (6, "attempt", 50), (7, "attempt", 200), (8, "attempt", 300), (9, "PlayedWithTotal", 5), (10, "PlayedWithTotal", 10)
        };
        foreach (var (no, key, threshold) in rules)
        {
            // Each threshold is tested one below and exactly at it, for example best 499 not done
            // and 500 done. Clicking Missions again makes the panel read the new pref.
            PlayerPrefs.SetInt(key, threshold - 1);
            s.Do("click Missions");
            Assert.False(missions[no].isDone, "mission " + no);
            PlayerPrefs.SetInt(key, threshold);
            s.Do("click Missions");
            Assert.True(missions[no].isDone, "mission " + no);
        }
        PlayerPrefs.SetInt("PlayedWithTotal", 11);
        s.Do("click Missions");
        Assert.Equal("reward10", missions[10].img_baloon.sprite.name);
    }

    [Fact]
    public void MissionPagesLabelAndSelectLooksCountedOnce()
    {
        // Best 600 sits between mission 1's 500 and mission 2's 1000, so page 2 shows progress,
        // page 1 shows completed and page 0 is the look already selected.
        var s = Play.Start(("best", 600));
        s.Do("click Missions", "page 2");
        Assert.Equal("(600/1000)", s.missions.txt_process.text);
        Assert.False(s.missions.btn_select.interactable);
        Assert.Equal("select", s.missions.btn_select.image.sprite.name);
        s.Do("page 0");
        Assert.Equal("", s.missions.txt_process.text);
        Assert.False(s.missions.btn_select.interactable);
        Assert.Equal("selected", s.missions.btn_select.image.sprite.name);
        s.Do("page 1");
        Assert.Equal("(Completed)", s.missions.txt_process.text);
        // Select is clicked on page 1 twice, with page 0 in between, yet the count must be 2.
        s.Do("click Select", "page 0", "click Select", "page 1", "click Select");
        Assert.Equal(2, SaveLoadManager.getPlayedWithBallsCount());
    }

    [Fact]
    public void LevelFieldForcesOnlyNumbersFromMinusOneTo48()
    {
        var s = Play.Start();
        // "x" expects 48 only because the row before left forceLevel at 48, so reordering the rows
        // changes what that row tests.
        foreach (var (text, forced) in new[] { ("", -1), ("48", 48), ("49", 48), ("x", 48), ("-1", -1), ("-2", -1) })
        {
            s.Do("type Level " + text);
            s.ui.setAndPlay();
            Assert.Equal(forced, LevelSpawner.forceLevel);
        }
    }

    [Fact]
    public void ObstacleRulesOnPlaceholderLevels()
    {
        var s = Play.Start(("attempt", 4));
        s.Do("click Play", "wait 1", "press 270 480", "drag 414 480", "wait 0.5");
        GameObject Copy(int level, float x, float y, float vx, float vy)
        {
            // A whole level is instantiated from Resources and only its Enemy child is used,
            // placed relative to the camera with z pushed 10 forward.
            var enemy = Object.Instantiate(Resources.LoadAll<Level>("Levels")[level].gameObject, s.spawner.transform).transform.Find("Enemy").gameObject;
            enemy.transform.position = s.camera.transform.position + new Vector3(x, y, 10);
            enemy.GetComponent<Rigidbody2D>().velocity = new Vector2(vx, vy);
            return enemy;
        }
        var outward = Copy(2, 2.45f, 0, 1, 0);
        var inward = Copy(3, 2.45f, 2, -1, 0);
        var down = Copy(5, -1.5f, -5.2f, 0, -1);
        // The bubble comes from the Repeater's template and gets one frame active before it is
        // placed and given velocity.
        var bubble = Object.Instantiate(Resources.LoadAll<Level>("Levels")[1].transform.Find("Repeater").GetComponent<Repeater>().template);
        bubble.SetActive(true);
        Engine.Frame();
        bubble.transform.position = s.camera.transform.position + new Vector3(-1.5f, -5.2f, 10);
        bubble.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -1);
        s.Do("wait 0.1");
        Assert.False(outward);
        Assert.True(inward);
        Assert.False(down);
        // The bubble must still exist after 4.1 s and be gone by 5.6 s.
        s.Do("wait 4");
        Assert.True(bubble);
        s.Do("wait 1.5");
        Assert.False(bubble);

        var hit = Copy(6, 1.5f, 3, 0, 0);
        s.Do("wait 1");
        Assert.Equal(0.2f, hit.GetComponent<Rigidbody2D>().gravityScale);
        var locked = Copy(7, 1.5f, 3, 0, 0);
        // A locked copy keeps gravity scale 1, while the unlocked one above drops to 0.2.
        locked.GetComponent<StartValues>().locked = true;
        s.Do("wait 1");
        Assert.Equal(1, locked.GetComponent<Rigidbody2D>().gravityScale);

        // mass and the extra velocity are expected after 1.2 s but not at 0.2 s.
        var later = Copy(9, -2, 3, 0, 0).GetComponent<StartValues>();
        later.massHeight = 2;
        later.mass = 3;
        later.velocityHeight = 2;
        later.additionalVelocity = new Vector2(1, 0);
        s.Do("wait 0.2");
        Assert.Equal(1, later.GetComponent<Rigidbody2D>().mass);
        s.Do("wait 1");
        Assert.Equal(3, later.GetComponent<Rigidbody2D>().mass);
        Assert.Equal(1, later.GetComponent<Rigidbody2D>().velocity.x);
    }
}
