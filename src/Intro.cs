/*
 * Runs the menu scene. On Start, when no CURRENT_LEVEL preference exists, it writes default values
 * into GameConstant, then shows the sound state, coin count and level number. The static
 * IsGameInitiated flag decides whether the splash is shown. It is false only until StartGame sets
 * it, so the splash and the start count happen once per run of the app. Buttons send a string
 * command to DoButtonAction. Escape quits the app.
 */
using UnityEngine;

public class Intro : MonoBehaviour
{
    public GameObject CreditsPopup;
    public tk2dSprite SoundBtn;
    public tk2dTextMesh Coins_Text, LevelNumberText;
    public static bool IsGameInitiated = false;
    private bool IsBackPressed = false;
    public GameObject SplashScreen;
    void Start()
    {
        // Defaults are written only when the CURRENT_LEVEL key is missing. Otherwise the values
        // GameConstant already holds are used as they are.
        if (!PlayerPrefs.HasKey("CURRENT_LEVEL"))
        {
            GameConstant.CurrentLevel = 1;
            GameConstant.TotalCoins = 400;
            GameConstant.TotalEarnedCoins = 0;
            GameConstant.ShowVideoAdLevel = 5;
            GameConstant.NoAdsActivated = false;
            GameConstant.IsSoundEnabled = true;
            GameConstant.GameStartCount = 0;
        }
        if (GameConstant.IsSoundEnabled)
        {
            SoundBtn.SetSprite("Btn_Sound1");
        }
        else
        {
            SoundBtn.SetSprite("Btn_Sound2");
        }
        // The "000" format pads to at least three digits, so 45 shows as "045" and 1200 as "1200".
        Coins_Text.text = GameConstant.TotalCoins.ToString("000");
        // Level 1 shows an empty label. The number appears only from level 2 up, e.g. "2".
        LevelNumberText.text = GameConstant.CurrentLevel>1?GameConstant.CurrentLevel.ToString():string.Empty;

        // IsGameInitiated is static, so it survives scene loads. Coming back here after StartGame
        // skips both the splash and the start count.
        if (!IsGameInitiated)
        {
            GameConstant.GameStartCount++;
            UDServices.TrackGAEvent("OtherStore ", "Play Count", string.Empty,GameConstant.GameStartCount);
            // The splash stays up for 3 seconds. Invoke finds the method by its name, so this
            // string must match HideSplash.
            Invoke("HideSplash", 3);
        }
        else
        {

            SplashScreen.SetActive(false);
        }
    }

    void HideSplash()
    {
        SplashScreen.SetActive(false);
    }

    /// <summary>
    /// Picks an action by the command string. A string that matches no case does nothing.
    /// </summary>
    void DoButtonAction(string str)
    {
        switch (str)
        {
            case "StartGame":
                // This is set before the load so that the menu skips the splash when it is loaded
                // again.
                IsGameInitiated = true;
                Application.LoadLevel("Ingame");
                break;

            case "SoundToggle":
                // The sprite choice here mirrors the one in Start, so the button always shows the
                // new state.
                GameConstant.IsSoundEnabled = !GameConstant.IsSoundEnabled;
                if (GameConstant.IsSoundEnabled)
                {
                    SoundBtn.SetSprite("Btn_Sound1");
                }
                else
                {
                    SoundBtn.SetSprite("Btn_Sound2");
                }
                UDServices.TrackGAEvent("OtherStore", "Sound Toggled to", GameConstant.IsSoundEnabled.ToString(), 0);
                break;
            case "Credits_Open":
                CreditsPopup.SetActive(true);
                UDServices.TrackGAEvent("OtherStore", "Credits Opened", string.Empty, 0);
                break;
            case "OpenPrivacyPolicy":
                Application.OpenURL("http://studio.example/PrivacyPolicy.htm");
                break;
            case "Credits_Close":
                CreditsPopup.SetActive(false);
                break;

            case "MoreGames":
                Application.OpenURL("market://search?q=pub:Sample+Games+Studio");
                UDServices.TrackGAEvent("OtherStore", "More Games Opened", string.Empty, 0);
                break;

        }
    }

    void OpenThisLink(string str)
    {
        Application.OpenURL(str);
        UDServices.TrackGAEvent("OtherStore", "Opened link", str, 0);
    }
    // Update is called once per frame
    void Update()
    {
        // Escape quits only while IsBackPressed is false.
        if (Input.GetKeyDown(KeyCode.Escape) && !IsBackPressed)
        {
            Application.Quit();
        }
    }
}
