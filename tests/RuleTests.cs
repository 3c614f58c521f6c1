/*
 * Pins down single rules behind the jobs, one test per rule and its branches. The rules covered
 * are interstitial spacing and its twenty-second hold, the star quota, how the best and total
 * stars are saved, checkpoint star snapshots, progress unlocking, pooling, Messenger listener
 * changes during a broadcast, and music switching. Some tests call AppodealManager, Messenger or
 * SoundManager without loading a scene. Others play a level and read PlayerPrefs and printed lines
 * afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on, one test a rule and its branches.</summary>
public class RuleTests : Play
{
    [Fact]
    public void Interstitial_spacing_grows_with_the_shows_so_far()
    {
        // Counts the refusals between allowed checks. The first three allowed checks each follow
        // four refusals and the fourth follows five. Only the check is called and no ad is shown,
        // so the twenty-second hold never applies.
        AppodealManager ads = AppodealManager.Instance;
        List<int> refused_between = new List<int>();
        int refused = 0;
        while (refused_between.Count < 4)
        {
            if (ads.isCanShowInterstitial())
            {
                refused_between.Add(refused);
                refused = 0;
            }
            else
            {
                refused++;
            }
        }
        Assert.Equal(new[] { 4, 4, 4, 5 }, refused_between);
    }

    [Fact]
    public void A_shown_interstitial_holds_the_next_due_one_for_twenty_seconds()
    {
        AppodealManager ads = AppodealManager.Instance;
        // Four checks are refused and the next would be due. Showing an ad blocks it instead, and
        // the check passes again after 20.1 s.
        for (int i = 0; i < 4; i++)
        {
            Assert.False(ads.isCanShowInterstitial());
        }
        Assert.True(ads.showInterstitial());
        Assert.True(Printed("ad shown: interstitial"));
        Assert.False(ads.isCanShowInterstitial());
        Wait(20.1f);
        Assert.True(ads.isCanShowInterstitial());
    }

    [Fact]
    public void The_star_quota_is_seventy_percent_rounded_down()
    {
        Host.Load("Level_1");
        PanelCollectStar quota = Get<PanelCollectStar>("Canvas/PanelCollectStar");
        int missing;
        // For 3 stars the quota is floor(3 × 0.7) = 2. One star misses it by 1, and three stars
        // leave 0 missing.
        Assert.False(quota.CheckCollectStar(1, 3, out missing));
        Assert.Equal(1, missing);
        Assert.True(quota.CheckCollectStar(3, 3, out missing));
        Assert.Equal(0, missing);
    }

    [Fact]
    public void With_the_star_quota_off_next_needs_no_stars()
    {
        Host.Load("Level_1");
        // Turning m_is_star_quota off lets Next load Level_2 after a finish with no stars.
        CommonStateGame.Instance.m_is_star_quota = false;
        Finish();
        Tap("PanelLevelComplete/Panel/ButtonNext");
        Wait(1.1f);
        Assert.Equal("Level_2", Scene);
    }

    [Fact]
    public void A_run_no_better_keeps_the_best_and_a_better_one_adds_its_gain_to_the_total()
    {
        // Best 1 and total 5 are saved first. A one-star run keeps both and plays only star_1. A
        // three-star run raises the best to 3 and adds the gain of 2 to the total, giving 7.
        PlayerPrefs.SetInt("StarLevel1", 1);
        PlayerPrefs.SetInt("Star", 5);
        Host.Load("Level_1");
        Hit("Star1");
        Finish();
        Assert.Equal(1, PlayerPrefs.GetInt("StarLevel1"));
        Assert.Equal(5, PlayerPrefs.GetInt("Star"));
        Assert.True(Printed("sound: star_1 at volume 1"));
        Assert.False(Printed("sound: star_2 at volume 1"));

        Tap("PanelLevelComplete/Panel/ButtonReplay");
        Hit("Star1");
        Hit("Star2");
        Hit("Star3");
        Finish();
        Assert.Equal(3, PlayerPrefs.GetInt("StarLevel1"));
        Assert.Equal(7, PlayerPrefs.GetInt("Star"));
    }

    [Fact]
    public void A_new_checkpoint_replaces_the_star_snapshot_keeping_the_stars_of_the_one_before()
    {
        Host.Load("Level_2");
        CheckPoint checkpoint = Get<CheckPoint>("CheckPoint");
        Hit("Star1");
        // Each Take snapshots the collected stars. The second snapshot, taken after Star2, still
        // counts Star1 from the first, so both stay gone after replay and the finish saves 2.
        checkpoint.Take();
        Tap("ButtonPause");
        Tap("PanelPause/Panel/ButtonReplay");
        Hit("Star2");
        checkpoint.Take();
        Tap("ButtonPause");
        Tap("PanelPause/Panel/ButtonReplay");
        Assert.Null(Find("Stars/Star1"));
        Assert.Null(Find("Stars/Star2"));
        Finish();
        Assert.Equal(2, PlayerPrefs.GetInt("StarLevel2"));
    }

    [Fact]
    public void Finishing_an_older_level_keeps_progress_and_reports_no_score()
    {
        // Progress 3 lies past Level_1, so finishing Level_1 leaves Progress at 3 and reports no
        // score even though the logo sign-in has run.
        PlayerPrefs.SetInt("Progress", 3);
        Host.Load("logo");
        Wait(0.1f);
        Host.Load("Level_1");
        Finish();
        Assert.Equal(3, PlayerPrefs.GetInt("Progress"));
        Assert.DoesNotContain(Host.Lines, line => line.StartsWith("score reported"));
    }

    [Fact]
    public void Saved_progress_unlocks_the_levels_up_to_it()
    {
        // Progress 2 unlocks Level_2, which Job02 shows as locked without it.
        PlayerPrefs.SetInt("Progress", 2);
        Host.Load("menu");
        Tap("ButtonPlay");
        Tap("World1/Panel/ButtonNext");
        Wait(0.6f);
        Tap("Level_2");
        Wait(1.1f);
        Assert.Equal("Level_2", Scene);
    }

    [Fact]
    public void The_pool_reuses_instances_runs_OnEnable_again_and_destroys_strangers()
    {
        // Host.Prefab builds the prefab on demand. Its FallingStar, as the later waits show,
        // deactivates the object three seconds after each enable.
        GameObject prefab = Host.Prefab(delegate
        {
            GameObject root = new GameObject("Star");
            root.AddComponent<FallingStar>();
            GameObject child = new GameObject("star");
            child.transform.SetParent(root.transform);
            child.AddComponent<RotationPortal>();
            return root;
        });
        Host.Load("logo");
        // The instance is spawned, then despawned after 2 s. The next Spawn hands back the same
        // instance at the new position.
        GameObject first = SimplePool.Spawn(prefab, new Vector3(1, 2, 0), Quaternion.identity);
        Wait(2);
        SimplePool.Despawn(first);
        Assert.False(first.activeSelf);
        GameObject again = SimplePool.Spawn(prefab, new Vector3(5, 0, 0), Quaternion.identity);
        Assert.Same(first, again);
        Assert.Equal(5f, again.transform.position.x);
        // OnEnable gave it a fresh three seconds
        Wait(2);
        // The object is still active 2 s after the respawn and inactive by 3.1 s, so the timer
        // counts from the new enable.
        Assert.True(again.activeSelf);
        Wait(1.1f);
        Assert.False(again.activeSelf);

        GameObject stranger = new GameObject("stranger");
        // Despawning an object the pool never made destroys it, and Unity's overloaded == then
        // makes it equal null.
        SimplePool.Despawn(stranger);
        Assert.True(stranger == null);

        // Reloading a scene drops the pooled instance, so the next Spawn creates a new, active
        // one.
        Host.Load("logo");
        GameObject fresh = SimplePool.Spawn(prefab, Vector3.zero, Quaternion.identity);
        Assert.NotSame(first, fresh);
        Assert.True(fresh.activeSelf);
    }

    [Fact]
    public void Listeners_added_or_removed_during_a_broadcast_take_effect_from_the_next_one()
    {
        int calls = 0;
        // adder registers late during its own broadcast. late is first called on the next
        // broadcast, so calls goes from 1 to 11.
        Action late = () => calls += 10;
        Action adder = () => { calls++; Messenger.AddListener("RuleAdd", late); };
        Messenger.AddListener("RuleAdd", adder);
        Messenger.Broadcast("RuleAdd");
        Assert.Equal(1, calls);
        Messenger.RemoveListener("RuleAdd", adder);
        Messenger.Broadcast("RuleAdd");
        Assert.Equal(11, calls);
        Messenger.RemoveListener("RuleAdd", late);

        Action<int> victim = value => calls += value;
        // remover runs first and removes victim during the broadcast. victim still receives this
        // broadcast's 100, giving 111, and receives nothing after.
        Action<int> remover = value => Messenger<int>.RemoveListener("RuleRemove", victim);
        Messenger<int>.AddListener("RuleRemove", remover);
        Messenger<int>.AddListener("RuleRemove", victim);
        Messenger<int>.Broadcast("RuleRemove", 100);
        Assert.Equal(111, calls);
        Messenger<int>.Broadcast("RuleRemove", 100);
        Assert.Equal(111, calls);
        Messenger<int>.RemoveListener("RuleRemove", remover);

        // an absent listener and a name nobody listens to change nothing
        Messenger<int>.RemoveListener("RuleRemove", victim);
        Messenger.Broadcast("RuleNobody");
        Assert.Equal(111, calls);
    }

    [Fact]
    public void The_playing_track_goes_on_and_another_fades_in_on_unscaled_time()
    {
        SoundManager sound = SoundManager.Instance;
        AudioSource music = sound.GetComponent<AudioSource>();
        sound.fadeSpeed = 2;
        // Asking for the track already playing neither restarts it nor changes its full volume.
        sound.PlayMusic("Music_3", true);
        Wait(0.6f);
        sound.PlayMusic("Music_3", true);
        Assert.Single(Host.Lines, line => line.StartsWith("music started"));
        Assert.Equal(1f, music.volume);

        // With timeScale at 0 the switch still progresses: after 0.3 s Music_3 is below half
        // volume, and by 0.6 s Music_1 is the clip.
        Time.timeScale = 0;
        sound.PlayMusic("Music_1", true);
        Wait(0.3f);
        Assert.Equal("Music_3", music.clip.name);
        Assert.True(music.volume < 0.5f);
        Wait(0.3f);
        Assert.Equal("Music_1", music.clip.name);
    }
}
