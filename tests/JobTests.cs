/*
 * Drives the game through its scenes the way a player does, with one test per job. Each test loads
 * a scene with Host.Load, advances time with Wait and Host.Frames, and sends input with Tap, Hit,
 * Host.Touch and Host.Drag. It then checks the scene tree, component fields, PlayerPrefs and the
 * lines the host printed. Several tests set PlayerPrefs or Appodeal flags before the load so that
 * the scene reads them as it starts. Waits are chosen just past the game's delays, such as 1.1 s
 * after a one-second fade, so each check lands after the transition.
 */
using System.Linq;
using AppodealAds.Unity.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of JOBS.md, played through the start's scenes as a player would.</summary>
public class JobTests : Play
{
    [Fact]
    public void Job01_logo_sets_fade_speed_signs_in_and_a_tap_opens_the_menu()
    {
        // Loading logo alone is expected to set fadeSpeed to 3. The 0.1 s wait is what the sign-in
        // needs before IsSuccessAuthenticate turns true.
        Host.Load("logo");
        Assert.Equal(3.0f, SoundManager.Instance.fadeSpeed);
        Wait(0.1f);
        Assert.True(GPS_manager.Instance.IsSuccessAuthenticate);
        Tap("ButtonStart");
        Assert.Equal("menu", Scene);
    }

    [Fact]
    public void Job02_level_selection_pages_worlds_refuses_locked_levels_and_loads_an_open_one()
    {
        Host.Load("menu");
        Tap("ButtonPlay");
        // Each 0.6 s wait lets a world panel finish showing or hiding. The first world has no Prev
        // button, and Back removes World1 entirely.
        Wait(0.6f);
        Assert.Null(Find("World1/Panel/ButtonPrev"));
        Tap("World1/Panel/ButtonBack");
        Wait(0.6f);
        Assert.Null(Find("World1"));

        Tap("ButtonPlay");
        // Next swaps World1 for World2, the last world, which has no Next button. With no saved
        // progress Level_2 is locked, so the host click on it reports false.
        Tap("World1/Panel/ButtonNext");
        Wait(0.6f);
        Assert.Null(Find("World1"));
        Assert.Null(Find("World2/Panel/ButtonNext"));
        Assert.False(Host.Click("Level_2"));
        Tap("World2/Panel/ButtonPrev");
        Wait(0.6f);
        // Level_1 is open from the start. The 1.1 s wait covers the fade before the scene changes.
        Tap("Level_1");
        Wait(1.1f);
        Assert.Equal("Level_1", Scene);
    }

    [Fact]
    public void Job03_settings_toggles_set_the_volumes_at_once_and_are_remembered()
    {
        Host.Load("menu");
        Tap("ButtonSettings");
        // Turning both toggles off acts at once: the music source's volume is 0, and an effect
        // played at full volume is printed at volume 0.
        Tap("ButtonSound");
        Tap("ButtonMusic");
        Assert.Equal(0f, SoundManager.Instance.GetComponent<AudioSource>().volume);
        SoundManager.Instance.PlaySound("Star", 1f);
        Assert.True(Printed("sound: Star at volume 0"));

        // After Restart the panel still shows both toggles off and the music silent, so the choice
        // must outlive a fresh start of the menu scene.
        Restart("menu");
        Tap("ButtonSettings");
        Assert.False(Get<Toggle>("ButtonSound").isOn);
        Assert.False(Get<Toggle>("ButtonMusic").isOn);
        Assert.Equal(0f, SoundManager.Instance.GetComponent<AudioSource>().volume);
    }

    [Fact]
    public void Job04_achievements_and_leaderboard_show_only_once_signed_in()
    {
        Host.Load("menu");
        // Before the sign-in completes, a tap on achievements opens nothing. After the 0.1 s wait
        // both screens open and print their empty states.
        Tap("ButtonAchievement");
        Assert.DoesNotContain(Host.Lines, line => line.StartsWith("achievements screen"));
        Wait(0.1f);
        Tap("ButtonAchievement");
        Tap("ButtonLeaderboard");
        Assert.True(Printed("achievements screen: none yet"));
        Assert.True(Printed("leaderboard screen: no scores yet"));
    }

    [Fact]
    public void Job05_a_level_starts_with_its_number_fade_music_ball_and_following_camera()
    {
        // A stored ball name that matches no ball must not stop the level from starting with a
        // ball.
        PlayerPrefs.SetString("CurrBall", "NoSuchBall");
        Host.Load("Level_1");
        // Level_1 sets CurrLevel to 1, starts Music_3 looping, shows the fade image, and places
        // the ball near (4, -14).
        Assert.Equal(1, CommonStateGame.Instance.CurrLevel);
        Assert.True(Printed("music started: Music_3 (loop)"));
        Assert.True(Get<Image>("Canvas/FadeImage").enabled);
        Assert.Equal(4f, Ball.transform.position.x, 2);
        Assert.Equal(-14f, Ball.transform.position.y, 1);

        // After 1.1 s the fade is off and the ball has fallen below -15. The rig keeps x 4 but is
        // held at y -15 instead of following.
        Wait(1.1f);
        Assert.False(Get<Image>("Canvas/FadeImage").enabled);
        // the ball fell below the map: the view stops at its bottom edge
        Vector3 rig = Find("CameraRig").transform.position;
        Assert.Equal(4f, rig.x, 2);
        Assert.Equal(-15f, rig.y, 2);

        // Touching ground makes the ball flingable. An up-left drag from (540, 960) to (440, 860)
        // lifts it above -15, and from then on the rig sits exactly on the ball.
        Hit("Ground");
        Host.Drag(540, 960, 440, 860);
        Wait(0.2f);
        rig = Find("CameraRig").transform.position;
        Assert.True(Ball.transform.position.y > -15);
        Assert.Equal(Ball.transform.position.x, rig.x, 2);
        Assert.Equal(Ball.transform.position.y, rig.y, 2);
    }

    [Fact]
    public void Job06_a_drag_on_the_ground_flings_the_ball_and_an_airborne_release_does_not()
    {
        Host.Load("Level_1");
        // With the ball grounded, a touch that begins and then moves shows the aiming arrow and
        // raises the body's drag to 10 while aiming.
        Hit("Ground");
        Host.Touch(TouchPhase.Began, 540, 960);
        Host.Touch(TouchPhase.Moved, 300, 700);
        Assert.NotNull(Find("Arrow/Dot1"));
        Assert.Equal(10f, Body.drag);

        // The release flings the ball, and the dot is fetched before the arrow hides. Red then
        // marks a ball that can't be flung, and drag returns to 0.5. A pull of 240 px left and 260
        // px down sends the ball up and right, with both velocity components above 40.
        Host.Touch(TouchPhase.Ended, 300, 700);
        Host.Frames(1);
        SpriteRenderer dot = Ball.transform.Find("Arrow/Dot1").GetComponent<SpriteRenderer>();
        Assert.Null(Find("Arrow/Dot1"));
        Assert.Equal(Color.red, dot.color);
        Assert.Equal(0.5f, Body.drag);
        Assert.True(Body.velocity.x > 40 && Body.velocity.y > 40);

        // A second drag while airborne must not add speed, so x velocity can only stay the same or
        // fall.
        float x = Body.velocity.x;
        Host.Drag(540, 960, 300, 700);
        Host.Frames(1);
        Assert.True(Body.velocity.x <= x);

        // Landing again makes the ball flingable, which the dot shows by turning white.
        Hit("Ground");
        Assert.Equal(Color.white, dot.color);
    }

    [Fact]
    public void Job06_a_ball_resting_three_seconds_may_be_flung_again()
    {
        Host.Load("Level_1");
        Hit("Ground");
        // A zero-length drag still turns the dot red. A resting ball becomes flingable again only
        // after three seconds: it is still red at 2.9 s and white at 3.1 s.
        Host.Drag(540, 960, 540, 960);
        SpriteRenderer dot = Ball.transform.Find("Arrow/Dot1").GetComponent<SpriteRenderer>();
        Assert.Equal(Color.red, dot.color);
        Wait(2.9f);
        Assert.Equal(Color.red, dot.color);
        Wait(0.2f);
        Assert.Equal(Color.white, dot.color);
        FlingUp();
    }

    [Fact]
    public void Job06_a_hard_landing_sparks_and_sounds()
    {
        Host.Load("Level_1");
        // Falling for 1.5 s gives a landing hard enough to play Puzzle_fall and spawn Sparkles.
        Wait(1.5f);
        Hit("Ground");
        Assert.Contains(Host.Lines, line => line.StartsWith("sound: Puzzle_fall"));
        Assert.NotNull(Find("Sparkles(Clone)"));
    }

    [Fact]
    public void Job07_stars_count_once_and_the_best_and_total_are_saved()
    {
        Host.Load("Level_1");
        Hit("Star1");
        Hit("Star2");
        // A star already collected can't be hit again, so Host.Hit reports false.
        Assert.False(Host.Hit("Star1"));
        Assert.True(Printed("sound: Star at volume 1"));
        // The run collects two of three stars, so the panel lights Star2 but not Star3. With
        // nothing saved before, both the level best and the total become 2.
        Finish();
        Assert.True(Get<Image>("PanelLevelComplete/Panel/Star2").enabled);
        Assert.False(Get<Image>("PanelLevelComplete/Panel/Star3").enabled);
        Assert.Equal(2, PlayerPrefs.GetInt("StarLevel1"));
        Assert.Equal(2, PlayerPrefs.GetInt("Star"));
    }

    [Fact]
    public void Job08_the_portal_pulls_and_shrinks_the_ball_then_records_the_finish()
    {
        // Loading logo and waiting 0.1 s signs in first, as in Job01, before the level's finish
        // reports its score.
        Host.Load("logo");
        Wait(0.1f);
        Host.Load("Level_1");
        Hit("Portal");
        // Half a second inside the portal, the ball's image has shrunk below scale 1 and gravity
        // is off. A further 1.1 s records the finish.
        Wait(0.5f);
        Assert.True(Ball.transform.Find("Image").localScale.x < 1);
        Assert.True(Body.gravityScale == 0);
        Wait(1.1f);
        // With no saved progress, finishing Level_1 stores Progress 2, reports a score of 1 and
        // logs the analytics event Lv1.
        Assert.Equal(2, PlayerPrefs.GetInt("Progress"));
        Assert.True(Printed("score reported: 1 to YOUR_LEADERBOARD_ID"));
        Assert.True(Printed("analytics event: Lv1"));
        Assert.NotNull(Find("PanelLevelComplete/Panel"));
    }

    [Fact]
    public void Job09_next_with_too_few_stars_shows_how_many_are_missing_and_replay_restores_them()
    {
        Host.Load("Level_1");
        Hit("Star1");
        Finish();
        // One of three stars is 1 short of the quota, so Next shows 1 as missing and the scene is
        // still Level_1 after 1.1 s.
        Tap("PanelLevelComplete/Panel/ButtonNext");
        Assert.Equal("1", Get<Text>("PanelCollectStar/Panel/TextStarNeed").text);
        Wait(1.1f);
        Assert.Equal("Level_1", Scene);

        // Replay brings the collected Star1 back and returns the ball to its start at x 4.
        Tap("PanelLevelComplete/Panel/ButtonReplay");
        Assert.NotNull(Find("Stars/Star1"));
        Assert.Equal(4f, Ball.transform.position.x, 1);
    }

    [Fact]
    public void Job09_next_with_enough_stars_loads_the_next_level()
    {
        Host.Load("Level_1");
        Hit("Star1");
        Hit("Star2");
        // Two of three stars meet the quota (3 × 0.7 = 2.1, rounded down to 2), so Next loads
        // Level_2.
        Finish();
        Tap("PanelLevelComplete/Panel/ButtonNext");
        Wait(1.1f);
        Assert.Equal("Level_2", Scene);
    }

    [Fact]
    public void Job09_menu_on_the_level_complete_panel_loads_the_menu()
    {
        Host.Load("Level_1");
        Finish();
        Tap("PanelLevelComplete/Panel/ButtonBack");
        Wait(1.1f);
        Assert.Equal("menu", Scene);
    }

    [Fact]
    public void Job10_a_hazard_destroys_the_ball_and_every_fifth_death_shows_an_interstitial()
    {
        Host.Load("Level_1");
        GameObject ball = Ball;
        // A hazard leaves the ball object inactive, logs Death, plays MagicExplosion and spawns
        // BallExplosion. The game-over panel follows within 1.1 s.
        Hit("Spikes");
        Assert.False(ball.activeSelf);
        Assert.True(Printed("analytics event: Death"));
        Assert.True(Printed("sound: MagicExplosion at volume 1"));
        Assert.NotNull(Find("BallExplosion(Clone)"));
        Wait(1.1f);
        Assert.NotNull(Find("PanelGameOver/Panel"));

        // Deaths two to five each replay and die again. No interstitial is printed before the
        // fifth death; after it the ad is printed while the game-over panel still shows.
        for (int death = 2; death <= 5; death++)
        {
            Assert.False(Printed("ad shown: interstitial"));
            Tap("PanelGameOver/Panel/ButtonReplay");
            Wait(0.6f);
            Hit("Spikes");
            Wait(1.3f);
        }
        Assert.True(Printed("ad shown: interstitial"));
        Assert.NotNull(Find("PanelGameOver/Panel"));
    }

    [Fact]
    public void Job11_a_rewarded_video_watched_to_its_end_on_game_over_saves_progress_and_loads_the_next_level()
    {
        Host.Load("Level_1");
        Hit("Spikes");
        Wait(1.3f);
        // With watchToEnd false the video ends early, so no progress is saved after 1.7 s. The
        // second try is watched through, saves Progress 2, and 1.1 s later Level_2 is loaded.
        Appodeal.watchToEnd = false;
        Tap("PanelGameOver/Panel/ButtonMove");
        Wait(1.7f);
        Assert.False(PlayerPrefs.HasKey("Progress"));

        Appodeal.watchToEnd = true;
        Tap("PanelGameOver/Panel/ButtonMove");
        Assert.True(Printed("ad shown: rewarded video"));
        Wait(1.7f);
        Assert.Equal(2, PlayerPrefs.GetInt("Progress"));
        Wait(1.1f);
        Assert.Equal("Level_2", Scene);
    }

    [Fact]
    public void Job11_without_a_video_game_over_offers_replay_and_menu()
    {
        // Ad loading is switched off before the level starts, so the video button exists but is
        // not interactable. Replay puts the ball back at x 4.
        Appodeal.loadingEnabled = false;
        Host.Load("Level_1");
        Hit("Spikes");
        Wait(1.3f);
        Assert.False(Get<Button>("PanelGameOver/Panel/ButtonMove").interactable);
        Tap("PanelGameOver/Panel/ButtonReplay");
        Assert.Equal(4f, Ball.transform.position.x, 1);

        // With m_is_skip_by_video cleared, the next game-over panel leaves out the video button
        // altogether, and Back loads the menu.
        CommonStateGame.Instance.m_is_skip_by_video = false;
        Hit("Spikes");
        Wait(1.3f);
        Assert.Null(Find("PanelGameOver/Panel/ButtonMove"));
        Tap("PanelGameOver/Panel/ButtonBack");
        Wait(1.1f);
        Assert.Equal("menu", Scene);
    }

    [Fact]
    public void Job12_pause_stops_time_shows_the_level_and_is_blocked_after_death()
    {
        Host.Load("Level_1");
        // Pause sets timeScale to 0, yet the panel shows "Level 1" within 0.6 s. Resuming restores
        // a timeScale of 1.
        Tap("ButtonPause");
        Assert.Equal(0f, Time.timeScale);
        Wait(0.6f);
        Assert.Equal("Level 1", Get<Text>("PanelPause/Panel/TextLevel").text);
        Tap("PanelPause/Panel/ButtonPlay");
        Assert.Equal(1f, Time.timeScale);

        // Once the ball has died, a tap on pause must leave timeScale at 1.
        Hit("Spikes");
        Tap("ButtonPause");
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void Job13_restart_returns_to_the_checkpoint_keeping_its_stars_and_resets_the_gate()
    {
        Host.Load("Level_2");
        // Star1 is taken before the checkpoint and Star2 after it. The 5.1 s wait lets the
        // checkpoint become ready, as in Job14.
        Hit("Star1");
        Wait(5.1f);
        Hit("CheckPoint");
        Tap("PanelCheckPointVideo/Panel/ButtonMove");
        Wait(1.1f);
        Hit("Star2");
        Hit("Toggle");
        Hit("Spikes");
        Wait(1.3f);
        Tap("PanelGameOver/Panel/ButtonReplay");

        // Replay puts the ball at the checkpoint's x of 24 and keeps Star1 collected. It restores
        // Star2 and returns the gate to its starting local x of 1.
        Assert.Equal(24f, Ball.transform.position.x, 1);
        Assert.Null(Find("Stars/Star1"));
        Assert.NotNull(Find("Stars/Star2"));
        Assert.Equal(1f, Find("Gate/gate").transform.localPosition.x, 2);
    }

    [Fact]
    public void Job13_restart_in_the_portal_gives_the_ball_back_its_size_gravity_and_control()
    {
        Host.Load("Level_1");
        Hit("Portal");
        Wait(0.5f);
        Tap("ButtonPause");
        // Replaying from pause inside the portal undoes the portal's effects: image scale 1,
        // gravity scale 9, and no finish panel or progress after 1.5 s. The grounded ball can also
        // be flung again.
        Tap("PanelPause/Panel/ButtonReplay");
        Assert.Equal(1f, Ball.transform.Find("Image").localScale.x);
        Assert.Equal(9f, Body.gravityScale);
        Wait(1.5f);
        Assert.Null(Find("PanelLevelComplete/Panel"));
        Assert.False(PlayerPrefs.HasKey("Progress"));
        Hit("Ground");
        FlingUp();
    }

    [Fact]
    public void Job14_a_checkpoint_lights_up_with_a_video_and_watching_it_takes_the_checkpoint()
    {
        Host.Load("Level_2");
        // After 5.1 s with a video loaded, the checkpoint shows checkpoint_ready. Touching it
        // stops time behind the video panel. Watching the video resumes time and, within 0.6 s,
        // marks the checkpoint taken with an explosion.
        Wait(5.1f);
        Assert.Equal("checkpoint_ready", Get<SpriteRenderer>("CheckPoint/Sprite").sprite.name);
        Hit("CheckPoint");
        Assert.Equal(0f, Time.timeScale);
        Tap("PanelCheckPointVideo/Panel/ButtonMove");
        Assert.Equal(1f, Time.timeScale);
        Wait(0.6f);
        Assert.Equal("checkpoint_taken", Get<SpriteRenderer>("CheckPoint/Sprite").sprite.name);
        Assert.NotNull(Find("Explosion(Clone)"));
    }

    [Fact]
    public void Job14_without_a_video_the_checkpoint_stays_dark_and_offers_nothing()
    {
        // With no video, the checkpoint shows checkpoint_off after the same wait. Touching it
        // neither stops time nor opens the panel.
        Appodeal.loadingEnabled = false;
        Host.Load("Level_2");
        Wait(5.1f);
        Assert.Equal("checkpoint_off", Get<SpriteRenderer>("CheckPoint/Sprite").sprite.name);
        Hit("CheckPoint");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Find("PanelCheckPointVideo/Panel"));
    }

    [Fact]
    public void Job15_the_toggle_opens_and_closes_its_gate_turning_the_gear()
    {
        Host.Load("Level_2");
        // Each hit flips the toggle. Opening plays its sound at volume 1, slides the gate to local
        // x -1 within a second, and turns the gear by more than about 26 degrees (right.x below
        // 0.9). Closing plays the sound at 0.5 and brings the gate back to 1.
        Hit("Toggle");
        Assert.True(Printed("sound: toggle at volume 1"));
        Assert.Equal("toggle_on", Get<SpriteRenderer>("Toggle").sprite.name);
        Wait(1);
        Assert.Equal(-1f, Find("Gate/gate").transform.localPosition.x, 2);
        Assert.True(Find("Gate/gear").transform.right.x < 0.9f);

        Hit("Toggle");
        Assert.True(Printed("sound: toggle at volume 0.5"));
        Wait(1);
        Assert.Equal(1f, Find("Gate/gate").transform.localPosition.x, 2);
        Assert.Equal("toggle_off", Get<SpriteRenderer>("Toggle").sprite.name);
    }

    [Fact]
    public void Job16_a_teleport_moves_the_ball_to_the_other_point_with_its_velocity_turned()
    {
        Host.Load("Level_2");
        // The ball enters moving right at (5, 0) and leaves the other point at (44, -23.5) moving
        // up at (0, 5). The velocity is turned a quarter turn and keeps its speed.
        Body.velocity = new Vector2(5, 0);
        Assert.True(Host.Hit("TeleportIn"));
        Assert.True(Printed("sound: PortalMove at volume 1"));
        Assert.Equal(44f, Ball.transform.position.x, 2);
        Assert.Equal(-23.5f, Ball.transform.position.y, 2);
        Assert.Equal(0f, Body.velocity.x, 2);
        Assert.Equal(5f, Body.velocity.y, 2);
    }

    [Fact]
    public void Job17_next_after_the_last_level_loads_the_menu()
    {
        // Three stars are stored for Level_1 and one is taken in Level_2. Next after the last
        // level reaches the menu rather than the missing-stars panel.
        PlayerPrefs.SetInt("StarLevel1", 3);
        Host.Load("Level_2");
        Hit("Star1");
        Finish();
        Tap("PanelLevelComplete/Panel/ButtonNext");
        Wait(1.1f);
        Assert.Equal("menu", Scene);
    }

    [Fact]
    public void Job18_the_tutorial_hints_then_after_tap_and_hold_shows_its_panel()
    {
        Host.Load("Level_1");
        // After 2.1 s the finger hint is in its finger_move state, and the first touch removes the
        // hint.
        Animator finger = Get<Animator>("finger_touch");
        Wait(2.1f);
        Assert.Equal("finger_move", finger.lastState);
        Host.Touch(TouchPhase.Began, 540, 960);
        Assert.Null(Find("finger_touch"));
        Host.Touch(TouchPhase.Ended, 540, 960);
        // The tutorial panel appears about three seconds after release: not yet at 2.9 s, but by
        // 3.1 s. It stops time until its Back button is tapped, and 0.6 s later it is gone.
        Wait(2.9f);
        Assert.Null(Find("PanelTutorial/Panel"));
        Wait(0.2f);
        Assert.Equal(0f, Time.timeScale);
        Tap("PanelTutorial/Panel/ButtonBack");
        Assert.Equal(1f, Time.timeScale);
        Wait(0.6f);
        Assert.Null(Find("PanelTutorial/Panel"));
    }

    [Fact]
    public void Job19_congratulation_fades_in_plays_its_music_and_back_returns_to_the_menu()
    {
        // The congratulation scene starts with its fade image on and Music_1 looping. The fade is
        // off after 1.1 s, and Back loads the menu after another 1.1 s.
        Host.Load("congratulation");
        Assert.True(Get<Image>("ImageFade").enabled);
        Assert.True(Printed("music started: Music_1 (loop)"));
        Wait(1.1f);
        Assert.False(Get<Image>("ImageFade").enabled);
        Tap("ButtonBack");
        Wait(1.1f);
        Assert.Equal("menu", Scene);
    }

    [Fact]
    public void Job20_the_scenery_moves_and_pooled_objects_return_to_their_pools()
    {
        Host.Load("Level_2");
        // Level_2 pre-fills the pool with two inactive StarEffect copies. A star hit uses one of
        // them without creating a third, and after 1.1 s Find no longer returns one.
        Assert.Equal(2, Host.All().Count(o => o.name == "StarEffect(Clone)" && !o.activeSelf));
        Hit("Star1");
        Assert.Equal(2, Host.All().Count(o => o.name == "StarEffect(Clone)"));
        Wait(1.1f);
        Assert.Null(Find("StarEffect(Clone)"));

        GameObject star = null;
        // Steps up to 620 frames one at a time until the first FallingStar appears.
        for (int i = 0; i < 620 && star == null; i++)
        {
            Host.Frames(1);
            star = Find("FallingStar(Clone)");
        }
        Assert.NotNull(star);
        Vector3 creator = Find("FallingStars").transform.position;
        // After 3.1 s the star is either back in the pool or handed out again at the creator, and
        // still only two copies exist.
        Wait(3.1f);
        // back in the pool, or already handed out again from the creator
        Assert.True(!star.activeSelf || (star.transform.position - creator).magnitude < 0.5f);
        Assert.Equal(2, Host.All().Count(o => o.name == "FallingStar(Clone)"));

        // Waits until game time reaches 20.1 s (for example 16 s if 4.1 s have passed), so Twinkle
        // has fired twink. One more frame must turn the swirl, scroll the water texture and keep
        // the clouds to the left.
        Wait(20.1f - Time.time);
        Assert.Equal("twink", Get<Animator>("Twinkle").lastTrigger);
        Vector3 swirl = Find("Portal/Swirl").transform.right;
        float offset = Get<SpriteRenderer>("Water").material.mainTextureOffset.x;
        Host.Frames(1);
        Assert.True((Find("Portal/Swirl").transform.right - swirl).magnitude > 0.01f);
        Assert.NotEqual(offset, Get<SpriteRenderer>("Water").material.mainTextureOffset.x, 3);
        Assert.NotNull(Find("Clouds/Clouds(Clone)"));
        Assert.True(Find("Clouds").transform.localPosition.x < 0);
        // the view rests at the map's bottom: the background sits at the bottom of its travel
        Assert.Equal(5f, Find("CameraRig/Background").transform.localPosition.y, 2);
    }
}
