/*
 * Drives the game through the console host as a player would: each test boots from a missing
 * preferences file, taps objects by name, advances simulated time, then checks object state,
 * static game values and the lines printed to a captured console. Output is redirected into one
 * StringWriter, so checks for sounds, ads, analytics and opened links are substring searches over
 * everything printed since the constructor. GameConstant and other statics are shared across
 * tests, so parallel runs are turned off for the assembly. Dispose restores the ad outcome that
 * some tests change. The helpers map names to components, read sprite names and tile places, and
 * spell words from the letter pool.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game, played as the console plays it: Boot, taps by name, time passing.</summary>
public class GameTests : IDisposable
{
    /// <summary>
    /// GetTempFileName creates an empty file; the constructor deletes it so the first boot finds no
    /// saved preferences.
    /// </summary>
    readonly string prefs = Path.GetTempFileName();
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance for every test, so each test starts with its own output capture
    /// and a freshly booted title.
    /// </summary>
    public GameTests()
    {
        File.Delete(prefs);
        // Output is captured before the boot so that the launch's analytics line can be checked.
        Console.SetOut(output);
        Launch();
    }

    public void Dispose()
    {
        // Tests set the static ad outcome to Skipped; putting Finished back keeps that from
        // leaking into later tests.
        Advertisement.outcome = ShowResult.Finished;
        File.Delete(prefs);
    }

    void Launch()
    {
        // The flag is static, so it is cleared before every boot, including relaunches inside a
        // test.
        Intro.IsGameInitiated = false;
        Host.Boot(prefs);
    }

    /// <summary>
    /// The three seconds run past the loading screen, which the loading test sees gone after 2.1
    /// seconds; 400 matches a new player's coins.
    /// </summary>
    static void Play(int level, int coins = 400)
    {
        GameConstant.CurrentLevel = level;
        GameConstant.TotalCoins = coins;
        Host.Tap("StartGame");
        Host.Run(3);
    }

    static T Get<T>(string name) where T : class { return Host.Find(name).GetComponent<T>(); }
    static string Text(string name) { return Get<tk2dTextMesh>(name).text; }
    /// <summary>
    /// Resolves the shown sprite's name by indexing the collection's definitions with spriteId.
    /// </summary>
    static string Sprite(string name) { tk2dSprite s = Get<tk2dSprite>(name); return s.Collection.spriteDefinitions[s.spriteId].name; }
    /// <summary>
    /// Picture names look like "0002_1_WATER"; dropping the first seven characters, "0002_1_",
    /// leaves the answer "WATER".
    /// </summary>
    static string Answer { get { return Sprite("Pic0").Substring(7); } }
    static Vector3 Place(string name) { return Host.Find(name).transform.localPosition; }
    /// <summary>
    /// The unshuffled layout, six tiles per row: i = 7 gives x = -.35 + .14 * 1 = -.21 and y =
    /// -.25.
    /// </summary>
    static Vector3 Grid(int i) { return new Vector3(-.35f + .14f * (i % 6), i < 6 ? -.1f : -.25f, 0); }
    /// <summary>
    /// A tile counts as in the answer row only when its world y is exactly .137.
    /// </summary>
    static bool Placed(string name) { return Host.Find(name).transform.position.y == .137f; }
    /// <summary>
    /// Letter tiles are the active objects named from "A", so hidden decoys drop out of the count.
    /// </summary>
    static tk2dTextMesh[] Tiles { get { return Engine.Objects.Where(o => o.activeInHierarchy && o.name.StartsWith("A")).Select(o => o.GetComponent<tk2dTextMesh>()).ToArray(); } }
    /// <summary>
    /// Revealed letters are the tiles whose button component is disabled.
    /// </summary>
    static tk2dTextMesh[] Locked { get { return Tiles.Where(t => !t.GetComponent<tk2dButton>().enabled).ToArray(); } }
    /// <summary>
    /// Picks the first tile with that letter that is still in the pool; First throws when there is
    /// none.
    /// </summary>
    static string PoolTile(char letter) { return Tiles.First(t => t.text == letter.ToString() && !Placed(t.name)).name; }
    /// <summary>
    /// Calls the button's own Tap, which does nothing while the button component is disabled.
    /// </summary>
    static void Press(string name) { Get<tk2dButton>(name).Tap(); }
    /// <summary>
    /// Each letter picks a fresh pool tile, so a repeated letter uses a different tile.
    /// </summary>
    static void Spell(string word) { foreach (char c in word) Host.Tap(PoolTile(c)); }
    bool Printed(string line) { return output.ToString().Contains(line); }

    [Fact]
    public void FirstLaunchSeedsANewPlayerAndALaterLaunchKeepsIt()
    {
        Assert.Equal(1, GameConstant.CurrentLevel);
        Assert.Equal(5, GameConstant.ShowVideoAdLevel);
        Assert.True(GameConstant.IsSoundEnabled);
        // A new player has 400 coins and no level number on the title.
        Assert.Equal("400", Text("Coins_Text"));
        Assert.Equal(string.Empty, Text("LevelNumberText"));
        Assert.True(Printed("Analytics: OtherStore  / Play Count /  / 1"));
        // The splash is still up at 2.9 seconds and gone by 3.0.
        Host.Run(2.9);
        Assert.NotNull(Host.Find("SplashScreen"));
        Host.Run(.1);
        Assert.Null(Host.Find("SplashScreen"));

        GameConstant.CurrentLevel = 2;
        GameConstant.TotalCoins = 7;
        Launch();
        // Seven coins show padded to three digits as "007".
        Assert.Equal("007", Text("Coins_Text"));
        Assert.Equal("2", Text("LevelNumberText"));
        Assert.True(Printed("Analytics: OtherStore  / Play Count /  / 2"));
    }

    [Fact]
    public void SoundToggleFlipsTheSpriteAndIsKeptAcrossLaunches()
    {
        Host.Tap("SoundToggle");
        Assert.Equal("Btn_Sound2", Sprite("SoundToggle"));
        Assert.True(Printed("Analytics: OtherStore / Sound Toggled to / False / 0"));
        Launch();
        Assert.False(GameConstant.IsSoundEnabled);
        Assert.Equal("Btn_Sound2", Sprite("SoundToggle"));
        Host.Tap("SoundToggle");
        Assert.Equal("Btn_Sound1", Sprite("SoundToggle"));
    }

    [Fact]
    public void CreditsOpenAndCloseAndTheLinksOpen()
    {
        Host.Tap("Credits_Open");
        Assert.True(Printed("Analytics: OtherStore / Credits Opened"));
        Host.Tap("OpenPrivacyPolicy");
        Host.Tap("Website");
        Host.Tap("Credits_Close");
        Host.Tap("MoreGames");
        Assert.Null(Host.Find("CreditsPopup"));
        Assert.True(Printed("OpenURL: http://studio.example/PrivacyPolicy.htm"));
        // Ending the match at the newline tells the website link apart from the privacy link,
        // which starts the same way.
        Assert.True(Printed("OpenURL: http://studio.example/\n"));
        Assert.True(Printed("OpenURL: market://search?q=pub:Sample+Games+Studio"));
        Assert.True(Printed("Analytics: OtherStore / More Games Opened"));
    }

    [Fact]
    public void PlayOpensTheGameAndBackOnTheTitleQuits()
    {
        Host.Tap("StartGame");
        Assert.Equal("Ingame", Application.loadedLevelName);
        Launch();
        // Back on the title quits the application.
        Host.Back();
        Assert.True(Engine.Quit);
    }

    [Fact]
    public void LoadingShowsTheRectangleAdThenSetsUpAShuffledLevel()
    {
        GameConstant.CurrentLevel = 2;
        Host.Tap("StartGame");
        Assert.NotNull(Host.Find("LoadingScreen"));
        Assert.True(Printed("Ad: banner Center shown"));
        Host.Run(2.1);
        Assert.Null(Host.Find("LoadingScreen"));
        Assert.True(Printed("Ad: banner Center hidden"));
        Assert.True(Printed("Ad: banner Top shown"));
        Assert.Equal("WATER", Answer);
        Assert.Equal(new[] { "0002_1_WATER", "0002_2_WATER", "0002_3_WATER", "0002_4_WATER" }, new[] { "Pic0", "Pic1", "Pic2", "Pic3" }.Select(Sprite));
        // The first five tiles hold the answer in order even though their places are shuffled.
        Assert.Equal("WATER", string.Concat(Enumerable.Range(0, 5).Select(i => Text("A" + i))));
        for (int i = 0; i < 12; i++)
        {
            // Every tile is off its grid slot, and its saved letter and place match what is shown.
            Assert.NotEqual(Grid(i), Place("A" + i));
            Assert.Equal(Text("A" + i), GameConstant.GetString("A" + i));
            Assert.Equal(Place("A" + i), GameConstant.GetPosition("A" + i));
        }
        // In the game the coins show without padding.
        Assert.Equal("400", Text("CoinsText"));
        Assert.Equal("2", Text("LevelNumber"));
    }

    [Fact]
    public void LevelsTakeTheirPicturesFromTheirCollection()
    {
        Play(56);
        Assert.Equal("0056_1_SANDWICH", Sprite("Pic0"));
        Host.Back();
        Play(57);
        Assert.Equal("0057_4_KEYBOARD", Sprite("Pic3"));
    }

    [Fact]
    public void LevelOneKeepsItsTilesInOrderAndRefusesHints()
    {
        Play(1);
        // Level one keeps every tile on its grid slot.
        for (int i = 0; i < 12; i++)
            Assert.Equal(Grid(i), Place("A" + i));
        Assert.Equal("APPLE", string.Concat(Enumerable.Range(0, 5).Select(i => Text("A" + i))));
        Host.Tap("show");
        Assert.Null(Host.Find("HelpPopup"));
    }

    [Fact]
    public void ResumeRestoresTheSavedLettersAndPlaces()
    {
        Play(3);
        string[] letters = Tiles.Select(t => t.text).ToArray();
        Vector3[] places = Tiles.Select(t => t.transform.localPosition).ToArray();
        // A0 is tapped into the row before leaving, yet the resumed level must show the letters
        // and places recorded before that tap.
        Host.Tap("A0");
        Host.Back();
        Host.Tap("StartGame");
        Host.Run(3);
        Assert.Equal(letters, Tiles.Select(t => t.text));
        Assert.Equal(places, Tiles.Select(t => t.transform.localPosition));
    }

    [Fact]
    public void TheRightWordBlinksGreenAndWinsAfterHalfASecond()
    {
        Play(2);
        Spell("WATE");
        Press(PoolTile('R'));
        // Color32 green (0, 200, 50) is cast to Color so that both sides compare as normalized
        // floats.
        Assert.Equal(new Color32(0, 200, 50, 255), (Color)Get<tk2dTextMesh>("A0").color);
        Assert.True(Printed("Sound: correct"));
        // The win strip is absent at 0.4 seconds and present at 0.6; the level then moves on and
        // the saved letters are cleared.
        Host.Run(.4);
        Assert.Null(Host.Find("WinStrip"));
        Host.Run(.2);
        Assert.NotNull(Host.Find("WinStrip"));
        Assert.Equal(3, GameConstant.CurrentLevel);
        Assert.Equal(string.Empty, GameConstant.GetString("A0"));
    }

    [Fact]
    public void AWrongWordBlinksRedAndIgnoresTapsWhileItBlinksOrWhenTheRowIsFull()
    {
        Play(2);
        Host.Tap("A0");
        Assert.True(Placed("A0"));
        // Tapping a tile already in the row sends it back to the pool.
        Host.Tap("A0");
        Assert.False(Placed("A0"));
        // "RETA" plus "W" fills the row with a wrong word.
        Spell("RETA");
        string last = PoolTile('W');
        Press(last);
        Assert.Equal(1f, Get<tk2dTextMesh>(last).color.r);
        // A press during the blink leaves the tile in place.
        Press(last);
        Assert.True(Placed(last));
        Host.Run(1);
        Assert.True(Printed("Sound: wrong"));
        // Once the row is full, a pool tile stays put.
        Host.Tap("A5");
        Assert.False(Placed("A5"));
        Assert.Null(Host.Find("WinStrip"));
        Host.Tap(last);
        Assert.False(Placed(last));
    }

    [Fact]
    public void NextLevelShowsAnInterstitialOnlyAfterTheAdLevel()
    {
        Play(5);
        Spell(Answer);
        Host.Tap("NextLevel");
        Assert.True(Printed("Ad: interstitial"));
        // Passing level 5 shows an interstitial and moves the ad level from 5 to 7; level 6 then
        // shows none.
        Assert.Equal(7, GameConstant.ShowVideoAdLevel);
        Host.Run(3);
        Assert.Equal("6", Text("LevelNumber"));
        // Output is cleared so that the second check sees only lines printed after it.
        output.GetStringBuilder().Clear();
        Spell(Answer);
        Host.Tap("NextLevel");
        Assert.False(Printed("Ad: interstitial"));
        Assert.Equal(7, GameConstant.ShowVideoAdLevel);
    }

    [Fact]
    public void TheRatePopupClosesWithoutAnAdAndItsButtonsOpenStorePages()
    {
        Play(5);
        Spell(Answer);
        foreach (string button in new[] { "RateGame", "UPS", "MonKi", "BBP", "PE3D" })
            Host.Tap(button);
        // Each of the five buttons opens its own store page.
        Assert.Equal(5, output.ToString().Split('\n').Count(l => l.StartsWith("OpenURL: market://details?id=")));
        Host.Tap("closerate");
        Host.Run(3);
        Assert.False(Printed("Ad: interstitial"));
        Assert.Equal("6", Text("LevelNumber"));
    }

    [Fact]
    public void RevealPutsALockedGreenLetterInItsSlotForSixtyCoins()
    {
        Play(2);
        // A reveal costs 60 coins: 400 becomes 340.
        Host.Tap("show");
        Host.Tap("HelpPlayer");
        tk2dTextMesh tile = Assert.Single(Locked);
        Assert.Equal("340", Text("CoinsText"));
        Assert.True(Placed(tile.name));
        // Tiles A0 to A4 hold the answer in order, so the slot x follows the tile index: A3 gives
        // -.35 + .14 * 3 = .07.
        Assert.Equal(-.07 * 5 + .14 * int.Parse(tile.name.Substring(1)), tile.transform.position.x, 5);
        Assert.Equal(new Color32(0, 200, 50, 255), (Color)tile.color);
        // Host.Tap returns false for a locked tile.
        Assert.False(Host.Tap(tile.name));
    }

    [Fact]
    public void ARevealThatCompletesTheWordWinsAndTakesNoSecondLetter()
    {
        Play(41);
        for (int i = 0; i < 2; i++)
        {
            Host.Tap("show");
            Host.Tap("HelpPlayer");
        }
        // After two paid reveals, the video reveal is expected to leave exactly three locked
        // letters and show the win strip at once.
        Host.Tap("show");
        Host.Tap("ShowAdForHelp");
        Assert.Equal(3, Locked.Length);
        Assert.Equal(220, GameConstant.TotalCoins);
        Assert.NotNull(Host.Find("WinStrip"));
    }

    [Fact]
    public void RemoveHidesThreeDecoysForEightyCoinsAndChargesNothingWhenNoneAreLeft()
    {
        Play(2);
        // A5 is moved into the row first, yet the first removal still hides it and leaves "_" in
        // slot G0.
        Host.Tap("A5");
        for (int i = 0; i < 4; i++)
        {
            Host.Tap("remove");
            Host.Tap("HelpPlayer");
            if (i == 0)
            {
                Assert.Null(Host.Find("A5"));
                Assert.Equal("_", Text("G0"));
                Assert.Equal(9, Tiles.Length);
                Assert.Equal("320", Text("CoinsText"));
            }
        }
        // Three paid removals take 12 tiles to 9, 6 and 3 decoys gone, leaving 5; the coins end at
        // 400 - 3 * 80 = 160, so the fourth removal charges nothing.
        Assert.Equal(5, Tiles.Length);
        Assert.Equal(160, GameConstant.TotalCoins);
    }

    [Fact]
    public void AVideoRevealsTwoLettersOnlyWhenItIsWatchedToTheEnd()
    {
        Play(2);
        Vungle.initialized = false;
        // A skipped video reveals no letter and leaves no callback object behind; only a finished
        // one reveals two.
        Advertisement.outcome = ShowResult.Skipped;
        Host.Tap("show");
        Host.Tap("ShowAdForHelp");
        Assert.Empty(Locked);
        Assert.Null(UDServices.CallbackGO);
        Advertisement.outcome = ShowResult.Finished;
        Host.Tap("ShowAdForHelp");
        Assert.True(Printed("Ad: video"));
        Assert.Equal(2, Locked.Length);
    }

    [Fact]
    public void BelowEightyCoinsRemoveOpensTheStoreWhoseVideoAddsTwentyCoins()
    {
        // With 79 coins, below the 80 a removal costs, nothing is hidden or charged.
        Play(2, 79);
        Host.Tap("remove");
        Host.Tap("HelpPlayer");
        Assert.Equal(12, Tiles.Length);
        Assert.Equal(79, GameConstant.TotalCoins);
        Advertisement.outcome = ShowResult.Skipped;
        // A skipped store video keeps 79 coins; a finished one adds 20, making 99.
        Host.Tap("showvideoads");
        Assert.Equal("79", Text("CoinsText"));
        Advertisement.outcome = ShowResult.Finished;
        Host.Tap("showvideoads");
        Assert.True(Printed("Ad: video rewardedVideoZone"));
        Assert.Equal("99", Text("CoinsText"));
    }

    [Fact]
    public void ZoomEnlargesOnePictureAtATimeAndPutsItBack()
    {
        Play(2);
        Transform frame = Host.Find("Frame0").transform;
        Vector3 place = frame.localPosition;
        Press("Pic0");
        Host.Run(.1);
        // Halfway through the zoom the scale is between 1.1 and 2.1; at 0.2 seconds it reaches
        // 2.2.
        Assert.InRange(frame.localScale.x, 1.1f, 2.1f);
        Host.Run(.1);
        Assert.Equal(new Vector3(2.2f, 2.2f, 2.2f), frame.localScale);
        // While Pic0 is enlarged, another picture does not zoom; tapping Pic0 again restores its
        // scale and place.
        Host.Tap("Pic1");
        Assert.Equal(1f, Host.Find("Frame1").transform.localScale.x);
        Host.Tap("Pic0");
        Assert.Equal(new Vector3(1, 1, 1), frame.localScale);
        Assert.Equal(place, frame.localPosition);
    }

    [Fact]
    public void ShareShowsTheLevelAndCapturesTheScreen()
    {
        Play(2);
        Host.Tap("Takescreenshot");
        Assert.Equal("0002_3_WATER", Sprite("SSPic2"));
        Assert.Equal("ITS A 5 LETTER WORD", Text("SSText"));
        // The share panel shows the same twelve letters, compared after sorting because the order
        // may differ.
        Assert.Equal(Tiles.Select(t => t.text).OrderBy(s => s), Enumerable.Range(0, 12).Select(i => Text("S" + i)).OrderBy(s => s));
        Assert.Equal(UnityEngine.Screen.width, Get<Gameplay>("Main Camera").SSImage.width);
        Assert.Null(Host.Find("SSCamera"));
        Host.Tap("closesharepopup");
        Assert.Null(Host.Find("SharePanel"));
    }

    [Fact]
    public void BackAndTheBackButtonReturnToTheTitleWithoutTheSplash()
    {
        Play(2);
        // Going back from the game reaches the title without the splash.
        Host.Back();
        Assert.Equal("Intro", Application.loadedLevelName);
        Assert.Null(Host.Find("SplashScreen"));
        Play(2);
        Host.Tap("intro");
        Assert.Equal("Intro", Application.loadedLevelName);
        Play(2);
        Host.Tap("intro");
        // Across the back press and the two taps on the intro button, exactly two lines read as an
        // interstitial.
        Assert.Equal(2, output.ToString().Split('\n').Count(l => l == "Ad: interstitial"));
    }

    [Fact]
    public void TheHintButtonsBounceEveryFiveSeconds()
    {
        Play(2);
        Vector3 show = Place("show"), remove = Place("remove");
        // At 4.3 seconds both hint buttons are away from their rest places, and they are back by
        // 5.3 seconds.
        Host.Run(4.3);
        Assert.NotEqual(show, Place("show"));
        Assert.NotEqual(remove, Place("remove"));
        Host.Run(1);
        Assert.Equal(show, Place("show"));
        Assert.Equal(remove, Place("remove"));
    }
}
