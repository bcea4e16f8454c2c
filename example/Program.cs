// The start: plays the host's part on the engine stand-in. It builds the levels that src/ names
// from src/'s own scripts, with blank placeholders for art (empty materials and textures, clips
// with a length and no sound), feeds typed input, runs frames and prints what a player would see.
//   dotnet run --project example -- [level] [--joystick NAME]
// Each line read, "FRAMES [Axis=value]... [Button or Key]...", holds those inputs for that many
// frames, e.g. "90 Horizontal=1", "1 Fire1", "1 Escape".
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Game
{
    /// <summary>
    /// Reads the command-line options, builds the chosen level, then turns each typed line into
    /// frames. The state is printed once at time 0, before any frame has run, and again after every
    /// line.
    /// </summary>
    public static void Main(string[] args)
    {
        // Invariant culture keeps every printed and parsed number in dot-decimal form, whatever
        // the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        var words = args.ToList();
        int joystick = words.IndexOf("--joystick");
        if (joystick >= 0)
        {
            // The name becomes the only entry GetJoystickNames returns. The flag and its name are
            // then removed, so the first remaining word is the level name.
            Input.Joysticks = new[] { words[joystick + 1] };
            words.RemoveRange(joystick, 2);
        }
        // Levels must be registered before the name check below, which lists the registered keys
        // when a name is unknown.
        Register();
        // With no level argument the run begins at the title screen.
        string level = words.FirstOrDefault() ?? "TitleScreen";
        if (!Host.Levels.ContainsKey(level))
        {
            Console.WriteLine("Unknown level " + level + "; levels: " + string.Join(", ", Host.Levels.Keys));
            Environment.Exit(1);
        }
        // Start removes every object, kept ones too, and resets physics, input, time and the
        // random seed to 0 before building the level.
        Host.Start(level);
        Show();
        string line;
        // The loop ends on Application.Quit, which sets QuitRequested, or at the end of input.
        // Blank lines are skipped with no echo and no frames.
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            Console.WriteLine("> " + line);
            Play(line);
            Show();
        }
    }

    public static void Register()
    {
        Host.Levels["TitleScreen"] = TitleScreen;
        Host.Levels["Intro"] = Intro;
        Host.Levels["BrightnessTest"] = BrightnessTest;
        Host.Levels["Dust2"] = Dust2;
    }

    /// <summary>
    /// Parses one line and holds its inputs for its frame count. For "90 Horizontal=1",
    /// GetAxis("Horizontal") reads 1 for 90 frames of 0.02 s, which is 1.8 s of game time.
    /// </summary>
    public static void Play(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Inputs are cleared first, so nothing carries over from the previous line, and an invalid
        // line still clears them. Input.EndFrame remembers what was held, so "1 Fire1" followed
        // directly by another "1 Fire1" gives one press, not two; a line without Fire1 in between
        // releases it.
        Input.Axes.Clear();
        Input.Held.Clear();
        // A word without '=' counts as a button or KeyCode name, such as "Escape". A frame count
        // that is not an integer, or an axis value that is not a float, makes the line invalid.
        bool read = int.TryParse(words[0], out int frames);
        foreach (var word in words.Skip(1))
            if (!word.Contains('=')) Input.Held.Add(word);
            else if (float.TryParse(word.Split('=')[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float value)) Input.Axes[word.Split('=')[0]] = value;
            else read = false;
        if (!read)
        {
            Console.WriteLine("A line is FRAMES [Axis=value]... [Button or Key]...");
            return;
        }
        // Quitting partway through a line stops the frames that remain.
        for (int i = 0; i < frames && !Host.QuitRequested; i++)
        {
            Host.Frame();
            // Host.Frame empties the played list at its start, so each frame prints only the
            // sounds started during that frame.
            foreach (var clip in AudioSource.Played) Console.WriteLine("sound: " + clip.name);
        }
    }

    /// <summary>
    /// Builds the title level: fading title and subtitle texts, a switch to "Intro", a music source
    /// with a 120-second clip, and a controls prompt with one material per input kind.
    /// </summary>
    static void TitleScreen()
    {
        MainCamera();
        var fade = Make("TitleScript", 0, 0).AddComponent<FadeText>();
        fade.titleText = Art(Make("Title", 0, 2), "TitleText").gameObject;
        fade.subText = Art(Make("Subtitle", 0, 1), "PressFire").gameObject;
        fade.gameObject.AddComponent<NextScene>().nextLevel = "Intro";
        var music = Make("Music", 0, 0);
        music.AddComponent<MusicPersistance>();
        music.AddComponent<AudioSource>().clip = new AudioClip { name = "Theme", length = 120 };
        music.audio.Play(); // as the engine plays a source on load
        // No material is given to this renderer here. Show prints the name of whichever material
        // the renderer holds by then.
        var prompt = Art(Make("ControlsPrompt", 0, -2), null).gameObject.AddComponent<KeyboardOrXbox>();
        prompt.keyboardMaterial = Blank("KeyboardPrompt");
        prompt.xboxMaterial = Blank("PadPrompt");
    }

    static void Intro()
    {
        MainCamera();
        var movie = Art(Make("Movie", 0, 0), null).gameObject;
        // The movie lasts 3 seconds, and NextScene names "BrightnessTest" as the following level.
        movie.AddComponent<PlayMovieScript>().movieTexture = new MovieTexture { name = "IntroMovie", duration = 3 };
        movie.AddComponent<NextScene>().nextLevel = "BrightnessTest";
    }

    static void BrightnessTest()
    {
        MainCamera();
        var brightness = Make("Brightness", 0, 0);
        // The marker's x position is the value Show reports for this level.
        brightness.AddComponent<BrightnessAdjustment>().objectToMove = Art(Make("Marker", 0, -1), "Marker").gameObject;
        brightness.AddComponent<NextScene>().nextLevel = "Dust2";
    }

    /// <summary>
    /// Builds the playable level. Objects passed to Host.Hold become prefabs: they leave the level,
    /// are neither found nor run, and only the copies Instantiate makes of them take part.
    /// </summary>
    static void Dust2()
    {
        var player = Make("Player", 0, 0, "Player");
        Body(player, 0.5f, false);
        var walk = player.AddComponent<PlayerBehaviour>();
        walk.moveSpeed = 3;
        walk.trailParticle = Host.Hold(Make("Trail", 0, 0));
        // A held object has inLevel false, so components added after Hold are never queued for
        // Awake or Start either.
        walk.trailParticle.AddComponent<TrailBehaviour>().speed = 4;
        walk.mothRessurectionParticle = Host.Hold(Art(Make("RessurectionParticles", 0, 0), null, true).gameObject);
        // As a child of the player at local (0, 0), the mesh sits on the player and moves with it.
        var mesh = Make("main_moth", 0, 0, "Untagged", player);
        mesh.transform.localRotation = Quaternion.Euler(0, 270, 0);
        mesh.AddComponent<Animation>();
        mesh.AddComponent<PlayerMeshOrientation>();
        // The follow target is also a child of the player, with its own collider of radius 0.5 and
        // a move speed of 3.
        var target = Make("MothFollowTarget", 0, 0, "MothFollowTarget", player);
        Body(target, 0.5f, false);
        target.AddComponent<MothFollowTargetBehaviour>().moveSpeed = 3;
        // The calls nest from the inside out: CursorMorte is a child of the target, Character001 a
        // child of CursorMorte, and Root a child of Character001. Only Root gets a renderer, with
        // the "Cursor" material.
        Art(Make("Root", 0, 0, "Untagged", Make("Character001", 0, 0, "Untagged", Make("CursorMorte", 0, 0, "Untagged", target))), "Cursor");
        Make("PlayerGlow", 0, 0).AddComponent<StayFollow>().target = player;

        // Host sends Update and the later messages to the newest objects first, so this camera,
        // made after the player, gets each message before the player does.
        var camera = MainCamera();
        camera.transform.localPosition = new Vector3(0, 0, -10);
        // MainCamera already added this PostFadeToBlack; it is fetched here to switch on the fade
        // to white.
        var fade = camera.GetComponent<PostFadeToBlack>();
        fade.fadeToWhite = true;
        fade.fadeToWhiteShader = new Shader { name = "FadeToWhite" };
        camera.AddComponent<DepthOfField>().enabled = false;
        var composite = camera.AddComponent<PostProcessManager>();
        composite.shader = new Shader { name = "Composite" };
        composite.shadowRenderTexture = new RenderTexture { name = "Shadows" };
        camera.AddComponent<CameraFollow>().player = player.transform;
        Art(Make("vignett", 0, 0, "Untagged", camera), "Vignette");
        // Every object holding a Camera receives OnRenderImage, so this second camera's pass runs
        // each frame as well.
        var shadowCamera = Make("ShadowCamera", 0, 0);
        shadowCamera.AddComponent<Camera>();
        shadowCamera.AddComponent<PostProcessManagerShadow>().shader = new Shader { name = "ShadowPass" };
        var gui = Make("GUI", 0, 0, "GUIManager").AddComponent<GUIManager>();
        gui.lightHint = new Texture { name = "LightHint" };
        gui.mothHint = new Texture { name = "MothHint" };

        Make("Flock", 0, 0, "FlockManager").AddComponent<MortyMothManager>();
        // This moth stays live in the level. The next one becomes the held prefab that every
        // corpse's Moth field points at.
        Moth(-1, 1);
        var mothPrefab = Host.Hold(Moth(0, 0));
        Corpse("CorpseTut", 1.5f, -0.5f, mothPrefab);
        Corpse("Corpse", 12, -1, mothPrefab);
        Corpse("DarkCorpse", 8, -20, mothPrefab); // out of reach: PlayerBehaviour needs one corpse left

        var respawns = Make("Respawns", 0, 0, "RespawnManager").AddComponent<RespawnManager>();
        // The player's first respawn is Respawn0, at the origin.
        respawns.currentRespawn = Respawn("Respawn0", 0, 0).gameObject;
        // Each lamp is a "GameLight" trigger of radius 0.5 with a LightEmitter, a "Light" sound
        // batch and the requested script, which Lamp returns.
        var startLight = Lamp<PointLightEmitter>("StartLight", -2, 2);
        var tutorialLight = Lamp<PointLightEmitter>("PointGameLightTut", 7, 1);
        // A disabled behaviour still gets Awake on the first frame, but it stays queued for Start
        // until it is enabled.
        tutorialLight.enabled = false;
        // Respawn1, at x 9, lists the start light among its previous lights.
        Respawn("Respawn1", 9, 0).previousLights.Add(startLight.gameObject);
        var cone = Lamp<ConeLightEmitter>("ConeLight", 16, 2.5f);
        cone.transform.localRotation = Quaternion.Euler(0, 0, -90);
        // The cone starts disabled, and the lists filled below name the dust, mesh, lamp, glass
        // and respawn point tied to it.
        cone.enabled = false;
        cone.spotAngleDegrees = 40;
        cone.lightRange = 8;
        cone.emittersToTurnOn.Add(Art(Make("ConeDust", 16, 2), null, true).gameObject);
        cone.meshesToTurnOn.Add(Art(Make("ConeMesh", 16, 2.5f), "Lamp").gameObject);
        cone.lightsToTurnOn.Add(Make("ConeLamp", 16, 2.5f));
        cone.lightsToTurnOn[0].AddComponent<Light>();
        var conePoint = Respawn("Respawn2", 18, 0);
        conePoint.previousLights.Add(tutorialLight.gameObject);
        cone.respawnPointsToTurnOn.Add(conePoint.gameObject);
        cone.emissiveToTurnOn = Art(Make("ConeGlow", 16, 2.5f), "LampGlass").gameObject;
        cone.emissiveToTurnOn.renderer.material.SetTexture("_EmissionMap", new Texture { name = "Glow" });

        var spool = Make("spool", 4, 2, "Box");
        Body(spool, 0.5f, false);
        // The spool gets a rigidbody of mass 0.2 on top of its collider, and Show prints that
        // rigidbody's speed.
        spool.AddComponent<Rigidbody>().mass = 0.2f;
        var box = spool.AddComponent<BoxBehaviour>();
        box.MothsToMove = 2;
        box.velocityToPlaySound = 1;
        Sounds(spool, "Bump", "SmallBump");
        var web = Make("SpiderWeb", 4, 4, "Web");
        Body(web, 0.5f, false);
        // The soul and its orb are built at the origin and then held, so the soul's soulCollection
        // and the web's lightSoul both point at prefabs.
        var soul = Make("Soul", 0, 0, "Soul");
        var burst = soul.AddComponent<SoulBehaviour>();
        burst.collisionRange = 2;
        Sounds(soul, "CollectLight");
        var orb = Make("Orb", 0, 0, "Orb");
        orb.AddComponent<SoulCollectionBehaviour>();
        orb.AddComponent<TrailRenderer>();
        burst.soulCollection = Host.Hold(orb);
        var breaks = web.AddComponent<SpiderWebBehaviour>();
        breaks.lightSoul = Host.Hold(soul);
        breaks.particleSystem = Host.Hold(Art(Make("WebDust", 0, 0), null, true).gameObject);
        // A plain wall at (4, 7), three units above the web.
        Body(Make("Wall", 4, 7), 0.5f, false);

        var cloth = Make("Cloth", 20, 0);
        Body(cloth, 1, true);
        cloth.AddComponent<ClothBehaviour>();
        // The cloth is a trigger of radius 1 at x 20. Its InteractiveCloth starts disabled, which
        // Show prints as "still".
        cloth.AddComponent<InteractiveCloth>().enabled = false;
        Art(Make("LightPlane", 7, 3), "Plane").gameObject.AddComponent<LightPlaneCopy>().materialToApply = Blank("LightLayer");
        var end = Make("LevelEnd", 24, 0);
        Body(end, 1, true);
        // Application.LoadLevel only records the name. The load happens at the end of that frame,
        // after every message has been sent.
        end.AddComponent<NextSceneTrigger>().nextLevel = "TitleScreen";

        // The menu's renderer starts with the "MenuHidden" material, and Show prints that
        // material's name as the menu state.
        var menu = Art(Make("PauseMenu", 0, 0), "MenuHidden").gameObject.AddComponent<StartAndExitButtons>();
        menu.vignetteMat = Blank("MenuHidden");
        menu.pauseMenuMat = Blank("PauseMenu");
        menu.controlPage = Blank("ControlsPage");
        // The arrow starts hidden at height 1.11, the first of the four heights Show maps to
        // Resume, Controls, Restart and Quit.
        Art(Make("Arrow", -1, 1.11f, "Untagged", menu.gameObject), "Arrow").enabled = false;

        GameObject next = null;
        // The prompts are built from 5 down to 1 so each prompt's nextTutorial can name one
        // already made: Tutorial1 leads to Tutorial2, and so on, and Tutorial5 leads to null. Only
        // Tutorial1 starts activated, and every other prompt has fading set.
        for (int number = 5; number >= 1; number--)
        {
            var prompt = Art(Make("Tutorial" + number, 0, 3, "Tutorial"), null).gameObject.AddComponent<Tutorial>();
            prompt.tutorialNumber = number;
            prompt.keyboardMaterial = Blank("Keyboard" + number);
            prompt.xboxMaterial = Blank("Pad" + number);
            prompt.nextTutorial = next;
            prompt.fading = number > 1;
            prompt.hasBeenActivated = number == 1;
            next = prompt.gameObject;
        }
    }

    /// <summary>
    /// The position is set after the parent, so x and y are relative to the parent and z is always
    /// 0. With no parent, the object sits at the root.
    /// </summary>
    static GameObject Make(string name, float x, float y, string tag = "Untagged", GameObject parent = null)
    {
        var made = new GameObject(name) { tag = tag };
        made.transform.parent = parent?.transform;
        made.transform.localPosition = new Vector3(x, y, 0);
        return made;
    }

    static Material Blank(string name) => new Material { name = name };

    /// <summary>
    /// Adds a particle renderer or a plain one. A null material name leaves the renderer's material
    /// unassigned here.
    /// </summary>
    static Renderer Art(GameObject shown, string material, bool particles = false)
    {
        var renderer = particles ? shown.AddComponent<ParticleRenderer>() : shown.AddComponent<Renderer>();
        if (material != null) renderer.material = Blank(material);
        return renderer;
    }

    static void Body(GameObject body, float radius, bool trigger)
    {
        var collider = body.AddComponent<Collider>();
        collider.radius = radius;
        collider.isTrigger = trigger;
    }

    /// <summary>
    /// Adds one SoundManager. For each batch name it adds a holder at the same list index, holding
    /// one 1-second clip named after the batch.
    /// </summary>
    static void Sounds(GameObject source, params string[] batches)
    {
        var sounds = source.AddComponent<SoundManager>();
        foreach (var batch in batches)
        {
            sounds.soundBatchName.Add(batch);
            sounds.soundFiles.Add(new AudioHolder { soundFiles = { new AudioClip { name = batch, length = 1 } } });
        }
    }

    /// <summary>
    /// Every level calls this; the "MainCamera" tag is how Show finds the camera.
    /// </summary>
    static GameObject MainCamera()
    {
        var camera = Make("Main Camera", 0, 0, "MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<PostFadeToBlack>().shader = new Shader { name = "FadeToBlack" };
        return camera;
    }

    /// <summary>
    /// A "Moth"-tagged body of radius 0.2 with a pursue radius of 2, carrying a child mesh with an
    /// animation.
    /// </summary>
    static GameObject Moth(float x, float y)
    {
        var moth = Make("Moth", x, y, "Moth");
        Body(moth, 0.2f, false);
        moth.AddComponent<MortyMothBehaviour>().pursueRadius = 2;
        var mesh = Make("RessurectedMoth", 0, 0, "Untagged", moth);
        mesh.AddComponent<Animation>();
        mesh.AddComponent<MothMeshOrientation>();
        return moth;
    }

    /// <summary>
    /// The corpse's Moth field is the prefab that gets copied, and "Ressurect" is its only sound
    /// batch.
    /// </summary>
    static void Corpse(string name, float x, float y, GameObject moth)
    {
        var corpse = Make(name, x, y, "Corpse");
        Body(corpse, 0.3f, false);
        corpse.AddComponent<CorpseBehaviour>().Moth = moth;
        Sounds(corpse, "Ressurect");
    }

    static T Lamp<T>(string name, float x, float y) where T : Component, new()
    {
        var lamp = Make(name, x, y, "GameLight");
        Body(lamp, 0.5f, true);
        lamp.AddComponent<LightEmitter>();
        Sounds(lamp, "Light");
        return lamp.AddComponent<T>();
    }

    static RespawnPointBehaviour Respawn(string name, float x, float y)
    {
        var point = Make(name, x, y);
        Body(point, 1, true);
        return point.AddComponent<RespawnPointBehaviour>();
    }

    // What a player would see, in a few lines.
    public static void Show()
    {
        // In a level without a main camera, the fade value prints blank instead of failing.
        var camera = GameObject.FindWithTag("MainCamera");
        Console.WriteLine($"[{Application.loadedLevelName}] {Time.time:F2}s  fade {camera?.GetComponent<PostFadeToBlack>().slider:F2}");
        // Only the title level has an object named "Title".
        if (GameObject.Find("Title"))
            Console.WriteLine($"title alpha {Tint(GameObject.Find("Title")):F2}  subtitle alpha {Tint(GameObject.Find("Subtitle")):F2}  prompt {GameObject.Find("ControlsPrompt").renderer.material.name}");
        if (GameObject.Find("Music"))
            Console.WriteLine("music " + (GameObject.Find("Music").audio.isPlaying ? "playing" : "stopped"));
        if (GameObject.Find("Movie"))
        {
            var movie = GameObject.Find("Movie").GetComponent<PlayMovieScript>().movieTexture;
            Console.WriteLine($"movie {movie.name} {(movie.isPlaying ? "playing" : "stopped")}, {movie.duration}s long");
        }
        if (GameObject.Find("Marker"))
            Console.WriteLine($"brightness marker at x {GameObject.Find("Marker").transform.position.x:F2}");
        // Only Dust2 has a "Player"-tagged object. The lines after this return look up Dust2's
        // objects directly, so other levels stop here.
        var player = GameObject.FindWithTag("Player");
        if (!player) return;
        Console.WriteLine($"player {player.transform.position}  target {GameObject.FindWithTag("MothFollowTarget").transform.position}  darkness {GameObject.Find("vignett").renderer.material.GetFloat("_Slider"):F2}  respawn {GameObject.FindWithTag("RespawnManager").GetComponent<RespawnManager>().currentRespawn.name}");
        Console.WriteLine("moths: " + string.Join(", ", GameObject.FindGameObjectsWithTag("Moth").Select(m => $"{m.transform.position} {m.GetComponent<MortyMothBehaviour>().mothState}")));
        Console.WriteLine("lamps: " + string.Join(", ", GameObject.FindGameObjectsWithTag("GameLight").Select(l => l.name + (l.GetComponent<LightEmitter>().GetEnabled() ? " lit" : " unlit"))));
        var spool = GameObject.Find("spool");
        Console.WriteLine($"spool {spool.transform.position} speed {spool.rigidbody.velocity.magnitude:F2}  webs {GameObject.FindGameObjectsWithTag("Web").Length}  souls {GameObject.FindGameObjectsWithTag("Soul").Length}  orbs {GameObject.FindGameObjectsWithTag("Orb").Length}  cloth {(GameObject.Find("Cloth").GetComponent<InteractiveCloth>().enabled ? "moving" : "still")}");
        // Host.Frame clears GUI.Labels and Graphics.Blits at its start, so these lines show only
        // the last frame's labels and effects.
        Console.WriteLine("gui: " + string.Join(", ", GUI.Labels.Select(l => $"{l.text ?? l.image.name} at ({l.rect.x:F0}, {l.rect.y:F0}) alpha {l.color.a:F2}")));
        // The layer part is blank when no object named "!CopyTest" exists.
        Console.WriteLine("effects: " + string.Join(", ", Graphics.Blits.Select(m => $"{m.name} _Slider {m.GetFloat("_Slider"):F2}" + (m.GetTexture("_MainTex2") ? " _MainTex2 " + m.GetTexture("_MainTex2").name : ""))) +
            $"  light plane copy layer {GameObject.Find("!CopyTest")?.layer}  depth of field {(camera.GetComponent<DepthOfField>().enabled ? "on" : "off")}");
        var arrow = GameObject.Find("Arrow");
        // Array.IndexOf needs the arrow's height to equal one of the four values exactly.
        var option = new[] { "Resume", "Controls", "Restart", "Quit" }[Array.IndexOf(new[] { 1.11f, 0.341f, -0.401f, -1.102f }, arrow.transform.localPosition.y)];
        Console.WriteLine($"menu {GameObject.Find("PauseMenu").renderer.material.name}" + (arrow.renderer.enabled ? $", arrow at {option}" : ""));
        // Only tutorials whose tint alpha is above 0 are listed.
        Console.WriteLine("tutorial: " + string.Join(", ", GameObject.FindGameObjectsWithTag("Tutorial").Where(t => Tint(t) > 0).Select(t => $"{t.renderer.material.name} alpha {Tint(t):F2}")));
    }

    /// <summary>
    /// Reads the alpha of the "_TintColor" colour on the object's material.
    /// </summary>
    static float Tint(GameObject shown) => shown.renderer.material.GetColor("_TintColor").a;
}
