/*
 * Plays the menu and game-wide behaviour through the registered scenes: choosing a character,
 * buttons that drive out before a page opens, analytics events and the test-device overlay. It
 * also covers escape, audio that lasts across scenes, camera fitting, the frame-rate overlay and
 * the bath renderers' start settings. Menu loads the menu and waits 0.6 s before any input. Checks
 * read transforms, the console log, PlayerLoop state and the frame dump.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The menu's and the game's general jobs, played through the scenes as the example builds them.</summary>
public class MenuTests : GameTest
{
  static void Menu()
  {
    Load("Menu");
    Wait(0.6f);
  }

  [Fact]
  public void ChoosingACharacterLoadsTheBathWithThatCharacter()
  {
    Menu();
    Down("BabyButton");
    // A held button shrinks below 0.9 within 0.3 s and plays ButtonPress; releasing then loads the
    // bath.
    Wait(0.3f);
    Assert.True(Find("BabyButton").transform.localScale.x < 0.9f);
    Assert.Contains("sfxPlayer plays one shot ButtonPress", log.ToString());
    Up(-3.5f, -1);
    Wait(1.5f);
    Assert.Equal("Bath", PlayerLoop.loadedScene);
    Assert.Contains("[flurry] CharacterChosen {character=Baby}", log.ToString());
    // The baby is character 3, placed at (0, 4, 2) with its head at (0, 5.5, 0); the boy and the
    // dog are not created.
    Assert.Equal(3, CharacterCreator.instance.whichToCreate);
    Assert.Equal(new Vector3(0, 4, 2), Find("Baby").transform.position);
    Assert.Equal(new Vector3(0, 5.5f, 0), Find("Head").transform.position);
    Assert.Null(Find("Boy"));
    Assert.Null(Find("Dog"));
  }

  [Fact]
  public void AButtonLetGoOffItLoadsNothing()
  {
    Menu();
    Down("BoyButton");
    // Moving off to (0, -5) before release loads nothing and sends no event, and the button goes
    // back to full scale.
    Move(0, -5);
    Up(0, -5);
    Wait(1.5f);
    Assert.Equal("Menu", PlayerLoop.loadedScene);
    Assert.Equal(Vector3.one, Find("BoyButton").transform.localScale);
    Assert.DoesNotContain("[flurry]", log.ToString());
  }

  [Fact]
  public void AScreenShowsAfterTheButtonsDriveOutAndBackResetsThem()
  {
    Menu();
    Tap("GrownUpsButton");
    // At 0.9 s the buttons are still shrinking on the menu. By 1.3 s the GrownUps screen is up and
    // the buttons are gone; back brings them again at full scale and at (-3.5, 5, -1).
    Wait(0.9f);
    Assert.Equal("Menu", SceneDivider.whichScreen);
    Assert.True(Find("BoyButton").transform.localScale.x < 0.9f);
    Wait(0.4f);
    Assert.Equal("GrownUps", SceneDivider.whichScreen);
    Assert.Null(Find("BoyButton"));
    Tap("GrownUpsBack");
    Wait(0.5f);
    Assert.Equal("Menu", SceneDivider.whichScreen);
    Assert.Null(Find("GrownUpsBack"));
    Assert.Equal(Vector3.one, Find("BoyButton").transform.localScale);
    Assert.Equal(new Vector3(-3.5f, 5, -1), Find("BoyButton").transform.position);
  }

  [Fact]
  public void AButtonWithAnalyticsSendsItsEventFromAChildsDevice()
  {
    Menu();
    Tap("GrownUpsButton");
    Wait(1.5f);
    Assert.Contains("[flurry] GrownUpsOpened {from=Menu}", log.ToString());
    Assert.DoesNotContain("label", PlayerLoop.Dump());
  }

  [Fact]
  public void ATestDeviceShowsItsIdAndSendsOnlyInDebugMode()
  {
    // On this device id no events are sent and the id is drawn as a red GUI label.
    SystemInfo.deviceUniqueIdentifier = "test-device-0001";
    Menu();
    Tap("GrownUpsButton");
    Wait(1.5f);
    Assert.DoesNotContain("[flurry]", log.ToString());
    Assert.Contains("gui label [red] test-device-0001", PlayerLoop.Dump());
    Tap("GrownUpsBack");
    Wait(0.5f);
    // LoadScene is called without a frame, so debugMode is set before the new menu runs one;
    // events are then sent.
    PlayerLoop.LoadScene("Menu");
    Get<NeatPluginLocal>("NeatPlugLocal").debugMode = true;
    Wait(0.6f);
    Tap("GrownUpsButton");
    Wait(1.5f);
    Assert.Contains("[flurry] GrownUpsOpened", log.ToString());
  }

  [Fact]
  public void EscapeOnTheMenuStopsTheSoundsAndQuits()
  {
    Menu();
    // 44100 samples at 44100 Hz make a one-second clip.
    AudioPlayer.instance.PlaySfx(AudioClip.Create("Tune", 44100, 1, 44100, false));
    Key("escape");
    Assert.True(PlayerLoop.quitRequested);
    Assert.False(AudioPlayer.instance.sfxPlayer.isPlaying);
    Assert.Contains("sfxPlayer stops Tune", log.ToString());
  }

  [Fact]
  public void TheSoundtrackGoesOnAcrossScenesWhileLevelChangesStopTheRest()
  {
    // The saved audio level of 0.4 becomes the music volume.
    PlayerPrefs.SetFloat("AudioLevel", 0.4f);
    Menu();
    AudioPlayer player = AudioPlayer.instance;
    // Voice lasts two seconds (88200 samples at 44100 Hz); a second voice one-shot while it plays
    // leaves Voice as the clip.
    AudioClip voice = AudioClip.Create("Voice", 88200, 1, 44100, false), other = AudioClip.Create("Other", 44100, 1, 44100, false);
    Assert.Equal("MenuTheme", player.musicPlayer.clip.name);
    Assert.True(player.musicPlayer.isPlaying && player.musicPlayer.loop);
    Assert.Equal(0.4f, player.musicPlayer.volume);
    player.StartPlayingSfxLoop(other);
    player.PlayVoiceOneShot(voice);
    player.PlayVoiceOneShot(other);
    Assert.Equal("Voice", player.voicePlayer.clip.name);
    // Turning all sound off sets the listener volume to 0 and mutes both sfx players.
    player.TurnOnAllSound(false);
    Assert.Equal(0, AudioListener.volume);
    Assert.True(player.sfxPlayer.mute && player.sfxPlayer2.mute);
    player.TurnOnAllSound(true);
    Tap("DogButton");
    Wait(1.5f);
    Assert.Equal("Bath", PlayerLoop.loadedScene);
    Assert.False(player.sfxLoopingPlayer.isPlaying || player.voicePlayer.isPlaying);
    Key("escape");
    Wait(1.5f);
    Assert.Equal("Menu", PlayerLoop.loadedScene);
    Assert.Same(player, AudioPlayer.instance);
    Assert.True(player.musicPlayer.isPlaying);
    // One music source in the dump and one MenuTheme play line in the log show that the same
    // player carried on without restarting the theme.
    Assert.Equal(1, PlayerLoop.Dump().Split('\n').Count(l => l.Contains("sound musicPlayer")));
    Assert.Single(log.ToString().Split('\n'), l => l.Contains("plays MenuTheme"));
  }

  [Theory]
  [InlineData(480, 960, 16)]
  [InlineData(640, 960, 12)]
  [InlineData(768, 1024, 11.989f)]
  public void TheCameraFitsTheScreenAndKeepsTheBottomEdge(int width, int height, float size)
  {
    // In every case the bottom edge, camera y minus size, is -12. For example, 480 × 960 gives a
    // size of 16, so the camera sits at y = 4.
    Screen.width = width;
    Screen.height = height;
    Load("Menu");
    Camera cam = Camera.main;
    Assert.Equal(size, cam.orthographicSize, 2);
    Assert.Equal(-12, cam.transform.position.y - cam.orthographicSize, 3);
  }

  [Fact]
  public void TheOverlaysShowTheFrameRateInItsBandAndDebugOnlyWhenOn()
  {
    Menu();
    Wait(0.5f);
    // A 1/60 s frame shows 60.00 in green, 1/20 s shows 20.00 in yellow and 1/8 s shows 8.00 in
    // red, each after one second at that rate.
    Assert.Contains("gui box [green] FPS: 60.00 FPS", PlayerLoop.Dump());
    PlayerLoop.frameTime = 1 / 20f;
    Wait(1);
    Assert.Contains("gui box [yellow] FPS: 20.00 FPS", PlayerLoop.Dump());
    PlayerLoop.frameTime = 1 / 8f;
    Wait(1);
    Assert.Contains("gui box [red] FPS: 8.00 FPS", PlayerLoop.Dump());
    // Debug text reaches the console only while debugIsOn is true.
    GuiTextDebug.debug("hidden");
    GuiTextDebug.debugIsOn = true;
    GuiTextDebug.debug("shown");
    GuiTextDebug.debugIsOn = false;
    Assert.DoesNotContain("hidden", log.ToString());
    Assert.Contains("shown", log.ToString());
  }

  [Fact]
  public void StartTimeSettingsAreApplied()
  {
    NextLevelName.character = 1;
    Load("Bath");
    // The bath is checked after its single load frame, with no wait, so these values are the ones
    // set at start.
    Assert.Equal(11, Get<Renderer>("DuckBubbles").sortingOrder);
    Assert.Equal(2, Get<Renderer>("Water").sortingOrder);
    Assert.Equal(14, Get<Renderer>("ShowerWater").sortingOrder);
    Assert.InRange(Get<ParticleSystem>("SteamBubbles").time, -2, 0.02f);
    Assert.Equal(2002, Get<Renderer>("TubRim").material.renderQueue);
  }
}
