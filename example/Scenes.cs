// The host's part that Unity's scenes and prefabs play: every object the scripts look up, with the
// references the inspector would set. Art and sound are blank placeholders.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Tiled2Unity;

public static class Scenes
{
    /// <summary>
    /// Prefabs made once by Register and read by the scene builders, so Register has to run before
    /// any scene is built, as Program does.
    /// </summary>
    static GameObject s_ball, s_star_effect, s_sparkles, s_explosion, s_ball_explosion, s_falling_star;

    /// <summary>Registers the scenes in build order, the prefabs and the sounds.</summary>
    public static void Register()
    {
        Host.AddScene("logo", Logo);
        Host.AddScene("menu", Menu);
        Host.AddScene("Level_1", Level1);
        Host.AddScene("Level_2", Level2);
        Host.AddScene("congratulation", Congratulation);

        // The effects are made before Host.Prefab(Ball) is called, so s_sparkles and
        // s_ball_explosion are already set whenever Ball runs.
        s_star_effect = Effect("StarEffect");
        s_sparkles = Effect("Sparkles");
        s_explosion = Effect("Explosion");
        s_ball_explosion = Effect("BallExplosion");
        s_falling_star = Host.Prefab(delegate
        {
            GameObject root = Node(null, "FallingStar");
            root.AddComponent<FallingStar>();
            Sprite(Node(root.transform, "star"), "star").gameObject.AddComponent<RotationPortal>();
            return root;
        });
        s_ball = Host.Prefab(Ball);
        Host.AddResource("Prefabs/Player/PlayerBall_v3", s_ball);

        foreach (string name in new[] { "Music_1", "Music_3" })
        {
            // These Resources paths under "Sounds/" are the ones SoundManager loads, so
            // PlayMusic("Music_1", ...) or PlaySound("Star", ...) finds these clips by name.
            Host.AddResource("Sounds/" + name, new AudioClip(name, 60));
        }
        foreach (string name in new[] { "Puzzle_fall", "MagicExplosion", "PortalMove", "toggle", "Star", "star_1", "star_2", "star_3" })
        {
            Host.AddResource("Sounds/" + name, new AudioClip(name, 1));
        }
    }

    static GameObject Ball()
    {
        GameObject ball = Node(null, "PlayerBall_v3");
        // DamageObject only hurts objects tagged "Player" and then calls their DamagePlayer, which
        // this prefab adds below.
        ball.tag = "Player";
        Rigidbody2D body = ball.AddComponent<Rigidbody2D>();
        body.gravityScale = 9;
        body.drag = 0.5f;
        ball.AddComponent<CircleCollider2D>().radius = 0.5f;
        Transform arrow = Node(ball.transform, "Arrow").transform;
        for (int i = 1; i <= 5; i++)
        {
            Sprite(Node(arrow, "Dot" + i), "dot");
        }
        Sprite(Node(ball.transform, "Image"), "ball");
        ball.AddComponent<ArrowControl>();
        // The sparkle and ball-explosion prefabs go into public fields, as the inspector would set
        // them.
        ball.AddComponent<ControlBall>().m_anim_sparcles = s_sparkles;
        ball.AddComponent<DamagePlayer>().m_anim_destory = s_ball_explosion;
        ball.AddComponent<PlayerImageScale>();
        return ball;
    }

    static GameObject Effect(string name)
    {
        return Host.Prefab(delegate
        {
            GameObject root = Node(null, name);
            root.AddComponent<ParticleSystem>();
            root.AddComponent<DespawnParticle>();
            return root;
        });
    }

    public static void Logo()
    {
        GameObject logo = Node(null, "Logo");
        LogoScript script = logo.AddComponent<LogoScript>();
        logo.AddComponent<GPSInit>();
        Button(Node(logo.transform, "Canvas").transform, "ButtonStart").onClick.AddListener(script.go_to_main_menu);
    }

    public static void Menu()
    {
        // MenuManager.Awake looks up "Canvas/PanelSelectLevel", "Canvas/PanelSettings",
        // "Canvas/FadeImage" and the four buttons by exact path, so every name here must match it.
        GameObject menu = Node(null, "Menu");
        Transform canvas = Node(menu.transform, "Canvas").transform;
        foreach (string name in new[] { "ButtonPlay", "ButtonSettings", "ButtonAchievement", "ButtonLeaderboard" })
        {
            Button(canvas, name);
        }

        Transform select = Node(canvas, "PanelSelectLevel").transform;
        Image(select, "Fade");
        // PanelWorld numbers a page by its place among siblings that carry PanelWorld, so the
        // "Fade" image is not counted and World1 and World2 become pages 1 and 2.
        World(select, "World1", "Level_1");
        World(select, "World2", "Level_2");
        select.gameObject.AddComponent<PanelSelectLevel>();

        Transform settings = Panel(canvas, "PanelSettings", 0, "ButtonBack");
        // settings.Find("Panel") works because Panel names its inner node "Panel".
        Node(settings.Find("Panel"), "ButtonSound").AddComponent<Toggle>();
        Node(settings.Find("Panel"), "ButtonMusic").AddComponent<Toggle>();
        settings.gameObject.AddComponent<PanelSettings>();

        Image(canvas, "FadeImage").gameObject.AddComponent<FadeImage>();
        // MenuManager goes on last: its Awake reads these children and their components, which
        // must already exist when it runs.
        menu.AddComponent<MenuManager>();
    }

    /// <summary>
    /// Each level name becomes a button under Panel/Levels; PanelWorld reads the digits of the
    /// button's name as its level number, so "Level_1" gives 1.
    /// </summary>
    static void World(Transform select, string name, params string[] levels)
    {
        Transform world = Node(select, name).transform;
        Transform panel = Node(world, "Panel").transform;
        Button(panel, "ButtonPrev");
        Button(panel, "ButtonNext");
        Button(panel, "ButtonBack");
        Transform list = Node(panel, "Levels").transform;
        foreach (string level in levels)
        {
            Button(list, level);
        }
        world.gameObject.AddComponent<PanelWorld>();
    }

    /// <summary>The tutorial level: stars, a hazard and the finish portal.</summary>
    public static void Level1()
    {
        Stars(new Vector2(10, -14), new Vector2(16, -12), new Vector2(22, -14));
        Transform level = LevelRoot(4, -14);
        // Map comes after LevelRoot because it looks up the CameraRig that LevelRoot creates; 40
        // by 20 gives a map spanning x 0 to 40 and y 0 to -20.
        Transform map = Map(40, 20);
        Transform canvas = level.Find("Canvas");
        Panel(canvas, "PanelTutorial", 0, "ButtonBack").gameObject.AddComponent<PanelTutorial>();
        Node(level, "finger_touch").AddComponent<Animator>();
        level.gameObject.AddComponent<TutorialManager>();

        // The ground, centred at (20, -17) and 40 by 2, spans x 0 to 40 and y -18 to -16, the
        // whole map width; the 2 by 1 spikes centred at y -15.5 rest on it with their bottom at
        // -16.
        Solid(map, "Ground", 20, -17, 40, 2);
        Solid(map, "Spikes", 28, -15.5f, 2, 1).gameObject.AddComponent<DamageObject>();
        Portal(map, 36, -14);
    }

    /// <summary>Checkpoint, gate and toggle, teleports, hazard, stars, portal and the scenery.</summary>
    public static void Level2()
    {
        Stars(new Vector2(10, -33), new Vector2(18, -30), new Vector2(40, -33));
        Transform level = LevelRoot(4, -34);
        // A 60 by 40 map spans x 0 to 60 and y 0 to -40; the ground below is again centred and
        // full width, its top at y -36.
        Transform map = Map(60, 40);
        Transform canvas = level.Find("Canvas");
        Panel(canvas, "PanelCheckPointVideo", 0, "ButtonBack", "ButtonMove").gameObject.AddComponent<PanelCheckPointVideo>();

        Solid(map, "Ground", 30, -37, 60, 2);
        Solid(map, "Spikes", 48, -35.5f, 2, 1).gameObject.AddComponent<DamageObject>();
        Portal(map, 56, -34);

        // The checkpoint's trigger radius is 0.75; its three state sprites and the explosion
        // prefab fill its public fields as the inspector would.
        GameObject checkpoint = Node(map, "CheckPoint", 24, -34.5f);
        Trigger(checkpoint, 0.75f);
        Sprite(Node(checkpoint.transform, "Sprite"), "checkpoint_off");
        CheckPoint script = checkpoint.AddComponent<CheckPoint>();
        script.m_sprite_not_available = new Sprite("checkpoint_off", 1, 2);
        script.m_sprite_is_available = new Sprite("checkpoint_ready", 1, 2);
        script.m_sprite_chekpoint_take = new Sprite("checkpoint_taken", 1, 2);
        script.m_explosion = s_explosion;

        // The gate's gear sprite sits 2 units above its root and the blocking 0.5 by 3 collider 1
        // unit to its right, so that collider stands at x 33.
        GameObject gate = Node(map, "Gate", 32, -34);
        Sprite(Node(gate.transform, "gear", 0, 2), "gear");
        Node(gate.transform, "gate", 1, 0).AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 3);
        GameObject toggle = Node(map, "Toggle", 29, -35.5f);
        toggle.AddComponent<BoxCollider2D>().isTrigger = true;
        Sprite(toggle, "toggle_off");
        SimpleToggle simple_toggle = toggle.AddComponent<SimpleToggle>();
        // The Gate component is added to the gate root inside this call; SimpleToggle's fields are
        // private, so Set assigns them by reflection.
        Set(simple_toggle, "m_gate", gate.AddComponent<Gate>());
        Set(simple_toggle, "m_sprite_on", new Sprite("toggle_on", 1, 1));
        Set(simple_toggle, "m_sprite_off", new Sprite("toggle_off", 1, 1));

        GameObject teleports = Node(map, "Teleports");
        // Each teleport has a "point" child 1.5 units along its local x axis; turned 90 degrees,
        // TeleportOut's point lies 1.5 units above it, at (44, -23.5).
        Teleport(teleports.transform, "TeleportIn", 12, -35, 0);
        Teleport(teleports.transform, "TeleportOut", 44, -25, 90);
        teleports.AddComponent<PortalBallManager>();

        GameObject platform = Node(map, "Platform", 20, -20);
        platform.AddComponent<BoxCollider2D>().size = new Vector2(4, 0.5f);
        Rigidbody2D platform_body = platform.AddComponent<Rigidbody2D>();
        // Gravity 0 keeps the platform from falling, and it starts moving right at 1 unit per
        // second.
        platform_body.gravityScale = 0;
        platform_body.velocity = new Vector2(1, 0);
        platform.AddComponent<PlatformMove>();

        // The clouds have no parent, so they sit outside the map, and ScrollBackground gets the
        // moving platform's body as its target.
        GameObject clouds = Node(null, "Clouds", 0, -10);
        Sprite(clouds, "clouds", 20, 4);
        ScrollBackground scroll = clouds.AddComponent<ScrollBackground>();
        scroll.speed = 0.5f;
        scroll.target = platform_body;

        // Host.Find("CameraRig") works because LevelRoot made the rig; the 6 by 20 background is
        // its child, so it moves with the rig.
        Sprite(Node(Host.Find("CameraRig").transform, "Background"), "background", 6, 20).gameObject.AddComponent<MoveBackground>();
        // The water is 60 wide like the map, centred at y -39 just under the ground's bottom at
        // -38.
        Sprite(Node(map, "Water", 30, -39), "water", 60, 2).gameObject.AddComponent<OffsetSprite>();
        Sprite(Node(map, "Twinkle", 20, -5), "twinkle").gameObject.AddComponent<Animator>();
        // Finds the Twinkle node just made, so Animator and TwinklingStar sit on one object.
        map.Find("Twinkle").gameObject.AddComponent<TwinklingStar>();
        // m_spawn_object is private, so the list holding the falling-star prefab is set by
        // reflection.
        Set(Node(map, "FallingStars", 30, -2).AddComponent<FallingStarCreator>(), "m_spawn_object", new List<GameObject> { s_falling_star });

        PreloadPool pool = Node(null, "PreloadPool").AddComponent<PreloadPool>();
        foreach (GameObject prefab in new[] { s_star_effect, s_sparkles, s_explosion, s_ball_explosion, s_falling_star })
        {
            pool.m_list_preload.Add(new PreloadPool.Pair { m_object = prefab, m_count = 2 });
        }
    }

    public static void Congratulation()
    {
        GameObject root = Node(null, "Congratulation");
        Image(root.transform, "ImageFade").gameObject.AddComponent<FadeImage>();
        Button(root.transform, "ButtonBack");
        root.AddComponent<Congratulation>();
    }

    /// <summary>The stars come first, so on "Restart" their spawner shows them all before StarManager
    /// hides again those taken before the checkpoint.</summary>
    static void Stars(params Vector2[] places)
    {
        GameObject stars = Node(null, "Stars");
        stars.AddComponent<SpawnerStar>();
        for (int i = 0; i < places.Length; i++)
        {
            // Stars are named Star1 onward in the order given, each with a 0.5-radius trigger.
            GameObject star = Node(stars.transform, "Star" + (i + 1), places[i].x, places[i].y);
            Trigger(star, 0.5f);
            Sprite(star, "star");
            // StarScript gets the ParticleSystem of the star-effect prefab itself, not of a
            // spawned copy.
            star.AddComponent<StarScript>().m_particle_system = s_star_effect.GetComponent<ParticleSystem>();
        }
    }

    /// <summary>The level's root with its panels, the spawner and the camera rig.</summary>
    static Transform LevelRoot(float spawn_x, float spawn_y)
    {
        GameObject level = Node(null, "Level");
        Transform canvas = Node(level.transform, "Canvas").transform;

        // these three panels wait off screen at their scene position
        Transform complete = Panel(canvas, "PanelLevelComplete", 2000, "ButtonBack", "ButtonReplay", "ButtonNext");
        foreach (string name in new[] { "Star1", "Star2", "Star3" })
        {
            // Star1 to Star3 are images inside the complete panel's "Panel" node, so they sit 2000
            // units up with it.
            Image(complete.Find("Panel"), name);
        }
        complete.gameObject.AddComponent<PanelLevelComplete>();
        complete.gameObject.AddComponent<PanelStar>();

        Transform collect = Panel(canvas, "PanelCollectStar", 0, "ButtonBack");
        Node(collect.Find("Panel"), "TextStarNeed").AddComponent<Text>();
        collect.gameObject.AddComponent<PanelCollectStar>();

        Panel(canvas, "PanelGameOver", 2000, "ButtonBack", "ButtonReplay", "ButtonMove").gameObject.AddComponent<PanelGameOver>();

        Transform pause = Panel(canvas, "PanelPause", 2000, "ButtonBack", "ButtonReplay", "ButtonPlay");
        Node(pause.Find("Panel"), "TextLevel").AddComponent<Text>();
        pause.gameObject.AddComponent<PanelPause>();

        Image(canvas, "FadeImage").gameObject.AddComponent<FadeImage>();
        Button(canvas, "ButtonPause");
        level.AddComponent<LevelManager>();
        level.AddComponent<StarManager>();

        // The spawner has no parent, so spawn_x and spawn_y are world coordinates.
        Node(null, "Spawner", spawn_x, spawn_y).AddComponent<SpawnerPlayer>();

        GameObject rig = Node(null, "CameraRig");
        GameObject camera = Node(rig.transform, "Main Camera");
        // The tag is what Camera.main looks for, and AutoFollowCamScript reads the camera's
        // orthographicSize through it.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        // The follow script's map field stays unset here; Map fills it in, and the script's Start
        // reads that map's TiledMapStates.
        rig.AddComponent<AutoFollowCamScript>();
        return level.transform;
    }

    /// <summary>A panel: its "Panel" of buttons at a height, and its "Fade" image.</summary>
    static Transform Panel(Transform canvas, string name, float y, params string[] buttons)
    {
        Transform root = Node(canvas, name).transform;
        // y places the inner Panel inside the root; the root itself stays at the canvas origin.
        Transform panel = Node(root, "Panel", 0, y).transform;
        foreach (string button in buttons)
        {
            Button(panel, button);
        }
        Image(root, "Fade");
        return root;
    }

    /// <summary>The map's top-left corner is at the origin; it runs right and down.</summary>
    static Transform Map(int width, int height)
    {
        GameObject map = Node(null, "Map");
        TiledMap tiled = map.AddComponent<TiledMap>();
        // At ExportScale 0.01, width * 100 pixels comes to width units: 40 gives 4000 pixels and
        // 40 units, matching the object coordinates used by the levels.
        tiled.MapWidthInPixels = width * 100;
        tiled.MapHeightInPixels = height * 100;
        tiled.ExportScale = 0.01f;
        map.AddComponent<TiledMapStates>();
        // Hands the map to the camera rig made by LevelRoot, so the camera keeps within it.
        Host.Find("CameraRig").GetComponent<AutoFollowCamScript>().m_tiled_map_transform = map.transform;
        return map.transform;
    }

    static void Portal(Transform map, float x, float y)
    {
        GameObject portal = Node(map, "Portal", x, y);
        Trigger(portal, 1);
        portal.AddComponent<Portal>();
        Sprite(Node(portal.transform, "Swirl"), "portal").gameObject.AddComponent<RotationPortal>().m_rotate_angle = -90;
    }

    static void Teleport(Transform parent, string name, float x, float y, float angle)
    {
        GameObject teleport = Node(parent, name, x, y);
        teleport.transform.rotation = Quaternion.Euler(0, 0, angle);
        Trigger(teleport, 0.75f);
        Sprite(teleport, "teleport");
        Node(teleport.transform, "point", 1.5f, 0);
        teleport.AddComponent<PortalBall>();
    }

    static BoxCollider2D Solid(Transform parent, string name, float x, float y, float width, float height)
    {
        GameObject go = Node(parent, name, x, y);
        // The sprite is named after the node in lower case, "ground" or "spikes", and stretched to
        // the collider's size.
        Sprite(go, name.ToLower(), width, height);
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        return box;
    }

    static void Trigger(GameObject go, float radius)
    {
        CircleCollider2D circle = go.AddComponent<CircleCollider2D>();
        circle.radius = radius;
        circle.isTrigger = true;
    }

    static GameObject Node(Transform parent, string name, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent);
        }
        // localPosition is set after SetParent, so x and y count from the parent: the gear at (0,
        // 2) under a gate at (32, -34), in a map at the origin, ends at (32, -32).
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static SpriteRenderer Sprite(GameObject go, string sprite, float width = 1, float height = 1)
    {
        SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
        renderer.sprite = new Sprite(sprite, width, height);
        return renderer;
    }

    static Button Button(Transform parent, string name)
    {
        GameObject go = Node(parent, name);
        go.AddComponent<Image>();
        return go.AddComponent<Button>();
    }

    static Image Image(Transform parent, string name)
    {
        return Node(parent, name).AddComponent<Image>();
    }

    /// <summary>A private [SerializeField], as the inspector sets it.</summary>
    static void Set(object target, string field, object value)
    {
        // GetField here finds private instance fields declared on the object's own type; a
        // misspelt name gives null and the SetValue call throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
