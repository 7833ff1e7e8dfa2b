// The example host's scenes: what the Unity editor's scenes "Intro" and "Ingame" hold, built in
// code with the names the scripts use. Sprites are blank placeholders: a name and nothing else.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Each method builds a whole scene in one call, which Engine.Load runs right after clearing the
/// objects that were not kept; most buttons send their message to the scene's main script object.
/// </summary>
static class Scenes
{
    /// <summary>
    /// Read once per process, on the first Ingame build, and reused by later builds; line n of the
    /// file is the word of level n.
    /// </summary>
    static string[] words;

    public static void Intro()
    {
        // All Intro buttons target this object, and all but Website send DoButtonAction with their
        // own name as the value.
        Intro intro = new GameObject("Intro").AddComponent<Intro>();
        GameObject target = intro.gameObject;
        intro.SplashScreen = Text("SplashScreen", null, 0, 1.1f, "Sample Games Studio").gameObject;
        intro.Coins_Text = Text("Coins_Text", null, .3f, .9f);
        intro.LevelNumberText = Text("LevelNumberText", null, 0, .2f);
        // This sits at the same y as Coins_Text, so Host.Screen shows the two in one row, with
        // SoundToggle first because its x of -.3 is smaller.
        intro.SoundBtn = Object("SoundToggle", null, -.3f, .9f).AddComponent<tk2dSprite>();
        intro.SoundBtn.SetSprite(new tk2dSpriteCollectionData { spriteDefinitions = Sprites("Btn_Sound1", "Btn_Sound2") }, 0);
        Button(intro.SoundBtn.gameObject, target, "DoButtonAction");
        Button(Object("StartGame", null, 0, 0), target, "DoButtonAction");
        Button(Object("MoreGames", null, -.2f, -.3f), target, "DoButtonAction");
        Button(Object("Credits_Open", null, .2f, -.3f), target, "DoButtonAction");
        // Its children are placed relative to it and are built while it is still active; the
        // SetActive(false) at the end hides them all through activeInHierarchy.
        intro.CreditsPopup = Object("CreditsPopup", null, 0, 0);
        Button(Object("Credits_Close", intro.CreditsPopup, .4f, .5f), target, "DoButtonAction");
        Button(Object("OpenPrivacyPolicy", intro.CreditsPopup, -.2f, .4f), target, "DoButtonAction");
        // Sends the link string as its value instead of its own name.
        Button(Object("Website", intro.CreditsPopup, .2f, .4f), target, "OpenThisLink", "http://studio.example/");
        intro.CreditsPopup.SetActive(false);
    }

    public static void Ingame()
    {
        // Camera.main looks for an active object with this tag and a Camera, so this is the camera
        // it finds; the Gameplay script added here is also the target of most buttons.
        GameObject target = new GameObject("Main Camera") { tag = "MainCamera" };
        target.AddComponent<Camera>();
        Gameplay game = target.AddComponent<Gameplay>();
        game.audiosource = target.AddComponent<AudioSource>();
        // The order of the names fixes each clip's index in Sounds: coins 0, wrong 1, correct 2,
        // hint 3.
        game.Sounds = new[] { "coins", "wrong", "correct", "hint" }.Select(n => new AudioClip { name = n }).ToArray();
        game.LoadingScreen = Text("LoadingScreen", null, 0, 1.1f, "LOADING").gameObject;
        game.LevelNumber = Text("LevelNumber", null, -.3f, .9f);
        game.CoinsText = Text("CoinsText", null, .3f, .9f);

        // Each picture sits alone in a root frame, which a zoom moves and scales.
        game.HintPics = Enumerable.Range(0, 4).Select(i =>
            Button(Object("Pic" + i, Object("Frame" + i, null, i % 2 == 0 ? -.15f : .15f, i < 2 ? .65f : .4f), 0, 0), target, "ZoomThisPics", i.ToString())
                .AddComponent<tk2dSprite>()).ToArray();
        GameObject guess = Object("Guess", null, 0, .137f);
        // Eight slots, G0 to G7, start as "_" and sit .14 apart from the Guess origin: G3 is at x
        // .42 and G7 at .98.
        game.GuessWord = Enumerable.Range(0, 8).Select(i => Text("G" + i, guess, .14f * i, 0, "_")).ToArray();
        GameObject letters = Object("Letters", null, 0, 0);
        // Twelve tiles in two rows of six: i % 6 picks the column and i < 6 picks the row, so A7
        // lands at (-.21, -.25) and A5 at (.35, -.1).
        game.HintAplhabets = Enumerable.Range(0, 12).Select(i => Text("A" + i, letters, -.35f + .14f * (i % 6), i < 6 ? -.1f : -.25f)).ToArray();
        foreach (tk2dTextMesh tile in game.HintAplhabets)
        {
            tile.useGradient = true;
            tile.color = new Color32(100, 100, 100, 255);
            tile.color2 = new Color32(30, 30, 30, 255);
            Button(tile.gameObject, target, "PickThisAlphabet");
        }
        // Both help buttons send TakeHelp with their own names, show and remove, and so does close
        // inside HelpPopup.
        game.HintButtons = new[] { Button(Object("show", null, -.3f, -.45f), target, "TakeHelp").transform, Button(Object("remove", null, .3f, -.45f), target, "TakeHelp").transform };
        Button(Object("intro", null, -.45f, .9f), target, "ButtonActions");
        Button(Object("Takescreenshot", null, .45f, .9f), target, "ButtonActions");

        game.HelpPopup = Object("HelpPopup", null, 0, 0);
        game.HelpText = Text("HelpText", game.HelpPopup, 0, .3f);
        // These pass an explicit null, so the message carries no name; NextLevel does the same.
        Button(Object("HelpPlayer", game.HelpPopup, -.2f, .25f), target, "HelpPlayer", null);
        Button(Object("ShowAdForHelp", game.HelpPopup, .2f, .25f), target, "ShowAdForHelp", null);
        Button(Object("close", game.HelpPopup, .4f, .35f), target, "TakeHelp");
        game.StorePopup = Object("StorePopup", null, 0, 0);
        Button(Object("showvideoads", game.StorePopup, 0, .3f), target, "ButtonActions");

        game.WinStrip = Object("WinStrip", null, 0, 0);
        Button(Object("NextLevel", game.WinStrip, 0, .05f), target, "NextLevel", null);
        game.RatePopup = Object("RatePopup", game.WinStrip, 0, -.05f);
        Button(Object("RateGame", game.RatePopup, -.2f, 0), target, "ButtonActions");
        Button(Object("closerate", game.RatePopup, .2f, 0), target, "ButtonActions");
        string[] promoted = { "UPS", "MonKi", "BBP", "PE3D" };
        // Four buttons under WinStrip, at x -.3, -.1, .1 and .3, each sending its name to
        // ButtonActions.
        for (int i = 0; i < promoted.Length; i++)
            Button(Object(promoted[i], game.WinStrip, -.3f + .2f * i, -.38f), target, "ButtonActions");

        game.SSCamera = Object("SSCamera", null, 0, 0);
        ScreenshotCamera screenshot = game.SSCamera.AddComponent<ScreenshotCamera>();
        screenshot.SSCamera = game.SSCamera.AddComponent<Camera>();
        GameObject share = Object("SharePanel", null, 0, 0);
        game.SharePanel = share.transform;
        game.SSHintPics = Enumerable.Range(0, 4).Select(i => Object("SSPic" + i, share, -.3f + .2f * i, .75f).AddComponent<tk2dSprite>()).ToArray();
        game.SSText = Text("SSText", share, 0, .55f);
        // Twelve share tiles in one row, .07 apart, from S0 at -.385 to S11 at .385.
        game.SSAplhabets = Enumerable.Range(0, 12).Select(i => Text("S" + i, share, -.385f + .07f * i, -.6f)).ToArray();
        string[] targets = { "facebook", "whatsapp", "other" };
        // Share buttons target SSCamera rather than the main camera, so ShareImage goes to
        // ScreenshotCamera, the only script added to that object.
        for (int i = 0; i < targets.Length; i++)
            Button(Object(targets[i], share, -.2f + .2f * i, -.75f), game.SSCamera, "ShareImage");
        Button(Object("closesharepopup", share, .45f, .85f), target, "ButtonActions");

        // Collection c holds the four pictures of levels 56c+1 to 56c+56, named NNNN_k_WORD.
        words = words ?? File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "data", "words.txt"));
        // Level L's picture k lands at index 4 × ((L − 1) % 56) + k − 1 of collection (L − 1) /
        // 56. For example, level 57, picture 2 gives collection 1, index 1, named 0057_2_ plus its
        // word. The last collection holds fewer pictures when the word count is not a multiple of
        // 56.
        game.HintsPicsCollections = words.Select((word, level) => new { word, level = level + 1 }).GroupBy(x => (x.level - 1) / 56)
            .Select(c => new tk2dSpriteCollectionData { spriteDefinitions = Sprites(c.SelectMany(x => Enumerable.Range(1, 4).Select(k => x.level.ToString("0000") + "_" + k + "_" + x.word)).ToArray()) })
            .ToArray();
        foreach (GameObject popup in new[] { game.HelpPopup, game.StorePopup, game.WinStrip, share, game.SSCamera })
            popup.SetActive(false);
    }

    static tk2dSpriteDefinition[] Sprites(params string[] names)
    {
        return names.Select(n => new tk2dSpriteDefinition { name = n }).ToArray();
    }

    /// <summary>
    /// Positions are local to the parent; at build time no parent is scaled, so x and y add
    /// straight onto the parent's world position.
    /// </summary>
    static GameObject Object(string name, GameObject parent, float x, float y)
    {
        GameObject o = new GameObject(name);
        o.transform.parent = parent == null ? null : parent.transform;
        o.transform.localPosition = new Vector3(x, y, 0);
        return o;
    }

    static tk2dTextMesh Text(string name, GameObject parent, float x, float y, string text = "")
    {
        tk2dTextMesh mesh = Object(name, parent, x, y).AddComponent<tk2dTextMesh>();
        mesh.text = text;
        return mesh;
    }

    /// <summary>A button that sends its own name, unless another value is given.</summary>
    static GameObject Button(GameObject o, GameObject target, string message)
    {
        return Button(o, target, message, o.name);
    }

    static GameObject Button(GameObject o, GameObject target, string message, string value)
    {
        tk2dButton button = o.AddComponent<tk2dButton>();
        button.targetObject = target;
        button.messageName = message;
        button.value = value;
        return o;
    }
}
