// The game's three scenes ("Menu", "Loading", "Bath") built from the project's classes with their
// fields set as the editor would have set them. Sprites and clips are blank placeholders.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
  /// <summary>Where the feed server is: FEED_URL, else the python server of the README on this machine.</summary>
  public static string feedUrl = Environment.GetEnvironmentVariable("FEED_URL") ?? "http://127.0.0.1:8000";
  static readonly int touchLayer = LayerMask.NameToLayer("Touch"), ignoreRaycast = LayerMask.NameToLayer("Ignore Raycast");

  /// <summary>
  /// Each name maps to a builder method. "Menu" is what Program loads first, and the buttons'
  /// levelName values "Bath" and "Menu" refer to these same names.
  /// </summary>
  public static void Register()
  {
    PlayerLoop.RegisterScene("Menu", Menu);
    PlayerLoop.RegisterScene("Loading", Loading);
    PlayerLoop.RegisterScene("Bath", Bath);
  }

  /// <summary>The screen pixel that the main camera shows at a world position.</summary>
  public static Vector3 ScreenPoint(Vector3 world)
  {
    // World points of the bottom-left pixel (0,0) and the top-right pixel (width,height) frame a
    // linear map. With the camera that Camera() builds, a 640x960 screen gives origin (-8,-12) and
    // corner (8,12), so world (4,-8) maps to x=(4+8)/16*640=480 and y=(-8+12)/24*960=160.
    Vector3 origin = UnityEngine.Camera.main.ScreenToWorldPoint(Vector3.zero), corner = UnityEngine.Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));
    // Only x and y are mapped; the z of the result is always 0.
    return new Vector3((world.x - origin.x) / (corner.x - origin.x) * Screen.width, (world.y - origin.y) / (corner.y - origin.y) * Screen.height);
  }

  static void Menu()
  {
    Camera();
    Obj("SceneSounds").AddComponent<SceneSounds>().soundTrack = Clip("MenuTheme", 60);
    GameObject player = Obj("AudioPlayer");
    // The AudioPlayer gets one child AudioSource for each of its six player fields.
    player.AddComponent<AudioPlayer>().With(a =>
    {
      AudioSource Source(string name) => Obj(name, 0, 0, 0, player).AddComponent<AudioSource>();
      a.musicPlayer = Source("musicPlayer");
      a.voicePlayer = Source("voicePlayer");
      a.sfxLoopingPlayer = Source("sfxLoopingPlayer");
      a.sfxLoopingPlayer2 = Source("sfxLoopingPlayer2");
      a.sfxPlayer = Source("sfxPlayer");
      a.sfxPlayer2 = Source("sfxPlayer2");
    });
    Obj("MenuSounds").AddComponent<MenuSounds>().buttonPress = Clip("ButtonPress", 0.3f);

    GameObject menu = Obj("Menu"), moreApps = Obj("MoreApps"), grownUps = Obj("GrownUps");
    Art(Obj("MenuBackground", 0, 0, 5, menu), 0, 16, 24);
    Button[] menuButtons = new Button[6];
    string[] characters = { "Boy", "Girl", "Baby", "Dog" };
    // The four character buttons form a 2x2 grid. Even i is at x -3.5 and odd i at 3.5; i<2 is at
    // y 5, the rest at -1. So Boy is at (-3.5,5), Girl at (3.5,5), Baby at (-3.5,-1) and Dog at
    // (3.5,-1).
    for (int i = 0; i < 4; i++)
    {
      // With runs the lambda at once, so both number and characters[i] are read for the current i.
      // number runs 1..4, in the same order as the Bath scene's characters array.
      int number = i + 1;
      menuButtons[i] = MenuButton<CharacterButton>(Obj(characters[i] + "Button", i % 2 == 0 ? -3.5f : 3.5f, i < 2 ? 5 : -1, -1, menu), 4, b =>
      {
        b.characterNumber = number;
        b.levelName = "Bath";
        b.needToGoToLoadingScreen = true;
        b.needToSendAnalytics = true;
        b.analyticsEventId = "CharacterChosen";
        // Keys and values are added in pairs, because FlurryAnalyticsSender pairs them by index
        // and drops a key that has no value.
        b.analyticsKeys.Add("character");
        b.analyticsKeysValues.Add(characters[i]);
      });
    }
    // The MoreAppsButton is kept in its own variable because both loaders below need its
    // SpriteRenderer.
    MoreAppsButton moreAppsButton = MenuButton<MoreAppsButton>(Obj("MoreAppsButton", -4, -8, -1, menu), 3, b => b.levelName = "MoreApps");
    menuButtons[4] = moreAppsButton;
    menuButtons[5] = MenuButton<Button>(Obj("GrownUpsButton", 4, -8, -1, menu), 3, b =>
    {
      b.levelName = "GrownUps";
      b.needToSendAnalytics = true;
      b.analyticsEventId = "GrownUpsOpened";
      b.analyticsKeys.Add("from");
      b.analyticsKeysValues.Add("Menu");
    });
    // Every menu button, itself included, gets the same list of all six buttons.
    foreach (Button b in menuButtons) b.allButtons.AddRange(menuButtons);
    // Only these two buttons stay in the Menu scene. changeScene is false for both, and they drive
    // the other buttons out instead.
    moreAppsButton.needToDriveOutButtons = menuButtons[5].needToDriveOutButtons = true;
    moreAppsButton.changeScene = menuButtons[5].changeScene = false;

    // Under moreApps at y 8, the ImagePlacer puts its first icon row at y 8, and each later row
    // sits spacing.y lower.
    ImagePlacer imagePlacer = Obj("ImagePlacer", 0, 8, -1, moreApps).AddComponent<ImagePlacer>();
    Button moreAppsBack = BackButton(moreApps);
    GrownUpsManager grownUpsManager = Obj("GrownUpsPage", 0, 0, -1, grownUps).AddComponent<GrownUpsManager>().With(g =>
    {
      g.titleText = Obj("Title", 0, 8, -1, grownUps).AddComponent<Text>();
      g.contentText = Obj("Content", 0, 4, -1, grownUps).AddComponent<Text>();
      g.linkText = Obj("StoreLink", 0, 0, -1, grownUps).AddComponent<Text>();
    });
    Button grownUpsBack = BackButton(grownUps);
    // Only the main menu screen starts active. SceneDivider gets the three screens in menu,
    // more-apps, grown-ups order.
    moreApps.SetActive(false);
    grownUps.SetActive(false);
    Obj("SceneDivider").AddComponent<SceneDivider>().screens = new[] { menu, moreApps, grownUps };

    // FileDownloader and both loaders share one object, because FileDownloader's Start finds the
    // loaders with GetComponent on its own object.
    GameObject downloader = Obj("Downloader");
    downloader.AddComponent<FileDownloader>().With(f =>
    {
      // Each feed URL is feedUrl followed by the page's file name.
      f.moreAppsXmlURL = feedUrl + "/moreapps.xml";
      f.grownUpsXmlURL = feedUrl + "/grownups.xml";
    });
    downloader.AddComponent<LoadFromInternet>().With(l =>
    {
      l.imagePlacer = imagePlacer;
      l.moreAppsImage = moreAppsButton.GetComponent<SpriteRenderer>();
      l.grownUpsStuffManager = grownUpsManager;
    });
    downloader.AddComponent<LoadLocaly>().With(l =>
    {
      l.imagePlacer = imagePlacer;
      l.moreAppsImage = moreAppsButton.GetComponent<SpriteRenderer>();
      l.grownUpsStuffManager = grownUpsManager;
      l.buttonForReturning = moreAppsBack;
      l.buttonForReturningForGrownUps = grownUpsBack;
    });

    Obj("Quit").AddComponent<Quit>().quitButton = true;
    // The analytics object starts inactive, so OnEnable has not run and
    // FlurryAnalyticsSender.instance stays null until something enables the object.
    // NeatPluginLocal receives it as neatPlugGameObj.
    GameObject analytics = Obj("FlurryAnalytics");
    analytics.AddComponent<FlurryAnalyticsSender>();
    analytics.SetActive(false);
    Obj("NeatPlugLocal").AddComponent<NeatPluginLocal>().With(n =>
    {
      n.neatPlugGameObj = analytics;
      n.testDeviceUniqueIDs = new[] { "test-device-0001" };
    });
    Obj("FPS").AddComponent<FPS>();
    GameObject plugins = Obj("Plugins");
    plugins.AddComponent<DisableForWP8>();
    plugins.AddComponent<MultitouchDisabler>();
    plugins.AddComponent<PushBehaviorScriptForIOS>();
  }

  static void Loading()
  {
    Camera();
    // At 16 by 24 world units, the art fills a 2:3 screen exactly under an orthographic size of
    // 12.
    Art(Obj("LoadingScreen", 0, 0, 5), 0, 16, 24);
    Obj("NextLevelName").AddComponent<NextLevelName>();
  }

  static void Bath()
  {
    Camera();
    Obj("SceneSounds").AddComponent<SceneSounds>().With(s =>
    {
      s.soundTrack = Clip("BathTheme", 60);
      s.applause = Clip("Applause", 3);
      s.burpSound = Clip("Burp", 0.5f);
      s.placeObject = Clip("PlaceObject", 0.5f);
    });
    Obj("InAirChecker").AddComponent<InAirChecker>();
    Obj("SortDragableObjects").AddComponent<SortDragableObjects>();
    Obj("BathStates").AddComponent<BathStates>();
    // Six ripple objects are made and left inactive, and UsedWater receives all six.
    GameObject[] ripples = new GameObject[6];
    for (int i = 0; i < ripples.Length; i++)
    {
      Art(ripples[i] = Obj("WaterRipple" + i, 0, 0, 0.5f), 3, 1, 0.4f);
      ripples[i].SetActive(false);
    }
    Obj("UsedWater").AddComponent<UsedWater>().waterParticles = ripples;

    // Sorting order 0 keeps the tub behind everything else. Its 16 by 24 size matches the camera's
    // view on a 640x960 screen.
    Art(Obj("BathTub", 0, 0, 5), 0, 16, 24);
    GameObject water = Obj("Water", 0, -2.35f, 1);
    // The water's sprite and its 3D box share the same 16 by 9.3 size around y -2.35.
    Art(water, 0, 16, 9.3f);
    water.AddComponent<SetRendererSortingOrder>().sortingOrder = 2;
    Collider3D(water, 16, 9.3f);
    GameObject front = Obj("TubFront", 0, -9.5f, -2);
    Art(Obj("TubRim", 0, 0, 0, front), 30, 16, 1);
    front.AddComponent<Obscurable>();
    // With returns the ParticleSystem, so .gameObject reaches its object to add the next
    // component.
    Obj("SteamBubbles", 0, 3, 0.5f).AddComponent<ParticleSystem>().With(p => p.emissionRate = 2).gameObject.AddComponent<ParticleTimeSeter>();

    string[] names = { "Boy", "Girl", "Baby", "Dog" };
    // There is one head place for each character, in names order. Baby, at index 2, sits lower at
    // y 5.5, as its body does at y 4 in the positions below.
    Vector3[] headPlaces = { new Vector3(0, 6), new Vector3(0, 6), new Vector3(0, 5.5f), new Vector3(0, 6) };
    // pupils holds two entries per character: index 2i is the left pupil and 2i+1 the right. Dog's
    // pupils, for example, are 6 and 7.
    GameObject[] characters = new GameObject[4], pupils = new GameObject[8];
    for (int i = 0; i < 4; i++)
    {
      // All four characters are built at the same spot. CharacterCreator's Awake leaves only the
      // chosen one active.
      GameObject c = characters[i] = Obj(names[i], 0, 4.5f, 2);
      Art(c, 1, 4, 5);
      c.AddComponent<Animator>();
      c.AddComponent<CharacterAnimationManager>();
      GameObject hair = Obj(names[i] + "Hair", 0, 2, 0, c);
      Art(hair, 2, 3, 1.5f);
      c.AddComponent<CharacterHairMorpher>().hair = hair;
      c.AddComponent<RepositionCharacter>().positions = new[] { new Vector3(0, 4.5f, 2), new Vector3(0, 4.5f, 2), new Vector3(0, 4, 2), new Vector3(0, 4.5f, 2) };
      Art(pupils[2 * i] = Obj(names[i] + "PupilL", -0.6f, 1, 0, c), 3, 0.3f, 0.3f);
      Art(pupils[2 * i + 1] = Obj(names[i] + "PupilR", 0.6f, 1, 0, c), 3, 0.3f, 0.3f);
    }
    Obj("CharacterCreator").AddComponent<CharacterCreator>().characters = characters;
    Obj("ToyFollow").AddComponent<ToyFollow>().pupils = pupils;

    // The single Head is not a child of any character. RepositionCharacter moves it to the head
    // place of the character shown.
    GameObject head = Obj("Head", 0, 6, 0);
    head.AddComponent<RepositionCharacter>().positions = headPlaces;
    Collider3D(head, 3, 2.4f);
    // The foam prefab's kinematic body keeps it from falling until Foams3DTrigger turns
    // isKinematic off. Its child carries the 3D collider that the drops hit.
    GameObject foam = Obj("Foam"), foamCollider = Obj("FoamCollider", 0, 0, 0, foam);
    Art(foam, 6, 1, 1);
    foam.AddComponent<Rigidbody2D>().isKinematic = true;
    foam.AddComponent<Foams>();
    Collider3D(foamCollider, 1, 1);
    foamCollider.AddComponent<Foams3DTrigger>();
    PlayerLoop.Prefab(foam);
    // Each foam place is a 1.2 by 0.8 2D box under the head, with a generator that instantiates
    // the foam prefab.
    FoamsOnBodyGenerator FoamPlace(string name, float x, float y)
    {
      GameObject place = Obj(name, x, y, 0, head);
      place.AddComponent<BoxCollider2D>().size = new Vector2(1.2f, 0.8f);
      return place.AddComponent<FoamsOnBodyGenerator>().With(g => g.foamPrefab = foam);
    }
    // This order matters: index 2 is "Bun", which the next line marks for deletion.
    FoamsOnBodyGenerator[] foamPlaces = { FoamPlace("Crown", 0, 1.3f), FoamPlace("Fringe", -1, 1.1f), FoamPlace("Bun", 1, 1.2f) };
    // 4 is the Dog's 1-based number. DeleteForCharacters destroys Bun in its Start, after
    // CharacterCreator's Awake has set whichToCreate.
    foamPlaces[2].gameObject.AddComponent<DeleteForCharacters>().charactersToDelete = new[] { 4 };

    GameObject tap = Touchable(Obj("BathTap", 6, 3, -1), 2, 2);
    Art(tap, 4, 2, 2);
    GameObject tapTop = Obj("TapTop", 6, 4.2f, -1);
    Art(tapTop, 5, 1.5f, 0.5f);
    GameObject tapWater = Obj("TapWater", 6, 1, -1);
    Art(tapWater, 5, 0.5f, 2);
    GameObject tapRipple = PlayerLoop.Prefab(Obj("TapRipple", 0, 0, 0.5f));
    Art(tapRipple, 0, 1.5f, 0.5f);
    tap.AddComponent<BathTap>().With(t =>
    {
      t.waterRunning = Clip("WaterRunning", 4);
      t.waterAnimationObj = tapWater;
      t.sinkTapTop = tapTop;
      // startPosition is where TapTop is placed above. The end pose lifts it by 0.3 and turns it
      // 30 degrees around z.
      t.startPosition = new Vector3(6, 4.2f);
      t.endPosition = new Vector3(6, 4.5f);
      t.endRotation = new Vector3(0, 0, 30);
      t.timeToNextWave = 0.5f;
      t.ripplePrefab = tapRipple;
      t.ripplePlace = Obj("TapRipplePlace", 6, 0, 0.5f);
      t.rippleSortingOrder = 3;
      t.rippleScale = 0.8f;
    });

    // Both toys share one splash prefab, and its emission starts off.
    GameObject splash = PlayerLoop.Prefab(Obj("Splash", 0, 0, 0));
    splash.AddComponent<ParticleSystem>().enableEmission = false;
    Toy("Duck", -4, -3, splash);
    Toy("Boat", 3, -5, splash);

    // The 2D collider has the same 1.5 by 2.5 size as the art.
    GameObject shampoo = Touchable(Obj("Shampoo", 5, 9, -1), 1.5f, 2.5f);
    Art(shampoo, 15, 1.5f, 2.5f);
    shampoo.AddComponent<Touch>();
    Shampoo bottle = shampoo.AddComponent<Shampoo>().With(s =>
    {
      s.objectWithSprite = shampoo;
      s.inAirSortingOrder = 16;
      s.needToCheckWipes = true;
      s.distanceToBeAccumulated = 40;
      s.needToAcculumateDistanceToEnd = false;
      s.foamPlaces = foamPlaces.Select(p => p.gameObject).ToList();
    });
    GameObject shower = Touchable(Obj("Shower", -5, 9, -1), 2, 2);
    Art(shower, 15, 2, 2);
    shower.AddComponent<Touch>();
    GameObject showerWater = Obj("ShowerWater", 0, -1.2f, 0, shower);
    ParticleSystem drops = showerWater.AddComponent<ParticleSystem>().With(p => p.emissionRate = 30);
    shower.AddComponent<Shower>().With(s =>
    {
      s.objectWithSprite = shower;
      s.inAirSortingOrder = 16;
      s.waterParticles = drops;
    });
    // The handler works on the shower's drops and gets the head, the water, the shampoo, the
    // shower and all three foam places.
    showerWater.AddComponent<WaterParticleCollisionHandler>().With(h =>
    {
      h.head = head;
      h.water = water;
      h.shampoo = bottle;
      h.shower = shower.GetComponent<Shower>();
      h.foamGenerationPlaces = foamPlaces.ToList();
      h.defaultSortingOrder = 14;
    });

    GameObject applause = Obj("Applause", 0, -10, -3);
    ParticleSystem confetti = Obj("Confetti", 0, 12, 0, applause).AddComponent<ParticleSystem>().With(p => p.emissionRate = 20);
    // All four hands share one 1.5 s clip, whose event at its very end calls EndApplauseParticles.
    AnimationClip clap = new AnimationClip { name = "Play", length = 1.5f };
    clap.AddEvent(new AnimationEvent { time = 1.5f, functionName = "EndApplauseParticles" });
    Animator Hand(string name, float x, bool main)
    {
      GameObject hand = Obj(name, x, 0, 0, applause);
      Art(hand, 25, 1.5f, 2);
      hand.AddComponent<EndAppl>().With(e => { e.main = main; e.applauseParticles = confetti; });
      return hand.AddComponent<Animator>().With(a => a.clips = new[] { clap });
    }
    applause.AddComponent<Applause>().With(a =>
    {
      a.applauseParticles = confetti;
      // HandL1 is the only hand created with main set to true.
      a.leftHandAnimators = new[] { Hand("HandL1", -6, true), Hand("HandL2", 4, false) };
      a.rightHandAnimators = new[] { Hand("HandR1", -4, false), Hand("HandR2", 6, false) };
    });

    GameObject quit = Obj("Quit");
    // Quit goes back to "Menu" through the loading screen. DriveOutHandler, whose Awake sets the
    // instance that Quit reads in its Start, drives both shelves out first.
    quit.AddComponent<Quit>().With(q => { q.levelName = "Menu"; q.needToGoToLoadingSceen = true; });
    quit.AddComponent<DriveOutHandler>().menuObjects = new[] { Shelf("ShampooShelf", 5, 10.5f), Shelf("ShowerHolder", -5, 10.5f) };
  }

  static void Toy(string name, float x, float y, GameObject splash)
  {
    // The hierarchy is Place > toy > Sprites > Sprite, with Touch, 3DCollider, bubbles, cloud,
    // ripples and Lowest also under toy. Only Place carries the world position (x, y).
    GameObject toy = Obj(name, 0, 0, 0, Obj(name + "Place", x, y, 0));
    GameObject sprites = Obj(name + "Sprites", 0, 0, 0, toy), sprite = Obj(name + "Sprite", 0, 0, 0, sprites);
    GameObject touch = Touchable(Obj("Touch", 0, 0, 0, toy), 2, 2);
    touch.AddComponent<Touch>();
    Collider3D(Obj("3DCollider", 0, 0, 0, toy), 2, 2);
    ParticleSystem bubbles = Obj(name + "Bubbles", 0, 0.5f, 0, toy).AddComponent<ParticleSystem>().With(p => p.startLifetime = 0.5f);
    bubbles.gameObject.AddComponent<ParticleSortingOrder>().sortingOrder = 11;
    ParticleSystem cloud = Obj(name + "Cloud", 0, 1, 0, toy).AddComponent<ParticleSystem>().With(p => p.enableEmission = false);
    // In the one-second clip, MakeCloud fires at 0.2 s and PlaySoundNow at 0.5 s.
    AnimationClip action = new AnimationClip { name = name + "Action", length = 1 };
    action.AddEvent(new AnimationEvent { time = 0.2f, functionName = "MakeCloud" });
    action.AddEvent(new AnimationEvent { time = 0.5f, functionName = "PlaySoundNow" });
    toy.AddComponent<Animation>().clip = action;
    Toy t = toy.AddComponent<Toy>().With(toyScript =>
    {
      toyScript.objectWithSprite = sprite;
      toyScript.spriteParent = sprites;
      toyScript.touchObj = touch;
      toyScript.toyParticles = bubbles;
      toyScript.ripples = Obj(name + "Ripples", 0, -1, 0, toy).AddComponent<ParticleSystem>();
      toyScript.splashParticles = splash.GetComponent<ParticleSystem>();
      toyScript.toyAnimation = toy.GetComponent<Animation>();
      toyScript.toySpriteRenderers = new[] { Art(sprite, 10, 2, 2) };
      toyScript.inAirSortingOrders = new[] { 20 };
      toyScript.inWaterSortingOrders = new[] { 10 };
      toyScript._lowestPositionGameObject = Obj(name + "Lowest", 0, -1, 0, toy);
      toyScript.inActionSound = Clip(name + "Sound", 1);
      toyScript.waterSplash = Clip("WaterSplash", 0.5f);
    });
    // No body is added here; it is fetched from the toy. Making it kinematic keeps gravity from
    // pulling the toy down at the start.
    t.GetComponent<Rigidbody2D>().isKinematic = true;
    toy.AddComponent<AnimationParticle>().With(a => { a.particle = cloud; a.toyScript = t; });
  }

  static DriveInMenuObjects Shelf(string name, float x, float y)
  {
    GameObject shelf = Obj(name, x, y, 0);
    Art(shelf, 3, 3, 0.5f);
    // The offset points outward on the shelf's own side: x 5 starts 8 further right, and x -5
    // starts 8 further left.
    return shelf.AddComponent<DriveInMenuObjects>().With(d => d.driveInOffset = new Vector3(x > 0 ? 8 : -8, 0, 0));
  }

  static T MenuButton<T>(GameObject go, float size, Action<T> set) where T : Button
  {
    // The collider and the art are the same square size, drawn at sorting order 5.
    // DriveInMenuObjects then brings the button in from its default offset of (0,-15,0).
    Art(Touchable(go, size, size), 5, size, size);
    go.AddComponent<DriveInMenuObjects>();
    return go.AddComponent<T>().With(set);
  }

  /// <summary>
  /// A back button sits at local (-6,10) on its screen and returns to "Menu" without changing the
  /// scene. Its allButtons list holds only itself.
  /// </summary>
  static Button BackButton(GameObject screen)
  {
    GameObject back = Touchable(Obj(screen.name + "Back", -6, 10, -1, screen), 2, 2);
    Art(back, 5, 2, 2);
    return back.AddComponent<Button>().With(b =>
    {
      b.levelName = "Menu";
      b.changeScene = false;
      b.allButtons.Add(b);
    });
  }

  static void Camera()
  {
    GameObject cam = Obj("Main Camera", 0, 0, -10);
    // An orthographic size of 12 gives a view 24 world units tall; its width follows the screen's
    // aspect.
    cam.AddComponent<Camera>().orthographicSize = 12;
    cam.AddComponent<CameraController>();
  }

  /// <summary>An object at a world position, or at a local one under parent.</summary>
  static GameObject Obj(string name, float x = 0, float y = 0, float z = 0, GameObject parent = null)
  {
    GameObject go = new GameObject(name);
    // Because SetParent keeps the local position, x, y and z are relative to the parent when one
    // is given and world coordinates otherwise.
    if (parent != null) go.transform.SetParent(parent.transform, false);
    go.transform.localPosition = new Vector3(x, y, z);
    return go;
  }

  static SpriteRenderer Art(GameObject go, int sortingOrder, float width, float height)
  {
    // The texture is 100 pixels per world unit, truncated: 16 by 24 gives 1600x2400, and 9.3 gives
    // 930. Sprite.Create's default of 100 pixels per unit makes the sprite width by height units,
    // centred on its pivot.
    Texture2D blank = new Texture2D((int)(width * 100), (int)(height * 100)) { name = go.name };
    SpriteRenderer r = go.AddComponent<SpriteRenderer>();
    r.sprite = Sprite.Create(blank, new Rect(0, 0, blank.width, blank.height), new Vector2(0.5f, 0.5f));
    r.sortingOrder = sortingOrder;
    return r;
  }

  static GameObject Touchable(GameObject go, float width, float height)
  {
    go.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
    // A Touchable object gets a 2D box of the given size on the Touch layer.
    go.layer = touchLayer;
    return go;
  }

  static void Collider3D(GameObject go, float width, float height)
  {
    // The 3D box is 1 unit deep and goes on the Ignore Raycast layer.
    go.AddComponent<BoxCollider>().size = new Vector3(width, height, 1);
    go.layer = ignoreRaycast;
  }

  /// <summary>
  /// A clip has seconds*44100 mono samples at 44100 Hz, so 0.3 s gives 13230 samples.
  /// </summary>
  static AudioClip Clip(string name, float seconds) { return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false); }

  /// <summary>
  /// With calls set at once and returns the same object, so a builder can configure a component and
  /// keep a reference to it in one expression.
  /// </summary>
  static T With<T>(this T component, Action<T> set)
  {
    set(component);
    return component;
  }
}
