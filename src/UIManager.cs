/*
 * Runs the game's menus and its saved economy from one object that survives scene loads. Menu
 * buttons call its handlers, which play a click sound, switch panel GameObjects on or off, and
 * read or write cash and ownership flags in PlayerPrefs. Car and environment selection work the
 * same way: an owned item (flag 1) is selected or loaded, an unowned one is bought if the cash
 * covers it, and otherwise the advert panel opens. After a purchase, the Set*Prices methods rescan
 * the tagged UI items to refresh price badges and cash labels. In play, it shows the pause,
 * resurrect and game-over panels, adds the run score to cash on game over, and revives the player
 * after a rewarded video finishes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


using UnityEngine.Advertisements;

public class UIManager : MonoBehaviour
{
  /// <summary>
  /// Panels are switched with SetActive, so each one must be assigned in the Inspector before its
  /// handler runs.
  /// </summary>
  public GameObject _MainMenu,
                    _CarSelectionMenu,
                    _ResurrectMenu,
                    _EnvironmentSelectionMenu,
                    _Loading,
                    _PauseMenu,
                    _GameOverMenu,
                    moreGamesWindow,
                    _AdvertMenu,
                    _SettingScreen;

  public Text  CarSelectionCashText,
               EnvironmentSelectionCashText,
               AdvertCashText;


  /// <summary>
  /// Only the first instance to run Start sets this, so Instance returns null until then.
  /// </summary>
  static UIManager _instance;
  public int  score;

  /// <summary>
  /// These use the same zero-based index as the "Car:" and "Environment:" keys. An index past the
  /// end of the array throws during selection and price display.
  /// </summary>
  public int[] CarPrices, EnvironmentPrices;

  // Use this for initialization
  void Start ()
  {
    // Initialize the Advertising system
    Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", false);

    AdmobPlugin.CreateInterstitial
      ("YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID", false);

    // Any UIManager that reaches Start after the first one destroys itself, so only one stays
    // alive.
    if(_instance == null)
    {
      _instance     = this;

      // This runs only on first launch. It gives 300 starting cash and marks car 0 and environment
      // 0 as owned, so one of each is always selectable.
      if(! PlayerPrefs.HasKey("_Cash"))
      {
        // The player doesn't have _Cash yet
        PlayerPrefs.SetInt("_Cash", 300);
        PlayerPrefs.SetInt("Car:0", 1);
        PlayerPrefs.SetInt("Environment:0", 1);
        PlayerPrefs.Save();
      }

      // Stops the device from dimming or sleeping while the game runs.
      Screen.sleepTimeout = SleepTimeout.NeverSleep;

      AudioManager.Instance.PlayMenuBG();

      // Keep this instance on the next scenes
      DontDestroyOnLoad (this.gameObject);
    }
    else
    {
      // Destroy the duplicate instance
      DestroyImmediate (this.gameObject);
    }
  }

  public static UIManager Instance
  {
    get
    {
      return _instance;
    }
  }

  // [== MENU ==]

  public void OnPlayClick ()
  {
    SetCashLabels();

    // Show the Car selection
    _CarSelectionMenu.SetActive(true);
    // This runs after the panel is turned on because FindGameObjectsWithTag finds only active
    // objects.
    SetCarPrices ();

    AudioManager.Instance.ButtonClickSound();
  }

  public void OnSettingsClick()
  {
    // Show the Settings
    _SettingScreen.SetActive(true);

    AudioManager.Instance.ButtonClickSound();
  }

  public void OnAdvertMoreClick ()
  {
    AudioManager.Instance.ButtonClickSound();

    if (Advertisement.IsReady ())
    {
      Advertisement.Show ();
      
      PlayerPrefs.SetInt ("_Cash", PlayerPrefs.GetInt ("_Cash", 0));
      PlayerPrefs.Save ();
      
      SetCashLabels ();
    }
  }

  public void OnRateUSClick ()
  {
    AudioManager.Instance.ButtonClickSound();

    // Open market app
    Application.OpenURL ("market://dev?id=belmeRio");
  }
  
  public void YuksekSkorlar()
  {
    AudioManager.Instance.ButtonClickSound ();
  }

  public void OnGiftClick()
  {
    AudioManager.Instance.ButtonClickSound();

    PlayerPrefs.SetInt ("_Cash", PlayerPrefs.GetInt ("_Cash", 0));
    PlayerPrefs.Save ();
    
    SetCashLabels ();

    // Show Video for gift
    AdsManager.Instance.ShowRewardedVideoAds ();
 }

  public void OnFreeGames()
  {
    AudioManager.Instance.ButtonClickSound();

    // Open market app
    Application.OpenURL("market://dev?id=belmeRio");
  }

  // [== SETTINGS ==]

  public void OnSettingsSelection (int index)
  {
    AudioManager.Instance.ButtonClickSound();

    // Index 1 turns gyro off (IsGyro 0), and any other index turns it on.
    if(index == 1)
    {
      PlayerPrefs.SetInt ("IsGyro", 0);
    }
    else
    {
      PlayerPrefs.SetInt ("IsGyro", 1);
    }
    
    PlayerPrefs.Save ();

    // Closes the settings panel, which plays a second click sound.
    SettingCloseButton();
  }
  
  // [== CAR SELECTION ==]

  public void OnCarSelection (int index)
  {
    AudioManager.Instance.ButtonClickSound();

    // Check if player already bought category
    if(PlayerPrefs.GetInt ("Car:" + index, 0) == 1)
    {
      // Car is already bought, select it
      PlayerPrefs.SetInt ("SelectedCar:", index);
      // The key "SelectedCar:" keeps its trailing colon, so code that reads it must use the same
      // spelling.
      PlayerPrefs.Save ();

      // Show Environment selection
      _CarSelectionMenu.SetActive (false);
      _EnvironmentSelectionMenu.SetActive (true);

      // This runs after the panel is turned on so the tagged environment items can be found.
      SetEnvironmentPrices ();
    }
    else
    {
      // Car is not bought yet, check if the player has enough _Cash
      if(PlayerPrefs.GetInt ("_Cash", 0) >= CarPrices [index])
      {
        // Subtract car price
        PlayerPrefs.SetInt ("_Cash", PlayerPrefs.GetInt ("_Cash", 0) - CarPrices [index]);
        
        // Car is bought but not selected
        PlayerPrefs.SetInt ("Car:" + index, 1);
        PlayerPrefs.Save ();
        
        // Update prices and set Car as bought
        SetCarPrices ();
      }
      else
      {
        // If the cash is too low, nothing changes and the advert panel opens.
        _AdvertMenu.SetActive (true);
      }
    }
  }

  // [== ENVIRONMENT SELECTION ==]

  public void OnEnvironmentSelection(int index)
  {
    // The interstitial shows on every environment click, whether the click loads, buys, or fails
    // to buy.
    AdmobPlugin.ShowInterstitial ();

    AudioManager.Instance.ButtonClickSound ();

    // Check if player already bought category
    if (PlayerPrefs.GetInt ("Environment:" + index, 0) == 1)
    {
      // Environment is already bought, load it
      
      // Hide Environment selection
      _EnvironmentSelectionMenu.SetActive (false);
      _MainMenu.SetActive (false);
      _Loading.SetActive (true);

      // Load level with index + 2 on build settings
      // This is done because build settings has diff scenes order
      SceneManager.LoadScene (index + 2);
      
      AudioManager.Instance.StopBG();
    }
    else
    {
      // Environment is not bought yet, check if the player has enough _Cash
      if (PlayerPrefs.GetInt ("_Cash", 0) >= EnvironmentPrices [index])
      {
        // Subtract environment price
        PlayerPrefs.SetInt ("_Cash", PlayerPrefs.GetInt ("_Cash", 0) - EnvironmentPrices [index]);
        
        // Environment is bought but not selected
        PlayerPrefs.SetInt ("Environment:" + index, 1);
        PlayerPrefs.Save ();
        
        // Update prices and set Environment as bought
        SetEnvironmentPrices ();
      }
      else
      {
        _AdvertMenu.SetActive (true);
      }
    }
  }

  // [== LEVEL HANDLING ==]

  public void HideLoading ()
  {
    _Loading.SetActive (false);
  }
  
  public void OnMainMenuClick ()
  {
    AudioManager.Instance.ButtonClickSound ();
    AudioManager.Instance.PlayMenuBG ();

    _GameOverMenu.SetActive (false);
    _PauseMenu.SetActive (false);
    _MainMenu.SetActive (true);
    
    // Scene 0 is the first scene in build order, and the panels above are hidden before it loads.
    SceneManager.LoadScene (0);
    // Sets normal time flow again, in case the pause menu left the game frozen.
    Time.timeScale = 1;
  }

  public void OnResumeClick()
  {
    AudioManager.Instance.ButtonClickSound();

    // Resuming goes through the VehicleManager's pause handler on the object named "Controller".
    GameObject.Find ("Controller").GetComponent<EVP.VehicleManager> ().OnPauseClick ();
  }

  public void ShowPauseMenu ()
  {
    _PauseMenu.SetActive (true);
  }

  public void HidePauseMenu()
  {
    _PauseMenu.SetActive (false);
  }

    public void skoruisle()
    {
    }

  public void ShowGameOverMenu()
  {
        AdmobPlugin.ShowInterstitial();
    // Show "Game Over Menu"
    PlayerPrefs.SetInt("_Cash", PlayerPrefs.GetInt("_Cash", 0) + score);
    PlayerPrefs.Save();
    
    SetCashLabels();

  score  = 0;

    Debug.Log("UIManager.Instance.score = (int)"); 
    _GameOverMenu.SetActive(true);
  }

  public void ShowResurrectMenu()
  {
    // Stops the game while the resurrect offer is on screen.
    GameObject.Find("Controller").GetComponent<GameController>().isGameRunning = false;
    _ResurrectMenu.SetActive(true);
  }

  public void HideGameOverMenu()
  {
    _GameOverMenu.SetActive (false);
  }

  public void SetCarPrices()
  {
    GameObject[] Menu_Cars = GameObject.FindGameObjectsWithTag ("CarUI");

    foreach (GameObject Car in Menu_Cars)
    {
      // The fifth character of the object name is read as a one-based digit. A '3' there gives
      // index 2, so only indices 0 to 8 can be reached.
      int Index = int.Parse (Car.name.Substring (4, 1)) - 1;

      if (PlayerPrefs.GetInt ("Car:" + Index, 0) == 1)
      {
        // An owned item hides its price badge.
        Car.transform.FindChild ("Image").gameObject.SetActive (false);
      }
      else
      {
        Car.transform.FindChild ("Image").gameObject.SetActive (true);
        // An unowned item shows its badge with the price from the matching array entry.
        Car.transform.FindChild ("Image").GetComponentInChildren<Text> ().text = "" + CarPrices [Index];
      }
    }
    SetCashLabels ();
  }

  public void SetEnvironmentPrices()
  {
    GameObject[] Menu_Environments = GameObject.FindGameObjectsWithTag ("EnvUI");
    
    foreach (GameObject Environment in Menu_Environments)
    {
      int Index = int.Parse (Environment.name.Substring (4, 1)) - 1;

      Debug.Log("Index : " + Index);
      
      if (PlayerPrefs.GetInt ("Environment:" + Index, 0) == 1)
      {
        Environment.transform.FindChild ("Image").gameObject.SetActive (false);
      }
      else
      {
        Environment.transform.FindChild ("Image").gameObject.SetActive (true);
        Environment.transform.FindChild ("Image").GetComponentInChildren<Text> ().text = "" + EnvironmentPrices [Index];
      }
    }
    SetCashLabels ();
  }
  
  public void SetCashLabels ()
  {
    // All three labels show the same saved cash value.
    AdvertCashText.text               = "" + PlayerPrefs.GetInt ("_Cash", 0);
    CarSelectionCashText.text         = "" + PlayerPrefs.GetInt ("_Cash", 0);
    EnvironmentSelectionCashText.text = "" + PlayerPrefs.GetInt ("_Cash", 0);
  }

  public void AdvertCloseButton ()
  {
    AudioManager.Instance.ButtonClickSound();

    // Hide the Advert
    _AdvertMenu.SetActive (false);
  }

  public void SettingCloseButton()
  {
    AudioManager.Instance.ButtonClickSound();
    
    // Hide the Setting
    _SettingScreen.SetActive(false);
  }

  public void CarSelectionCloseButton ()
  {
    AudioManager.Instance.ButtonClickSound();
    
    // Go back to Main Menu
    _CarSelectionMenu.SetActive (false);
  }

  public void EnvironmentSelectionCloseButton ()
  {
    AudioManager.Instance.ButtonClickSound();

    // Go back to Car Selection
    _EnvironmentSelectionMenu.SetActive (false);
  }


// Reklam ile oyunu devam ettirme.............

  public void OnShowVideo()
  {
    // Only this video passes a result callback, so only its outcome can trigger the revive.
    var options = new ShowOptions { resultCallback = AdCallbackhandler };
    if (Advertisement.IsReady())
    {
      Advertisement.Show(options);
    }
  }

  void AdCallbackhandler(ShowResult result)
  {
    switch (result)
    {
      case ShowResult.Finished:
        Debug.Log("Ad Finished. Rewarding player...");

        // A finished video revives the player in place. A skipped or failed video leaves the
        // resurrect panel open.
        RestartNow();

        break;

      case ShowResult.Skipped:

        Debug.Log("Ad skipped. Son, I am dissapointed in you");

        break;

      case ShowResult.Failed:

        Debug.Log("I swear this has never happened to me before");

        break;
    }
  }

  public void OnGameOverClick()
  {
    AudioManager.Instance.ButtonClickSound();

    _ResurrectMenu.SetActive(false);

    // Declining the revive closes the resurrect panel and goes to game over, where the score is
    // added to cash.
    ShowGameOverMenu();

  }

  public void RestartNow()
  {
    // Moves the player back to x = 0 and keeps its current y and z.
    GameObject.FindGameObjectWithTag("Player").transform.position = new Vector3(0, GameObject.FindGameObjectWithTag("Player").transform.position.y, GameObject.FindGameObjectWithTag("Player").transform.position.z);

    // Clears any rotation, such as a flipped car, before play goes on.
    GameObject.FindGameObjectWithTag("Player").transform.rotation = Quaternion.identity;

    GameObject.FindGameObjectWithTag("Player").GetComponent<EVP.VehicleDamage>().Repair();


    // Restarts play, which was stopped in ShowResurrectMenu.
    GameObject.Find("Controller").GetComponent<GameController>().isGameRunning = true;

    _ResurrectMenu.SetActive(false);
  }
}
