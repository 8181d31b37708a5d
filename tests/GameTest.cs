/*
 * Base class of every test class. The constructor resets the engine and each static the game or an
 * earlier test can set. It gives the run a new temporary data folder and a feed address on a free
 * loopback port, registers the scenes and captures console output in log. The helpers turn world
 * positions into screen points and send pointer, key and time input one frame at a time, so tests
 * write gestures in scene units. FeedServer answers the game's HTTP requests from the feed folder
 * on background threads. Parallel runs are off because all this state is static.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game as a fresh run: an empty engine, an empty data folder, no feed
/// server (unless the test serves one), and the scenes as the example builds them.</summary>
public abstract class GameTest : IDisposable
{
  /// <summary>
  /// Collects everything written to Console during the test; tests search it for sound, analytics
  /// and error lines.
  /// </summary>
  protected readonly StringWriter log = new StringWriter();
  /// <summary>
  /// Kept so Dispose can put the real console output back.
  /// </summary>
  readonly TextWriter console = Console.Out;

  protected GameTest()
  {
    PlayerLoop.Reset();
    // A 1/60 s frame, which MenuTests reads back as 60.00 on the frame-rate overlay.
    PlayerLoop.frameTime = 1f / 60f;
    Time.timeScale = 1;
    // A fixed seed keeps random particle and animation outcomes the same on every run.
    UnityEngine.Random.seed = 7;
    Screen.width = 640;
    Screen.height = 960;
    // A new temporary folder per test, so cached feed files from one test never reach another.
    Application.persistentDataPath = Directory.CreateTempSubdirectory("bath").FullName;
    SystemInfo.deviceUniqueIdentifier = "a-child's-phone";
    NextLevelName.nextLevelName = "Menu";
    NextLevelName.character = 0;
    NextLevelName.isDownloadedMoreApps = NextLevelName.isDownloadedGrownUps = false;
    SceneDivider.whichScreen = "Menu";
    MoreAppsButton.needMoreAppsButton = false;
    MobileNativeMessage.open.Clear();
    MNP.preloader = null;
    AudioListener.volume = 1;
    // Nothing listens on this port unless the test creates a FeedServer, so by default the feed is
    // offline.
    Scenes.feedUrl = "http://127.0.0.1:" + FreePort();
    Scenes.Register();
    Console.SetOut(log);
  }

  public void Dispose()
  {
    Console.SetOut(console);
    PlayerLoop.Reset();
  }

  protected static void Load(string scene)
  {
    // One frame runs after the load, so the new scene has had a frame before the test looks at it.
    PlayerLoop.LoadScene(scene);
    PlayerLoop.Frame();
  }

  protected static void Bath(int character)
  {
    // The character is set before Load, and the 0.5 s wait lets the bath settle before input.
    NextLevelName.character = character;
    Load("Bath");
    Wait(0.5f);
  }

  protected static void Wait(float seconds) { PlayerLoop.Run(seconds); }
  protected static GameObject Find(string name) { return GameObject.Find(name); }
  protected static T Get<T>(string name) { return Find(name).GetComponent<T>(); }
  /// <summary>How many renderers of that name the frame dump shows.</summary>
  protected static int Shown(string name) { return PlayerLoop.Dump().Split('\n').Count(l => l.StartsWith("  " + name + " at ")); }

  /// <summary>Pointer input at world positions, a frame each.</summary>
  protected static void Down(float x, float y) { Vector3 p = Scenes.ScreenPoint(new Vector3(x, y)); PlayerLoop.PointerDown(p.x, p.y); PlayerLoop.Frame(); }
  /// <summary>
  /// Move and Up map world units to screen pixels through Scenes.ScreenPoint, as Down does, and
  /// each runs one frame.
  /// </summary>
  protected static void Move(float x, float y) { Vector3 p = Scenes.ScreenPoint(new Vector3(x, y)); PlayerLoop.PointerMove(p.x, p.y); PlayerLoop.Frame(); }
  protected static void Up(float x, float y) { Vector3 p = Scenes.ScreenPoint(new Vector3(x, y)); PlayerLoop.PointerUp(p.x, p.y); PlayerLoop.Frame(); }
  protected static void Down(string name) { Vector3 p = Find(name).transform.position; Down(p.x, p.y); }

  /// <summary>
  /// Down and Up come at the same point in consecutive frames, with no wait between.
  /// </summary>
  protected static void Tap(string name)
  {
    Vector3 p = Find(name).transform.position;
    Down(p.x, p.y);
    Up(p.x, p.y);
  }

  protected static void Key(string key)
  {
    PlayerLoop.PressKey(key);
    PlayerLoop.Frame();
  }

  /// <summary>
  /// Binding port 0 lets the OS pick an unused loopback port, which is read and released; it is
  /// free at that moment but not reserved.
  /// </summary>
  static int FreePort()
  {
    TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
    probe.Start();
    int port = ((IPEndPoint)probe.LocalEndpoint).Port;
    probe.Stop();
    return port;
  }

  protected static string FeedFolder()
  {
    // Walks up from the test binary's folder until one contains stubs/feed, so the files are found
    // wherever the build output sits.
    string dir = AppContext.BaseDirectory;
    while (!Directory.Exists(Path.Combine(dir, "stubs", "feed"))) dir = Path.GetDirectoryName(dir);
    return Path.Combine(dir, "stubs", "feed");
  }

  /// <summary>Serves stubs/feed at Scenes.feedUrl, with the feed's own addresses pointed at it;
  /// a file named in slow waits that long first; the text cut is left out of the feeds.</summary>
  protected sealed class FeedServer : IDisposable
  {
    readonly HttpListener listener = new HttpListener();

    public FeedServer(string slow = null, int delayMs = 0, string cut = null)
    {
      // HttpListener prefixes must end in a slash.
      listener.Prefixes.Add(Scenes.feedUrl + "/");
      listener.Start();
      new System.Threading.Thread(() =>
      {
        // Accepts requests on a background thread and serves each on its own thread, so a slow
        // file does not hold up the others. Closing the listener makes GetContext throw, which
        // ends the loop.
        while (listener.IsListening)
        {
          HttpListenerContext context;
          try { context = listener.GetContext(); } catch (Exception) { return; }
          new System.Threading.Thread(() => Serve(context, slow, delayMs, cut)) { IsBackground = true }.Start();
        }
      }) { IsBackground = true }.Start();
    }

    static void Serve(HttpListenerContext context, string slow, int delayMs, string cut)
    {
      // The request path without its leading slash names the file in the feed folder.
      string name = context.Request.Url.AbsolutePath.TrimStart('/'), path = Path.Combine(FeedFolder(), name);
      if (name == slow) System.Threading.Thread.Sleep(delayMs);
      byte[] body = File.Exists(path) ? File.ReadAllBytes(path) : null;
      // XML bodies are rewritten. The cut text is removed, and the feed's built-in host is
      // replaced by Scenes.feedUrl, so follow-up downloads come back to this server.
      if (body != null && name.EndsWith(".xml")) body = System.Text.Encoding.UTF8.GetBytes(File.ReadAllText(path).Replace(cut ?? "\0", "").Replace("http://127.0.0.1:8000", Scenes.feedUrl));
      try
      {
        // Missing files get a 404 with no body; a response already disposed by a closed listener
        // is ignored.
        context.Response.StatusCode = body == null ? 404 : 200;
        if (body != null) context.Response.OutputStream.Write(body);
        context.Response.Close();
      }
      catch (ObjectDisposedException) { }
    }

    /// <summary>
    /// Closing stops listening, which ends the accept loop.
    /// </summary>
    public void Dispose() { listener.Close(); }
  }
}
