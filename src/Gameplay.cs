/*
 * Runs one level of a four-picture word puzzle. It loads the level's answer and pictures from
 * sprite names, lays out letter tiles, and checks the spelled word as the player taps tiles
 * between a pool and an answer row. StartGame either generates a fresh tile layout and saves it
 * through GameConstant, or restores the saved one; ShowWin clears that saved layout so the next
 * load generates again. PickThisAlphabet and HelpPlayer move tiles by swapping world positions
 * with hidden answer-slot meshes, then rebuild CheckWord from the hidden slots. Coins, hints, ads
 * and sharing go through GameConstant, UDServices and Unity Ads, and the scene reloads itself to
 * move on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using UnityEngine.Advertisements;
using System;

public class Gameplay:MonoBehaviour {
    public GameObject WinStrip,StorePopup,HelpPopup,RatePopup,SSCamera,LoadingScreen;
    public Transform SharePanel;
    public Transform[] HintButtons;
    public AudioSource audiosource;
    public AudioClip[] Sounds;
    public tk2dSprite[] HintPics;
    public tk2dSprite[] SSHintPics;
    public tk2dSpriteCollectionData[] HintsPicsCollections;
    /// <summary>
    /// Copied from GameConstant.CurrentLevel in StartGame and not changed by ShowWin, so after a
    /// win it still holds the level just solved, which NextLevel compares against the ad schedule.
    /// </summary>
    public static int CurrentLevel;
    public tk2dTextMesh HelpText,LevelNumber,CoinsText,SSText;
    public tk2dTextMesh[] GuessWord,HintAplhabets,SSAplhabets;
    /// <summary>
    /// Letters of the filled answer slots in slot order; only a full-length CheckWord is judged
    /// correct or wrong.
    /// </summary>
    private string CheckWord=string.Empty;
    int LevelTime;
    /// <summary>
    /// World y of the answer row. A tile counts as placed in the row exactly when its y equals this
    /// value, and as in the pool when it is lower.
    /// </summary>
    float GuessWordY;
	public static bool IsGameStarted;
    /// <summary>
    /// CorrectHintWords[k] is the tile holding letter k of the answer and GuessWordsList[k] is slot
    /// k, so the two lists stay aligned and shrink together when a letter is revealed. On a freshly
    /// generated level 1, CorrectHintWords stays empty.
    /// </summary>
    List<GameObject> CorrectHintWords,GuessWordsList;
    /// <summary>
    /// Names and letters of the decoy tiles past the answer length; the remove hint consumes
    /// IncorrectWords from the front.
    /// </summary>
    List<string> IncorrectWords,IncorrectAplhabets;
    /// <summary>
    /// IsBlinking blocks taps during BlinkWord, ZoomingOnePic marks an enlarged picture, and
    /// ShowDoubleHint makes HelpPlayer run a second reveal.
    /// </summary>
    bool UsedHint,IsBlinking,ShouldSavePos,ZoomingOnePic,ShowDoubleHint;
    /// <summary>
    /// Where the zoomed picture came from, used to tween it back.
    /// </summary>
    Vector3 ZoomedPicPosition;
    /// <summary>
    /// RandomizedString is every tile letter in tile order, shuffled later for the share image;
    /// CurrentActiveHelp is the hint chosen in TakeHelp.
    /// </summary>
    string CurrentWord,CurrentActiveHelp,RandomizedString;
    public Texture2D SSImage;
    /// <summary>
    /// StartCoroutine runs LoadGame up to its first yield before returning, so LoadGame hides all
    /// banners first and the top banner is requested afterwards.
    /// </summary>
    void Start() {
        StartCoroutine("LoadGame");
        if (!GameConstant.NoAdsActivated)
        {
            UDServices.ShowBannerTop();
        }
    }

    /// <summary>
    /// Shows the loading screen with a native ad for a fixed three seconds, then hides both and
    /// builds the level; no tiles or word exist until StartGame runs.
    /// </summary>
    IEnumerator LoadGame() {
        LoadingScreen.SetActive(true);
        UDServices.HideAllBanners();
        UDServices.ShowNativeRect();
        yield return new WaitForSeconds(3f);
        LoadingScreen.SetActive(false);
        UDServices.HideNativeRect();
        StartGame();
    }

    /// <summary>
    /// Resets per-level state and builds the board. The answer comes from the first sprite whose
    /// name starts with the four-digit level, so pictures and answer must follow one naming
    /// pattern.
    /// </summary>
    void StartGame() {
        CurrentLevel=GameConstant.CurrentLevel;
		IsGameStarted=true;
        CorrectHintWords=new List<GameObject>();
        IncorrectWords=new List<string>();
        IncorrectAplhabets=new List<string>();
        GuessWordsList = new List<GameObject>();
        CheckWord = string.Empty;
        RandomizedString = string.Empty;
        GameConstant.IndexRevealedLetters = -1;
        CoinsText.text = GameConstant.TotalCoins.ToString();
        LevelNumber.text = CurrentLevel.ToString();
        // Each picture collection covers a block of levels: level 56 gives 56/56.1 = 0.998, index
        // 0, while level 57 gives 1.016, index 1. Setting frame 1 of that collection first
        // switches the sprites to it, so the name search and the SetSprite calls by name look in
        // the right collection.
        int Index = Mathf.FloorToInt(CurrentLevel/56.1f);
        HintPics[0].SetSprite(HintsPicsCollections[Index],1);
        HintPics[1].SetSprite(HintsPicsCollections[Index],1);
        HintPics[2].SetSprite(HintsPicsCollections[Index],1);
        HintPics[3].SetSprite(HintsPicsCollections[Index],1);

        foreach(tk2dTextMesh g in GuessWord) {
            g.gameObject.SetActive(false);
        }
        //clue pics
        foreach(tk2dSpriteDefinition h in HintPics[0].Collection.spriteDefinitions) {
            if(h.name.StartsWith(CurrentLevel.ToString("0000"))) {
                CurrentWord=h.name.Substring(7);
                break;
            }
        }

        HintPics[0].SetSprite(CurrentLevel.ToString("0000")+"_1_"+CurrentWord);
        HintPics[1].SetSprite(CurrentLevel.ToString("0000")+"_2_"+CurrentWord);
        HintPics[2].SetSprite(CurrentLevel.ToString("0000")+"_3_"+CurrentWord);
        HintPics[3].SetSprite(CurrentLevel.ToString("0000")+"_4_"+CurrentWord);

        //correct word aplhabets
        for(int i=0; i < CurrentWord.Length; i++) {
            GuessWord[i].gameObject.SetActive(true);
            HintAplhabets[i].text=CurrentWord.Substring(i,1);
            GuessWordsList.Add(GuessWord[i].gameObject);
            RandomizedString += HintAplhabets[i].text;
        }
        //random aplhabets
        string RandomAplhabets="ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        // Remaining tiles get uniformly random capital letters, which may repeat letters of the
        // answer.
        for(int i=CurrentWord.Length; i < HintAplhabets.Length; i++) {
            HintAplhabets[i].text=RandomAplhabets.Substring(UnityEngine.Random.Range(0,RandomAplhabets.Length),1);
            RandomizedString += HintAplhabets[i].text;
        }

        // Shifts the row left by 0.07 per letter to centre it, e.g. -0.35 for five letters;
        // GuessWordY is read after this because the row's height is set here too.
        GuessWord[0].transform.parent.localPosition=new Vector3(-0.07f*CurrentWord.Length,0.137f,-1f);
        GuessWordY=GuessWord[0].transform.position.y;
        //movable aplhabets
        if(GameConstant.GetString(HintAplhabets[0].name)==string.Empty) {
            for(int i=0;i<HintAplhabets.Length;i++) {
                if(CurrentLevel!=1) {
                    if(i < CurrentWord.Length)
                        CorrectHintWords.Add(HintAplhabets[i].gameObject);
                    else {
                        IncorrectAplhabets.Add(HintAplhabets[i].text);
                        IncorrectWords.Add(HintAplhabets[i].name);
                    }
                    // Swaps tile i's position with a random earlier tile; at i=0 Random.Range(0,0)
                    // returns 0 and the tile swaps with itself. Level 1 skips this, so its tiles
                    // keep their scene positions.
                    int RandomIndex=UnityEngine.Random.Range(0,i);
                    Vector3 TmpPos=HintAplhabets[i].transform.localPosition;
                    HintAplhabets[i].transform.localPosition=HintAplhabets[RandomIndex].transform.localPosition;
                    HintAplhabets[RandomIndex].transform.localPosition=TmpPos;
                }
                // Each tile's button passes its own object name, which PickThisAlphabet uses to
                // find the tapped tile.
                HintAplhabets[i].gameObject.GetComponent<tk2dButton>().value=HintAplhabets[i].gameObject.name;
            }
            // Saving runs only after all swaps, since later swaps move earlier tiles.
            for(int i=0;i<HintAplhabets.Length;i++) {
                GameConstant.SetString(HintAplhabets[i].name,HintAplhabets[i].text);
                GameConstant.SetPosition(HintAplhabets[i].name,HintAplhabets[i].transform.localPosition);
            }
         } else {
            // Restored text replaces what the generation loops wrote, so RandomizedString is
            // rebuilt from saved letters. The first CurrentWord.Length tiles are again the answer
            // letters.
            RandomizedString=string.Empty;
            for(int i=0;i<HintAplhabets.Length;i++) {
                HintAplhabets[i].text=GameConstant.GetString(HintAplhabets[i].name);
                RandomizedString+=HintAplhabets[i].text;
                HintAplhabets[i].transform.localPosition=GameConstant.GetPosition(HintAplhabets[i].name);
                HintAplhabets[i].gameObject.GetComponent<tk2dButton>().value=HintAplhabets[i].gameObject.name;
                if(i < CurrentWord.Length) {
                    CorrectHintWords.Add(HintAplhabets[i].gameObject);
                } else {
                    IncorrectWords.Add(HintAplhabets[i].name);
                    IncorrectAplhabets.Add(HintAplhabets[i].text);
                }
            }
        }
        // Hint buttons bounce every 5 seconds, and LevelTime counts whole seconds until ShowWin
        // cancels it.
        InvokeRepeating("PromoteHintsButtons",5f,5f);
        LevelTime=0;
        InvokeRepeating("LevelTimer",1f,1f);
    }
    void LevelTimer()
    {
        LevelTime++;
    }
    //works for all text meshes
    void PickThisAlphabet(string str) {
        if(IsBlinking)
            return;
        Transform TappedTile=null;
        Vector3 TmpVector=Vector3.zero;
        string TappedLetter=string.Empty;
        foreach(tk2dTextMesh t in HintAplhabets) {
            if(str==t.gameObject.name) {
                TappedTile=t.transform;
                TappedLetter=t.text;
                break;
            }
        }
        //for movable text meshes
        if(TappedTile.position.y < GuessWordY) {
            if(CheckWord.Length==CurrentWord.Length )
                return;
            for(int i=0;i<GuessWord.Length;i++) {
                if(GuessWord[i].text=="_") {
                    TmpVector=TappedTile.position;
                    TappedTile.position=GuessWord[i].transform.position;
                    TappedTile.localScale=new Vector3(0.75f,0.75f,0.75f);
                    GuessWord[i].transform.position=TmpVector;
                    GuessWord[i].name=TappedTile.name;
                    GuessWord[i].text=TappedLetter;
                    GuessWord[i].gameObject.SetActive(false);
                    if(ShouldSavePos) {
                        GameConstant.UsedInReveal(str,true);
                        ShouldSavePos=false;
                    }
                    break;
                }
            }
        }
        //for fixed text mesehx
        else {
            // Tiles left red by a wrong blink are reset before a tile leaves the row: gradient
            // tiles go back to grey, and revealed tiles, which have gradient off, go back to
            // green.
            foreach(tk2dTextMesh txmsh in HintAplhabets) {
                if(txmsh.color.r==1f) {
                    if(txmsh.transform.position.y==GuessWordY) {
                        if(txmsh.useGradient) {
                            txmsh.color=new Color32(100,100,100,255);
                            txmsh.color2=new Color32(30,30,30,255);
                        } else {
                            txmsh.color=new Color32(0,200,50,255);
                        }
                    }
                }
            }
            // The slot carrying this tile's name swaps back into the row, shows an underscore
            // again and is renamed to G plus its index so it no longer matches the tile.
            for(int i=0;i<GuessWord.Length;i++) {
                if(GuessWord[i].name==TappedTile.name) {
                    TmpVector=TappedTile.position;
                    TappedTile.position=GuessWord[i].transform.position;
                    TappedTile.localScale=Vector3.one;
                    GuessWord[i].transform.position=TmpVector;
                    GuessWord[i].text="_";
                    GuessWord[i].gameObject.SetActive(true);
                    GuessWord[i].gameObject.name="G"+i;
                    break;
                }
            }
        }
        // Only hidden slots count, so a row with a gap yields a shorter CheckWord and is not
        // judged.
        CheckWord=string.Empty;
        for(int i=0;i < CurrentWord.Length;i++) {
            if(!GuessWord[i].gameObject.activeSelf)
                CheckWord+=GuessWord[i].text;
        }

        // ShowWin waits half a second so the correct blink is seen first; a wrong word blinks and
        // stays red until a tile is taken out.
        if(CheckWord.Length==CurrentWord.Length) {
            if(CheckWord==CurrentWord) {
                StartCoroutine("BlinkWord","correct");
                if(GameConstant.IsSoundEnabled)
                    audiosource.PlayOneShot(Sounds[2]);
                Invoke("ShowWin",.5f);
            } else {
                StartCoroutine("BlinkWord","wrong");
                if(GameConstant.IsSoundEnabled)
                    audiosource.PlayOneShot(Sounds[1],.2f);
            }
        }
    }

    /// <summary>
    /// Increments only the saved level; the scene keeps the solved level until NextLevel reloads
    /// it. Clearing every tile's saved letter makes StartGame generate a fresh layout next time,
    /// and reveal and delete records are reset too.
    /// </summary>
    private void ShowWin() {
        WinStrip.SetActive(true);
        CancelInvoke("LevelTimer");
        GameConstant.CurrentLevel++;
        for(int i = 0; i < HintAplhabets.Length; i++) {
            GameConstant.SetString(HintAplhabets[i].name,string.Empty);
            GameConstant.UsedInDelete(HintAplhabets[i].name,false);
            GameConstant.UsedInReveal(HintAplhabets[i].name,false);
        }
        GameConstant.RevealedAplhabets=GameConstant.DeletedAplhabets=string.Empty;
        GameConstant.IndexRevealedLetters=-1;
    }

    /// <summary>
    /// Seven steps 0.1 seconds apart alternate highlight and normal colours on row tiles, starting
    /// and ending on highlight (steps 0, 2, 4, 6). A wrong word is left red, a correct one green
    /// with gradient off, and taps stay blocked the whole time.
    /// </summary>
    IEnumerator BlinkWord(string str) {
        IsBlinking=true;
        bool ShowHighlight=true;
        for(int i=0;i<7;i++) {
            foreach(tk2dTextMesh txmsh in HintAplhabets) {
                if(str=="wrong") {
                    if(ShowHighlight) {
                        if(txmsh.transform.position.y==GuessWordY) {
                            txmsh.color=new Color32(255,0,0,255);
                            txmsh.color2=new Color32(255,0,0,255);
                        }
                    } else {
                        if(txmsh.transform.position.y==GuessWordY) {
                            txmsh.color=new Color32(100,100,100,255);
                            txmsh.color2=new Color32(30,30,30,255);
                        }
                    }

                } else {
                    if(ShowHighlight) {
                        if(txmsh.transform.position.y==GuessWordY) {
                            txmsh.useGradient=false;
                            txmsh.color=new Color32(0,200,50,255);
                        }

                    } else {
                        if(txmsh.transform.position.y==GuessWordY) {
                            txmsh.useGradient=true;
                            txmsh.color=new Color32(100,100,100,255);
                            txmsh.color2=new Color32(30,30,30,255);
                        }
                    }
                }
            }
            ShowHighlight=!ShowHighlight;
            yield return new WaitForSeconds(.1f);
        }
        IsBlinking=false;
    }

    /// <summary>
    /// Reloads the scene to start the level GameConstant now holds. When the solved level equals
    /// ShowVideoAdLevel and ads are on, an interstitial shows first and the target moves on by two,
    /// e.g. from level 4 to level 6.
    /// </summary>
    void NextLevel() {
        if(GameConstant.ShowVideoAdLevel==CurrentLevel && !GameConstant.NoAdsActivated)
        {
            GameConstant.ShowVideoAdLevel+=2;
            UDServices.ShowInterstitial();
            Application.LoadLevel(Application.loadedLevelName);
        }
        else
        {
            Application.LoadLevel(Application.loadedLevelName);
        }
    }

    /// <summary>
    /// Registers AfterVideo by object and method name before starting the rewarded ad, so
    /// UDServices can report the result back here.
    /// </summary>
    void ShowAdForHelp() {
        UDServices.CallbackGO=gameObject;
        UDServices.CallbackFunction="AfterVideo";
        UDServices.ShowRewardedAd();
    }

    /// <summary>
    /// A successful view sets ShowDoubleHint and runs the pending hint; for show this reveals two
    /// letters.
    /// </summary>
    void AfterVideo(bool status) {
        if(status) {
            ShowDoubleHint=true;
            StartCoroutine("HelpPlayer");
        }
    }

    /// <summary>
    /// Hints do nothing while the saved level is below 2. Any string but close opens the popup and
    /// becomes the pending hint; only show and remove get a prompt text.
    /// </summary>
    void TakeHelp(string HelpString) {
        if(GameConstant.CurrentLevel < 2)
            return;
        if(HelpString=="close") {
            HelpPopup.SetActive(false);
            CurrentActiveHelp=string.Empty;
        } else {
            HelpPopup.SetActive(true);
            CurrentActiveHelp=HelpString;
            if(CurrentActiveHelp=="show")
                HelpText.text="Do you want to reveal a correct letter? \n\n ^CFFEB0FFF Watch Video";
            else if(CurrentActiveHelp=="remove")
                HelpText.text="Do you want to remove few letters?\n\n ^CFFEB0FFF  Watch Video";
        }
    }

    /// <summary>
    /// Applies the pending hint: show costs 60 coins per revealed letter, remove costs 80 per use.
    /// </summary>
    IEnumerator HelpPlayer() {
        UDServices.TrackGAEvent("OtherStore","Took Hint",CurrentActiveHelp,0);
        HelpPopup.SetActive(false);
        if(CurrentActiveHelp=="show") {
            GameConstant.StrikeWithoutHint=-1;
            if(GameConstant.IsSoundEnabled)
                audiosource.PlayOneShot(Sounds[3]);
            // A random index into the aligned lists picks which answer position to reveal.
            int RandomShowIndex=UnityEngine.Random.Range(0,CorrectHintWords.Count);
            GameConstant.TotalCoins-=60;
            CoinsText.text=GameConstant.TotalCoins.ToString();
            GameObject CorrectHintWord=CorrectHintWords[RandomShowIndex];
            GameObject CorrectGuessWord=GuessWordsList[RandomShowIndex];
            Vector3 tmpPos=Vector3.zero;
            // If slot k already holds some tile, that tile swaps back to the pool and returns to
            // grey at full size so the revealed letter can take the slot.
            if(CorrectGuessWord.GetComponent<tk2dTextMesh>().text!="_") {
                for(int i=0;i<HintAplhabets.Length;i++) {
                    if(CorrectGuessWord.name==HintAplhabets[i].name) {
                        tmpPos=HintAplhabets[i].transform.position;
                        HintAplhabets[i].transform.position=CorrectGuessWord.transform.position;
                        CorrectGuessWord.transform.position=tmpPos;
                        CorrectGuessWord.GetComponent<tk2dTextMesh>().text="_";
                        CorrectGuessWord.SetActive(true);
                        CorrectGuessWord.name="G"+i;
                        HintAplhabets[i].transform.localScale=Vector3.one;
                        HintAplhabets[i].color=new Color32(100,100,100,255);
                        HintAplhabets[i].color2=new Color32(30,30,30,255);
                        break;
                    }
                }
            }
            // If the correct tile already sits in another slot, that slot is emptied first so the
            // letter is not counted twice.
            if(CorrectHintWord.transform.position.y==GuessWordY) {
                for(int i=0;i<GuessWord.Length;i++) {
                    if(GuessWord[i].name==CorrectHintWord.name) {
                        tmpPos=CorrectHintWord.transform.position;
                        CorrectHintWord.transform.position=GuessWord[i].transform.position;
                        CorrectHintWord.transform.localScale=Vector3.one;
                        GuessWord[i].transform.position=tmpPos;
                        GuessWord[i].gameObject.name="G"+i;
                        GuessWord[i].text="_";
                        GuessWord[i].gameObject.SetActive(true);
                        break;
                    }
                }
            }
            // The revealed tile is placed over slot k, coloured green, its button disabled and
            // tagged Locked; slot k is hidden with the letter, so it counts as filled.
            CorrectHintWord.transform.position=CorrectGuessWord.transform.position;
            CorrectHintWord.GetComponent<tk2dTextMesh>().useGradient=false;
            CorrectHintWord.GetComponent<tk2dTextMesh>().color=new Color32(0,200,50,255);
            CorrectHintWord.GetComponent<tk2dButton>().enabled=false;
            CorrectHintWord.tag="Locked";
            CorrectHintWord.transform.localScale=new Vector3(.75f,.75f,.75f);
            CorrectGuessWord.SetActive(false);
            CorrectGuessWord.GetComponent<tk2dTextMesh>().text=CorrectHintWord.GetComponent<tk2dTextMesh>().text;
            // Removing index k from both lists keeps them aligned and stops this letter being
            // revealed again.
            CorrectHintWords.RemoveAt(RandomShowIndex);
            GuessWordsList.RemoveAt(RandomShowIndex);
            CheckWord=string.Empty;
            for(int i = 0; i < CurrentWord.Length; i++) {
                if(!GuessWord[i].gameObject.activeSelf)
                    CheckWord+=GuessWord[i].text;
            }
            // A reveal that completes the word wins without the win sound used in
            // PickThisAlphabet.
            if(CheckWord.Length==CurrentWord.Length && CheckWord==CurrentWord) {
                StartCoroutine("BlinkWord","correct");
                Invoke("ShowWin",.5f);
            }
            // IsInvoking stops the second reveal once the word is complete; the flag is cleared
            // first so the repeat runs only once, charging another 60 coins.
            if(ShowDoubleHint && !IsInvoking("ShowWin")) {
                ShowDoubleHint=false;
                StartCoroutine("HelpPlayer");
            }
        } else if(CurrentActiveHelp=="remove") {
            // With fewer than 80 coins the store opens instead.
            if(GameConstant.TotalCoins < 80) {
                StorePopup.SetActive(true);
                yield return false;
            } else {
                GameConstant.StrikeWithoutHint=-1;
                CheckWord=string.Empty;
                // Coins are taken only while a decoy remains. Each use removes up to three decoys
                // from the front of IncorrectWords; with 7 decoys, three uses leave 4, 1 and then
                // 0, the third still costing 80.
                if(IncorrectWords.Count > 0) {
                    GameConstant.TotalCoins-=80;
                    if(GameConstant.IsSoundEnabled)
                        audiosource.PlayOneShot(Sounds[3]);
                }
                CoinsText.text=GameConstant.TotalCoins.ToString();
                for(int i=0; i < 3; i++) {
                    if(IncorrectWords.Count > 0) {
                        foreach(tk2dTextMesh txmsh in HintAplhabets) {
                            if(txmsh.name==IncorrectWords[0]) {
                                Vector3 tmpPos=Vector3.zero;
                                // A decoy sitting in the row first has its slot swapped back and
                                // emptied; then the tile is hidden and its letter appended to
                                // DeletedAplhabets.
                                if(txmsh.transform.position.y==GuessWordY) {
                                    for(int j=0; j < GuessWord.Length; j++) {
                                        if(GuessWord[j].name==txmsh.name) {
                                            tmpPos=txmsh.transform.position;
                                            txmsh.transform.position=GuessWord[j].transform.position;
                                            GuessWord[j].transform.position=tmpPos;
                                            txmsh.transform.localScale=Vector3.one;
                                            GuessWord[j].gameObject.name="G"+j;
                                            GuessWord[j].text="_";
                                            GuessWord[j].gameObject.SetActive(true);
                                            break;
                                        }
                                    }
                                }
                                txmsh.gameObject.SetActive(false);
                                GameConstant.DeletedAplhabets+=txmsh.text;
                                IncorrectWords.RemoveAt(0);
                                break;
                            }
                        }
                    }
                }
                // The row may still hold letters, so CheckWord is rebuilt from the filled slots.
                for(int i=0;i < CurrentWord.Length;i++) {
                    if(!GuessWord[i].gameObject.activeSelf)
                        CheckWord+=GuessWord[i].text;
                }
            }
            // Red row tiles from a wrong blink are reset as in PickThisAlphabet, since removing a
            // decoy from the row breaks the wrong word.
            foreach(tk2dTextMesh txmsh in HintAplhabets) {
                if(txmsh.color.r==1f) {
                    if(txmsh.transform.position.y==GuessWordY) {
                        if(txmsh.useGradient) {
                            txmsh.color=new Color32(100,100,100,255);
                            txmsh.color2=new Color32(30,30,30,255);
                        } else {
                            txmsh.color=new Color32(0,200,50,255);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each button rises 0.05 relative to its position and returns, the second 0.1 seconds later.
    /// </summary>
    void PromoteHintsButtons() {
        HOTween.To(HintButtons[0],.5f,new TweenParms().Prop("localPosition",new Vector3(0f,0.05f,0f),true).Ease(EaseType.EaseInBounce).Loops(2,LoopType.Yoyo));
        HOTween.To(HintButtons[1],.5f,new TweenParms().Prop("localPosition",new Vector3(0f,0.05f,0f),true).Ease(EaseType.EaseInBounce).Loops(2,LoopType.Yoyo).Delay(.1f));
    }

    /// <summary>
    /// Dispatches UI button messages by string; unrecognised strings do nothing.
    /// </summary>
    void ButtonActions(string str) {
        // Leaving for the intro shows an interstitial first.
        if(str=="intro") {
            UDServices.ShowInterstitial();
            Application.LoadLevel("Intro");
        } else if(str=="closerate") {
            RatePopup.SetActive(false);
            Application.LoadLevel(Application.loadedLevelName);
        } else if(str=="showvideoads") {
            UDServices.TrackGAEvent("OtherStore","Watched Video Ad",string.Empty,0);
            if(Advertisement.IsReady()) {
                // 20 coins are added only for a finished view.
                Advertisement.Show("rewardedVideoZone",new ShowOptions {
                    resultCallback=result => {
                        if(result!=ShowResult.Finished)
                            return;
                        GameConstant.TotalCoins+=20;
                        GameConstant.TotalEarnedCoins+=20;
                        CoinsText.text=GameConstant.TotalCoins.ToString();
                        if(GameConstant.IsSoundEnabled)
                            audiosource.PlayOneShot(Sounds[0]);
                    }
                });
            }
        } else if(str=="RateGame") {
            UDServices.TrackGAEvent("OtherStore","Rated Game",string.Empty,0);
            Application.OpenURL("market://details?id=com.peltavia.FourPicsTrivia");
        } else if(str=="Takescreenshot") {
            // The share panel mirrors the level with the same collection lookup and sprite names
            // as StartGame, the word length as text, and the tile letters shuffled so their order
            // does not give the answer away. SSAplhabets needs at least as many entries as tiles.
            SharePanel.gameObject.SetActive(true);
            int Index = Mathf.FloorToInt(CurrentLevel/56.1f);
            SSHintPics[0].SetSprite(HintsPicsCollections[Index],1);
            SSHintPics[1].SetSprite(HintsPicsCollections[Index],1);
            SSHintPics[2].SetSprite(HintsPicsCollections[Index],1);
            SSHintPics[3].SetSprite(HintsPicsCollections[Index],1);

            SSHintPics[0].SetSprite(CurrentLevel.ToString("0000")+"_1_"+CurrentWord);
            SSHintPics[1].SetSprite(CurrentLevel.ToString("0000")+"_2_"+CurrentWord);
            SSHintPics[2].SetSprite(CurrentLevel.ToString("0000")+"_3_"+CurrentWord);
            SSHintPics[3].SetSprite(CurrentLevel.ToString("0000")+"_4_"+CurrentWord);

            SSText.text="ITS A "+CurrentWord.Length+" LETTER WORD";

            // Each position swaps with a random position anywhere in the array.
            char[] lettersInWord = RandomizedString.ToCharArray();
            for (int i = 0; i < lettersInWord.Length; i++){
                int randomIndex = UnityEngine.Random.Range(0, lettersInWord.Length);
                char temp = lettersInWord[i];
                lettersInWord[i] = lettersInWord[randomIndex];
                lettersInWord[randomIndex] = temp;
            }
            for(int i = 0; i < lettersInWord.Length; i++) {
                SSAplhabets[i].text = lettersInWord[i].ToString();
            }
          
            SSCamera.SetActive(true);
        } else if(str=="closesharepopup") {
            SharePanel.gameObject.SetActive(false);
        } else if(str=="UPS") {
            Application.OpenURL("market://details?id=com.peltavia.UPS");
        } else if(str=="MonKi") {
            Application.OpenURL("market://details?id=com.peltavia.monkiworlddash");
        } else if(str=="BBP") {
            Application.OpenURL("market://details?id=com.peltavia.bigbusparking");
        }else if(str=="PE3D") {
            Application.OpenURL("market://details?id=com.peltavia.parkingevo");
        }
    }
    /// <summary>
    /// index is a picture number from the button. A picture at scale 1 zooms to 2.2 times near the
    /// centre over 0.2 seconds unless another is already zoomed; any other scale tweens it back to
    /// the saved position. Only one position is stored, so ZoomingOnePic keeps a second picture
    /// from zooming.
    /// </summary>
    void ZoomThisPics(string index) {
        int TmpIndex=int.Parse(index);
        if(HintPics[TmpIndex].transform.parent.localScale.x==1f) {
            if(!ZoomingOnePic) {
                ZoomedPicPosition=HintPics[TmpIndex].transform.parent.localPosition;
                HOTween.To(HintPics[TmpIndex].transform.parent,.2f,new TweenParms().Prop("localPosition",new Vector3(0f,.015f,-.1f)).Prop("localScale",new Vector3(2.2f,2.2f,2.2f)).Ease(EaseType.Linear));
                ZoomingOnePic=true;
            }
        } else {
            HOTween.To(HintPics[TmpIndex].transform.parent,.2f,new TweenParms().Prop("localPosition",ZoomedPicPosition).Prop("localScale",Vector3.one).Ease(EaseType.Linear));
            ZoomingOnePic=false;
        }
    }
    void UpdateCoins() {
        CoinsText.text=GameConstant.TotalCoins.ToString();
    }
    void Update() {
        // Escape loads the intro scene from any state, including with a popup open or a blink
        // running.
        if(Input.GetKeyDown(KeyCode.Escape)) {
            Application.LoadLevel("Intro");
        }
    }
}
