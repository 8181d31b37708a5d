/*
 * Checks the More Apps and Grown Ups pages against three sources: a FeedServer serving the feed
 * folder, a cache copied into the data folder beforehand, or nothing at all. GameTest gives every
 * test a feed address on a free port with nothing listening, so a test without a FeedServer runs
 * offline. Cache fills the cache folders directly, as if an earlier run had saved them.
 * AssertPagesShown is the shared check that both pages open and show the feed's content, whichever
 * source filled them.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The More Apps and Grown Ups pages: online, offline from the cache, offline without one.</summary>
public class FeedTests : GameTest
{
  static void Cache(params string[] files)
  {
    foreach (string file in files)
    {
      // The grown-ups XML goes to oldGrownUps and every other file to old, the same layout the
      // online test finds the game writing.
      string folder = Path.Combine(Application.persistentDataPath, file.EndsWith("grownups.xml") ? "oldGrownUps" : "old");
      Directory.CreateDirectory(folder);
      File.Copy(Path.Combine(FeedFolder(), file), Path.Combine(folder, file));
    }
  }

  static void AssertPagesShown()
  {
    Assert.True(Get<Renderer>("MoreAppsButton").enabled);
    // 300 is the width read from the button PNG's header, which shows the image data was loaded.
    Assert.Equal(300, Get<SpriteRenderer>("MoreAppsButton").sprite.texture.width);
    Tap("MoreAppsButton");
    Wait(1.5f);
    Assert.Equal("MoreApps", SceneDivider.whichScreen);
    Assert.Equal(new Vector3(-2.5f, 8, -1), Find("app1.png").transform.position);
    Assert.Equal(new Vector3(0, 5.5f, -1), Find("app3.png").transform.position);
    // Tapping app3 writes an open line to the log, and the online test checks for it.
    Tap("app3.png");
    Tap("MoreAppsBack");
    Wait(0.5f);
    Tap("GrownUpsButton");
    Wait(1.5f);
    Assert.Equal("For grown-ups", Get<Text>("Title").text);
    Assert.Equal("https://apps.example.com/google", Get<Text>("StoreLink").text);
    Tap("GrownUpsBack");
    Wait(0.5f);
  }

  [Fact]
  public void OnlineTheFeedFillsBothPagesAndTheCache()
  {
    // grownups.xml is held back 3 s. At 1.2 s the page is up and the preloader text starts with
    // Loading; 4 s later the preloader has cleared.
    using (new FeedServer("grownups.xml", 3000))
    {
      Load("Menu");
      Wait(0.6f);
      Tap("GrownUpsButton");
      Wait(1.2f);
      Assert.Equal("GrownUps", SceneDivider.whichScreen);
      Assert.StartsWith("Loading", MNP.preloader);
      Wait(4);
      Assert.Null(MNP.preloader);
      Tap("GrownUpsBack");
      Wait(0.5f);
      AssertPagesShown();
    }
    Assert.Contains("[app] open https://apps.example.com/app3", log.ToString());
    string data = Application.persistentDataPath;
    // Ordinal ordering keeps the comparison independent of the directory listing order; after the
    // downloads, the new folder is empty.
    Assert.Equal(new[] { "app1.png", "app2.png", "app3.png", "app4.png", "moreapps.xml", "moreapps_button.png" },
      Directory.GetFiles(data + "/old").Select(Path.GetFileName).OrderBy(f => f, System.StringComparer.Ordinal));
    Assert.True(File.Exists(data + "/oldGrownUps/grownups.xml"));
    Assert.Empty(Directory.GetFiles(data + "/new"));

    // The server is closed by now, so this load is offline; the button is enabled from the cache
    // within 0.2 s.
    Load("Menu");
    Wait(0.2f);
    Assert.True(Get<Renderer>("MoreAppsButton").enabled);
    Assert.DoesNotContain("error", log.ToString());
  }

  [Fact]
  public void OfflineThePagesComeFromTheCache()
  {
    Cache("moreapps.xml", "moreapps_button.png", "app1.png", "app2.png", "app3.png", "app4.png", "grownups.xml");
    Load("Menu");
    Wait(3);
    AssertPagesShown();
  }

  [Fact]
  public void AButtonImageThatTimesOutLeavesThePagesToTheCache()
  {
    Cache("moreapps.xml", "moreapps_button.png", "app1.png", "app2.png", "app3.png", "app4.png");
    // The button image is delayed 3.5 s. The first loop waits at most 100 steps of 0.1 s for the
    // new moreapps.xml and the cached grownups.xml. The second runs at a time scale of 20 until
    // the button is enabled, and the scale is restored before the pages are checked.
    using (new FeedServer("moreapps_button.png", 3500))
    {
      Load("Menu");
      string data = Application.persistentDataPath;
      for (int i = 0; i < 100 && !(File.Exists(data + "/new/moreapps.xml") && File.Exists(data + "/oldGrownUps/grownups.xml")); i++) Wait(0.1f);
      Time.timeScale = 20;
      for (int i = 0; i < 40 && !Get<Renderer>("MoreAppsButton").enabled; i++) Wait(0.1f);
      Time.timeScale = 1;
      AssertPagesShown();
    }
    Assert.DoesNotContain("[error]", log.ToString());
  }

  [Fact]
  public void AFeedWithoutAButtonLinkEndsItsLoading()
  {
    // The button is forced on while the feed's button element is cut out, so no button image is
    // named; the More Apps page must still open with its preloader cleared.
    MoreAppsButton.needMoreAppsButton = true;
    using (new FeedServer(cut: "<button>http://127.0.0.1:8000/moreapps_button.png</button>"))
    {
      Load("Menu");
      Wait(3);
      Tap("MoreAppsButton");
      Wait(1.5f);
      Assert.Equal("MoreApps", SceneDivider.whichScreen);
      Assert.Null(MNP.preloader);
    }
  }

  [Fact]
  public void OfflineWithoutACacheTheMessageReturnsToTheMenu()
  {
    // With no server and no cache, the button stays hidden and the Grown Ups title is empty. A
    // single native message is shown, and pressing its button returns to the menu.
    Load("Menu");
    Wait(3);
    Assert.False(Get<Renderer>("MoreAppsButton").enabled);
    Tap("GrownUpsButton");
    Wait(1.5f);
    Assert.Equal("", Get<Text>("Title").text);
    Assert.Equal("No internet connection", Assert.Single(MobileNativeMessage.open).title);
    Assert.True(MobileNativeMessage.PressButton());
    Wait(0.5f);
    Assert.Equal("Menu", SceneDivider.whichScreen);
    Assert.NotNull(Find("BoyButton"));
  }

  [Fact]
  public void AMissingCachedImageShowsTheMessageOnMoreAppsAndReturnGoesBack()
  {
    // Only app1 of the four images is cached; the More Apps page shows no app1, and the message's
    // button leads back to the menu.
    Cache("moreapps.xml", "moreapps_button.png", "app1.png");
    Load("Menu");
    Wait(3);
    Tap("MoreAppsButton");
    Wait(1.5f);
    Assert.Null(Find("app1.png"));
    MobileNativeMessage.PressButton();
    Wait(0.5f);
    Assert.Equal("Menu", SceneDivider.whichScreen);
  }
}
