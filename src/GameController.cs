/*
 * Holds the run's score, currency and saved stats, and drives the game from start through game
 * over to a results screen. Setting score also raises the player's speed tier and builds up a
 * counter that recolours the path every 50 points. GameOver waits one second, then CanReStart
 * either offers a single continue or goes to Account, which every third time passes through
 * GameManager.GameOver before ADSAccount shows and saves the results. GameInterfaceImp.AddCoins
 * uses isaccount to decide between granting coins on the results screen and calling ReStart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class GameController : MonoBehaviour
{
  public static GameController instance;
  internal bool isStartGame;
  internal bool isGameOver;
  int _score;
  internal int score
  {
    get
    {
      return _score;
    }
    set
    {
      // The change is computed from the old _score, so it runs before the assignment. For example,
      // a coin taking score from 48 to 50 adds 2, and Update then triggers a recolour.
      changeColorScore += value - _score;
      // Tiers are checked from the highest down; below 100, normalspeed keeps its current value.
      if (value >= 400)
      {
        Player.instance.normalspeed = 1.4f;
      }
      else if (value >= 300)
      {
        Player.instance.normalspeed = 1.35f;
      }
      else if (value >= 200)
      {
        Player.instance.normalspeed = 1.2f;
      }
      else if (value >= 100)
      {
        Player.instance.normalspeed = 1.1f;
      }
      // During a boost the current speed is left alone, and only normalspeed is updated.
      if (Player.instance.speedUpTime <= 0)
      {
        Player.instance.speed = Player.instance.normalspeed;
      }
      _score = value;
      UIController.instance.scoreUI.text = value.ToString();
    }
  }
  internal int changeColorScore;
  internal int colorNum;
  internal int maxscore;
  internal int played;
  internal int goldNum;
  internal int gasoline;
  internal int speedUpGoldNum;
  internal int carNum;
  internal bool isaccount;
  internal static int playerNum;
  public Light worldlight;
  public Material wayMaterial;
  GameInterface gi;
  bool hasRestarted;
  internal Vector3 restartpos = Vector3.zero;
  /// <summary>
  /// Being static, this survives scene reloads. Starting at 2 makes the first Account call go
  /// through GameManager.GameOver.
  /// </summary>
  static int ADSNum = 2;
  internal int speedupindex = 25;
  // Use this for initialization
  void Awake()
  {
    instance = this;
    GameManager.SetPackage("com.example.ZigzagCarDriftt");
    if (gi == null)
    {
      gi = new GameInterfaceImp();
      //SetInterface注入
      gi.SetInterface(gi);
    }
    Goods.loadShop();
  }
  void Start()
  {
    // Builds the first path segment at a fixed position and hides its "Back" child.
    Transform way = Way.CreateWay(new Vector3(-3, 0, 4));
    way.FindChild("Back").gameObject.SetActive(false);
    // Resets the shared path material to the first palette colour, because IEChangeColor changes
    // it in place.
    wayMaterial.color = ResManager.wayMaterial[0].color;
    // GetInt returns 0 for missing keys, so a first run starts from zero.
    playerNum = PlayerPrefs.GetInt("playerNum");
    maxscore = PlayerPrefs.GetInt("maxscore");
    played = PlayerPrefs.GetInt("played");
    goldNum = PlayerPrefs.GetInt("goldNum");
    gasoline = PlayerPrefs.GetInt("gasoline");
    speedUpGoldNum = PlayerPrefs.GetInt("speeduoGoldNum");
  }

  // Update is called once per frame
  void Update()
  {
    if (!isStartGame && Input.GetMouseButtonDown(0))
    {
      SourceController.instance.audiosource.PlayOneShot(SourceController.instance.hit);
    }

    if (changeColorScore >= 50)
    {
      // Subtracting 50 instead of zeroing carries any excess forward, and at most one recolour
      // starts per frame.
      changeColorScore -= 50;
      ChangeColor();
    }
    if (Input.GetKeyDown(KeyCode.A))
    {
      goldNum += 500;
      TidyGold();
    }
    if (Input.GetKeyDown(KeyCode.Space))
    {
      Player.instance.speedUpTime = 5;
    }
    if (Input.GetKeyDown(KeyCode.S))
    {
      PlayerPrefs.DeleteAll();
    }
  }
  void ChangeColor()
  {
    // Rerolls until the index differs from the current one, so the colour always changes.
    while (true)
    {
      int num = Random.Range(0, ResManager.wayMaterial.Length);
      if (num != colorNum)
      {
        colorNum = num;
        StartCoroutine(IEChangeColor(colorNum));
        break;
      }
    }
  }
  IEnumerator IEChangeColor(int index)
  {
    // The difference is applied in 75 equal steps, one per frame, so the material reaches the
    // target colour after 75 frames.
    Color cc = ResManager.wayMaterial[index].color - wayMaterial.color;
    int i = 0;
    while (true)
    {
      i++;
      wayMaterial.color += cc / 75;
      if (i == 75)
      {
        break;
      }
      yield return 0;
    }
  }
  public void GameStart()
  {
    // The play count is saved as soon as a run starts.
    played++;
    PlayerPrefs.SetInt("played", played);
    instance.isStartGame = true;
    UIController.instance.startWindows.gameObject.SetActive(false);
    UIController.instance.gameWindows.gameObject.SetActive(true);
    Player.instance.pixelSmoke1.enableEmission = true;
    Player.instance.pixelSmoke2.enableEmission = true;
    GameManager.CloseADS();
  }
  public void GameOver()
  {
    SourceController.instance.audiosource.PlayOneShot(SourceController.instance.gameOver);
    instance.isGameOver = true;
    Player.instance.pixelSmoke1.enableEmission = false;
    Player.instance.pixelSmoke2.enableEmission = false;
    StartCoroutine("IEGameOver");
  }
  IEnumerator IEGameOver()
  {
    yield return new WaitForSeconds(1);
    GameManager.OpenADS();
    CanReStart();
  }
  void CanReStart()
  {
    // A continue is offered only when reward ads are available, none has been used in this scene,
    // and restartpos has been moved off its zero starting value.
    if (AdsManager.HasRewardAds() && !hasRestarted && restartpos.x != 0)
    {
      UIController.instance.restartWindows.gameObject.SetActive(true);
    }
    else
    {
      Account();
    }
  }

  public void WhetherReStart(bool b)
  {
    UIController.instance.restartWindows.gameObject.SetActive(false);
    if (b)
    {
      GameManager.GetFreeCoint();
    }
    else
    {
      // Declining the continue goes straight to the results.
      Account();
    }
  }

  internal void ReStart()
  {
    isStartGame = false;
    isGameOver = false;
    // Setting hasRestarted blocks a second continue in the same scene.
    hasRestarted = true;
    Player.instance.GetComponent<BoxCollider>().enabled = true;
    Player.instance.GetComponent<Rigidbody>().velocity = Vector3.zero;
    // Direction comes from the first two path segments: forward means yaw 180, and anything else
    // means yaw 90.
    Player.instance.movedir = Way.waylist[1].transform.position - Way.waylist[0].transform.position;
    if (Player.instance.movedir == Vector3.forward)
    {
      Player.instance.transform.eulerAngles = new Vector3(0, 180, 0);
    }
    else
    {
      Player.instance.transform.eulerAngles = new Vector3(0, 90, 0);
    }
    Player.instance.transform.position = restartpos;
    GameManager.CloseADS();
  }

  void Account()
  {
    // The cycle runs 2 → GameOver and reset to 0, then 0 → 1, then 1 → 2, then 2 → GameOver again.
    // So the first game over and every third one after it go through GameManager.GameOver with
    // ADSAccount as the callback.
    if (ADSNum == 2)
    {
      GameManager.GameOver(ADSAccount);
      ADSNum = 0;
    }
    else
    {
      ADSNum++;
      ADSAccount();
    }
  }

  void ADSAccount()
  {
    // With isaccount true, AddCoins grants coins instead of restarting.
    isaccount = true;
    if (AdsManager.HasRewardAds())
    {
      UIController.instance.ADSButton.gameObject.SetActive(true);
    }
    UIController.instance.gameWindows.gameObject.SetActive(false);
    UIController.instance.overscoreUI.text = "Score: " + score;
    // The stored best is displayed before it is updated below, so a new record shows the previous
    // best here.
    UIController.instance.overmaxScoreUI.text = PlayerPrefs.GetInt("maxscore").ToString();
    TidyGold();
    UIController.instance.scoringWindows.gameObject.SetActive(true);
    if (score > PlayerPrefs.GetInt("maxscore"))
    {
      maxscore = score;
      PlayerPrefs.SetInt("maxscore", maxscore);
    }
    if (gasoline > PlayerPrefs.GetInt("gasoline"))
    {
      // Gasoline is saved only when it exceeds the stored value.
      PlayerPrefs.SetInt("gasoline", gasoline);
    }
    PlayerPrefs.SetInt("speeduoGoldNum", speedUpGoldNum);
  }

  // Saves the gold and shows it on the start, scoring and shop screens.
  internal void TidyGold()
  {
    PlayerPrefs.SetInt("goldNum", goldNum);
    UIController.instance.goldNumUI.text = goldNum.ToString();
    UIController.instance.shiogoldNumUI.text = goldNum.ToString();
  }

  public void LastGame()
  {
    // The static path lists would outlive the reload, so they are cleared first.
    Way.waylist.Clear();
    Way.dswaylist.Clear();
    SceneManager.LoadScene(0);
  }
}

class GameInterfaceImp : GameInterface
{
  public override void AddCoins(int coins)
  {
    // isaccount is set only in ADSAccount, so before the results screen this branch restarts the
    // run.
    if (GameController.instance.isaccount)
    {
      GameController.instance.goldNum += coins;
      GameController.instance.TidyGold();
      UIController.instance.ADSButton.gameObject.SetActive(false);
    }
    else
    {
      GameController.instance.ReStart();
    }
  }
}
