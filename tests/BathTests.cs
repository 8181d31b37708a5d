/*
 * Drives the bath scene through the shared GameTest helpers. Each test loads a character's bath
 * with Bath, then plays pointer gestures, taps, keys and waits. It then checks the game's
 * singletons, components, audio players, the console log and the frame dump. The static helpers
 * here build longer gestures from the one-frame Down, Move and Up calls: throwing a toy, holding
 * the shower above a point, and rubbing back and forth. Audio loads the menu before the bath, so
 * tests can keep the AudioPlayer reference across the scene change.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The bath's jobs, played through the "Bath" scene as the example builds it.</summary>
public class BathTests : GameTest
{
  /// <summary>
  /// Loads the menu with its single frame and returns the AudioPlayer instance that exists then;
  /// callers call Bath afterwards and check sounds on this same reference.
  /// </summary>
  static AudioPlayer Audio()
  {
    Load("Menu");
    return AudioPlayer.instance;
  }

  /// <summary>Picks the toy up where it is, lifts it to y and lets it go there.</summary>
  static void Throw(string toy, float y, float wait = 2)
  {
    // The grab point is the toy's sprite child, and x stays that sprite's x throughout. For
    // example, Throw("Duck", 0) presses on the duck sprite, drags straight to y = 0, holds 0.3 s,
    // releases there, then waits 2 s by default.
    Vector3 p = Find(toy + "Sprite").transform.position;
    Down(p.x, p.y);
    Move(p.x, y);
    Wait(0.3f);
    Up(p.x, y);
    Wait(wait);
  }

  /// <summary>Holds the shower so that its water falls from (x, y).</summary>
  static void ShowerFrom(float x, float y, float seconds)
  {
    // The shower is already held when this is called, because only a Move is sent. The pointer
    // sits 1.2 units above the target, so ShowerFrom(0, 8.3f, 0.5f) holds the pointer at (0, 9.5)
    // for half a second.
    Move(x, y + 1.2f);
    Wait(seconds);
  }

  /// <summary>
  /// Sends 12 round trips, 24 one-frame moves, between points 0.3 units diagonally either side of
  /// (x, y); no press is sent, so the shampoo must already be held.
  /// </summary>
  static void Rub(float x, float y)
  {
    for (int i = 0; i < 12; i++)
    {
      Move(x - 0.3f, y - 0.3f);
      Move(x + 0.3f, y + 0.3f);
    }
  }

  /// <summary>
  /// Returns 0 when the named head part does not exist, as with the dog, which has no Bun, instead
  /// of calling Get on a missing object.
  /// </summary>
  static int Foams(string place) { return Find(place) == null ? 0 : Get<FoamsOnBodyGenerator>(place).foamList.Count; }

  [Fact]
  public void TheTapOpensWithWaterAndRipplesAndCloses()
  {
    AudioPlayer audio = Audio();
    // The tap is tapped once to open it and again to close it; 1.2 s is given for the top to turn
    // to 30 degrees and the ripples to appear.
    Bath(1);
    Tap("BathTap");
    Wait(1.2f);
    Assert.True(Get<BathTap>("BathTap").opened);
    Assert.Equal(new Vector3(6, 4.5f, -1), Find("TapTop").transform.position);
    Assert.Equal(30, Find("TapTop").transform.eulerAngles.z, 3);
    Assert.NotNull(Find("TapWater"));
    Assert.Equal("WaterRunning", audio.sfxLoopingPlayer2.clip.name);
    Assert.True(audio.sfxLoopingPlayer2.isPlaying && audio.sfxLoopingPlayer2.loop);
    Assert.Equal(2, Shown("TapRipple(Clone)"));
    Tap("BathTap");
    Wait(0.5f);
    Assert.Null(Find("TapWater"));
    Assert.False(audio.sfxLoopingPlayer2.isPlaying);
    Assert.Equal(0, Find("TapTop").transform.eulerAngles.z, 3);
  }

  [Fact]
  public void AToyGrabbedFliesAndLetGoSplashesDownAndFloats()
  {
    AudioPlayer audio = Audio();
    Bath(1);
    // The pupil's local position is saved first, so the checks can see it shift left while the
    // duck is held at x = -4 and return exactly once it is let go.
    Vector3 pupil = Find("BoyPupilL").transform.localPosition;
    Down("DuckSprite");
    Move(-4, 4);
    Wait(0.3f);
    Assert.True(InAirChecker.instance.isSomethingInAirNow);
    // The sprite's sorting order is 20 while the duck is carried and drops back to 10 once it
    // floats in the water.
    Assert.Equal(20, Get<SpriteRenderer>("DuckSprite").sortingOrder);
    Assert.True(Get<ParticleSystem>("DuckBubbles").enableEmission);
    Assert.True(Get<Animation>("Duck").isPlaying);
    Assert.Equal("DuckSound", audio.sfxLoopingPlayer2.clip.name);
    Assert.Same(Find("Duck"), ToyFollow.instance.FindMainDraggingToy());
    Assert.True(Find("BoyPupilL").transform.localPosition.x < pupil.x);
    Up(-4, 4);
    Wait(2);
    Toy duck = Get<Toy>("Duck");
    Assert.True(duck.inWater);
    // Dropped from y = 4, the duck settles at about 2.3; the check is to one decimal place.
    Assert.Equal(2.3f, duck.transform.position.y, 1);
    Assert.Equal(10, Get<SpriteRenderer>("DuckSprite").sortingOrder);
    Assert.Contains("plays one shot WaterSplash", log.ToString());
    Assert.False(audio.sfxLoopingPlayer2.isPlaying);
    Assert.Equal(pupil, Find("BoyPupilL").transform.localPosition);
    Assert.Null(ToyFollow.instance.FindMainDraggingToy());
  }

  [Fact]
  public void ToysLetGoInTheWaterFloatThereInDepthOrderAndBelowTheBathTheyGo()
  {
    Bath(1);
    // Released inside the water, at y = 0 and y = -5, neither toy splashes, and the lower boat
    // ends up with the smaller z.
    Throw("Duck", 0);
    Throw("Boat", -5);
    Assert.Equal(0, Find("Duck").transform.position.y, 1);
    Assert.True(Get<Toy>("Boat").inWater);
    Assert.DoesNotContain("WaterSplash", log.ToString());
    Assert.True(Find("Boat").transform.position.z < Find("Duck").transform.position.z);
    // Let go at y = -10, below the bath, the duck is gone within one second.
    Throw("Duck", -10, 1);
    Assert.Null(Find("Duck"));
    // With the boat's particle lifetime raised to 3, the boat dropped at -6.5 still exists 2.5 s
    // later with its sprites at local y -3.5, and is gone one second after that.
    Get<Toy>("Boat").toyParticles.startLifetime = 3;
    Throw("Boat", -6.5f, 2.5f);
    Assert.Equal(-3.5f, Find("BoatSprites").transform.localPosition.y, 3);
    Wait(1);
    Assert.Null(Find("Boat"));
  }

  [Fact]
  public void AHeldObjectFollowsTurnsAndGrowsAsSetAndLetGoTurnsBack()
  {
    Bath(1);
    Shower shower = Get<Shower>("Shower");
    // With lerping off, the first Move puts the shower exactly at the pointer, at z = -1. The
    // flags set next make it reach 30 degrees within 1 s of being held and turn back to 0 after
    // release. Its x scale is already below 1.2 just after release, and inAirScale is reached
    // after 2 s held again.
    shower.isLerpingOnPositionChange = false;
    shower.needToRotateOnMouseDown = shower.needToRotateSmoothlyOnMouseDown = shower.needToRestoreRotationOnMouseUp = true;
    shower.rotationOnMouseDown = new Vector3(0, 0, 30);
    shower.isScalingOnPressNRelease = true;
    shower.inAirScale = new Vector3(1.2f, 1.2f, 1.2f);
    Down("Shower");
    Move(0, 0);
    Assert.Equal(new Vector3(0, 0, -1), shower.transform.position);
    Wait(1);
    Assert.Equal(30, shower.transform.eulerAngles.z, 1);
    Up(0, 0);
    Wait(0.5f);
    Assert.Equal(0, shower.transform.eulerAngles.z, 3);
    Assert.True(shower.transform.localScale.x < 1.2f);
    Down(0, 0);
    Wait(2);
    Assert.Equal(shower.inAirScale, shower.transform.localScale);
  }

  [Fact]
  public void TheShowerMakesRipplesPushesToysUnderAndWetsTheHead()
  {
    Bath(1);
    // The boat is thrown to y = -4 first so the stream at (3, -4) can later push it downward.
    Throw("Boat", -4);
    Down("Shower");
    ShowerFrom(-5, -3, 1);
    // Six water particles are counted here. Every one that is no longer in the unused list shows
    // as one of the six WaterRipple renderers, so the number of ripples equals 6 minus the unused
    // count.
    Assert.True(UsedWater.instance.notUsedWaterParticles.Count < 6);
    Assert.Equal(6 - UsedWater.instance.notUsedWaterParticles.Count, Shown("WaterRipple0") + Shown("WaterRipple1") + Shown("WaterRipple2")
      + Shown("WaterRipple3") + Shown("WaterRipple4") + Shown("WaterRipple5"));
    ShowerFrom(3, -4, 0.3f);
    Assert.True(Find("Boat").GetComponent<Rigidbody2D>().velocity.y < 0);
    // Water from y = 8.3 reaches the head: the boy plays the blinded loop and his hair is pushed
    // below 6.5. After the shower is let go and 1.5 s passes, all six particles are unused again
    // and the hair is back at exactly 6.5.
    ShowerFrom(0, 8.3f, 0.5f);
    Assert.True(CharacterAnimationManager.instance.IsBlindedAndMouthShutedLOOP());
    Assert.Equal("BlindAndMouthShutLOOP", Get<Animator>("Boy").state);
    Assert.True(Find("BoyHair").transform.position.y < 6.5f);
    ShowerFrom(-5, -3, 3);
    Assert.Null(Find("Boat"));
    Assert.True(CharacterAnimationManager.instance.IsIdle() || CharacterAnimationManager.instance.IsIdle2());
    Up(-5, -1.8f);
    Wait(1.5f);
    Assert.Equal(6, UsedWater.instance.notUsedWaterParticles.Count);
    Assert.Equal(6.5f, Find("BoyHair").transform.position.y, 3);
  }

  [Fact]
  public void TheDogPutsOutItsTongue()
  {
    // Character 4 is the dog; the same stream onto the head that blinds the boy gives the dog its
    // tongue loop instead.
    Bath(4);
    Down("Shower");
    ShowerFrom(0, 8.3f, 0.5f);
    Assert.True(CharacterAnimationManager.instance.IsDogTongueLoop());
  }

  [Fact]
  public void ShampooFoamWashedOffCleansTheHairAndBringsApplause()
  {
    Audio();
    Bath(1);
    Down("Shampoo");
    Wait(0.2f);
    // The three rubs cover the crown, fringe and bun and make four foams each; 12 washed is 3 × 4.
    Rub(0, 7.3f);
    Rub(-1, 7.1f);
    Rub(1, 7.2f);
    Up(1, 7.2f);
    Assert.Equal(new[] { 4, 4, 4 }, new[] { Foams("Crown"), Foams("Fringe"), Foams("Bun") });
    Wait(2);
    Down("Shower");
    foreach (float x in new[] { -1f, 0, 1 }) ShowerFrom(x, 8.3f, 2);
    Up(1, 9.5f);
    Assert.Equal(new[] { 0, 0, 0 }, new[] { Foams("Crown"), Foams("Fringe"), Foams("Bun") });
    Assert.Equal(12, Get<WaterParticleCollisionHandler>("ShowerWater").howManyWashed);
    Assert.True(BathStates.instance.hairClean);
    // Timed from the shower's release: at 1.1 s the foams are gone and confetti and applause have
    // started, at 2.6 s all four hands play, and at 4.2 s the confetti has stopped.
    Wait(1.1f);
    Assert.Equal(0, Shown("Foam(Clone)"));
    Assert.True(Get<ParticleSystem>("Confetti").enableEmission);
    Assert.Contains("sfxPlayer2 plays one shot Applause", log.ToString());
    Wait(1.5f);
    Assert.All(new[] { "HandL1", "HandR1", "HandL2", "HandR2" }, hand => Assert.Equal("Play", Get<Animator>(hand).state));
    Wait(1.6f);
    Assert.False(Get<ParticleSystem>("Confetti").enableEmission);
  }

  [Fact]
  public void TheDogHasNoBunAndTooFewWashedFoamsLeaveTheHairUnclean()
  {
    // The dog has no Bun, so rubbing at x = 1, where the boy's bun lies, makes no foam. The crown
    // and fringe give 8 foams, and all 8 are washed, yet hairClean stays false.
    Bath(4);
    Assert.Null(Find("Bun"));
    Down("Shampoo");
    Wait(0.2f);
    Rub(1, 7.2f);
    Assert.Equal(0, Shown("Foam(Clone)"));
    Rub(0, 7.3f);
    Rub(-1, 7.1f);
    Up(-1, 7.1f);
    Assert.Equal(8, Shown("Foam(Clone)"));
    Wait(2);
    Down("Shower");
    ShowerFrom(-1, 8.3f, 2);
    ShowerFrom(0, 8.3f, 2);
    Up(0, 9.5f);
    Wait(1);
    Assert.Equal(0, Shown("Foam(Clone)"));
    Assert.Equal(8, Get<WaterParticleCollisionHandler>("ShowerWater").howManyWashed);
    Assert.False(BathStates.instance.hairClean);
  }

  [Fact]
  public void OnlyTheShampoosRubbingOverTheHeadMakesFoam()
  {
    Bath(1);
    Shampoo shampoo = Get<Shampoo>("Shampoo");
    Down("Shampoo");
    Wait(0.2f);
    // A single move onto the crown right after grabbing gives one foam; a later press and hold at
    // (0.6, 8.3) adds none.
    Move(0, 7.3f);
    Up(0, 7.3f);
    Assert.Equal(1, Foams("Crown"));
    Down(0.6f, 8.3f);
    Wait(0.3f);
    Assert.Equal(1, Foams("Crown"));
    // Under the new accumulation rule with a distance of 1.5, the strokes at x = 0.5 leave two
    // foams on the crown and one on the bun.
    shampoo.newAccumulationPrinciple = true;
    shampoo.distanceToBeAccumulatedNew = 1.5f;
    Move(0.5f, 7.3f);
    Wait(0.1f);
    Move(0.5f, 7);
    Move(0.5f, 7.3f);
    Move(0.5f, 7);
    Move(0.5f, 7.3f);
    Assert.Equal(new[] { 2, 1 }, new[] { Foams("Crown"), Foams("Bun") });
  }

  [Fact]
  public void EscapeDrivesTheBathOutAndGoesBackToTheMenuWithTheSoundsStopped()
  {
    AudioPlayer audio = Audio();
    Bath(1);
    Tap("BathTap");
    // Escape starts the exit. At 0.25 s the bath is still loaded and the shampoo shelf is
    // shrinking; by 1.75 s the menu is loaded, the tap's looping sound has stopped and the music
    // plays.
    Key("escape");
    Wait(0.25f);
    Assert.Equal("Bath", PlayerLoop.loadedScene);
    Assert.True(Find("ShampooShelf").transform.localScale.x < 1);
    Wait(1.5f);
    Assert.Equal("Menu", PlayerLoop.loadedScene);
    Assert.False(audio.sfxLoopingPlayer2.isPlaying);
    Assert.True(audio.musicPlayer.isPlaying);
    Assert.Contains("sfxLoopingPlayer2 stops WaterRunning", log.ToString());
    Bath(1);
    // 150 escape frames make 2.5 s at 1/60 s each. This covers the bath's exit and the time after
    // it, yet the game stays on the menu and never asks to quit.
    for (int i = 0; i < 150; i++) Key("escape");
    Assert.Equal("Menu", PlayerLoop.loadedScene);
    Assert.False(PlayerLoop.quitRequested);
  }
}
