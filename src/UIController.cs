/*
 * Owns the UI windows and text fields and registers itself as the static instance. Start scales
 * the shop grid to the screen and fills best score, games played and gold from PlayerPrefs. Update
 * spins the ad button and opens ads after a short delay. It also maps Escape to the exit prompt on
 * the start screen, or to closing the shop. A pointer-down on this object either starts the game
 * or flips the car's direction. The remaining public methods are button handlers that forward to
 * GameManager or toggle windows and sound.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class UIController : MonoBehaviour, IPointerDownHandler
{	
	public static UIController instance; 
	
	
	public Transform UICamera;
	
	public Transform startWindows;
	public Transform gameWindows;
	public Transform restartWindows;
	public Transform scoringWindows;
	public Transform shopWindows;
	
	public Transform shopGrid;
	public Transform ADSButton;
	public Transform ExitWindows;
	
	public Text scoreUI;
	public Text maxscoreUI;
	public Text playedUI;
	public Text overscoreUI; 
	public Text overmaxScoreUI; 
	public Text goldNumUI; 
	public Text shiogoldNumUI; 
	public Image  muteButton;
	
	void Awake()
	{
		instance = this;
	}
	
	void Start()
	{
		// Sizes are designed for an 800×1280 screen and scaled per axis. On 400×640, cells become
		// 110×100 and spacing 10×10.
		shopGrid.GetComponent<GridLayoutGroup>().cellSize = new Vector2(220* (Screen.width / 800f), 200 * (Screen.height / 1280f) );
		shopGrid.GetComponent<GridLayoutGroup>().spacing = new Vector2(20* (Screen.width / 800f), 20* (Screen.height / 1280f));

		maxscoreUI.text = "BEST SCORE : " + PlayerPrefs.GetInt("maxscore");
		playedUI.text = "GAMES PLAYED : " +PlayerPrefs.GetInt("played");
		goldNumUI.text = PlayerPrefs.GetInt("goldNum").ToString();
		shiogoldNumUI.text = PlayerPrefs.GetInt("goldNum").ToString();
		// Saved so Update can pin the label in place while its parent spins.
		adspos = ADSButton.GetChild(0).transform.position;
	}
	
	float waitTime;
	Vector3 adspos;
	bool isWaiting = true;
	void Update()
	{
		if(ADSButton.gameObject.active)
		{
			// Spins the button 1° per frame about z. Resetting the child's rotation and position
			// each frame keeps the label upright and still.
			ADSButton.transform.eulerAngles+= Vector3.forward;
			ADSButton.GetChild(0).transform.eulerAngles = Vector3.zero;
			ADSButton.GetChild(0).transform.position = adspos;
		}
		if(isWaiting)
		{
			// After about 0.2 seconds this object's Image starts receiving raycasts, which
			// OnPointerDown needs. This happens once, because isWaiting is then cleared.
			if( waitTime > 0.2f )
			{
				GetComponent<Image>().raycastTarget = true;
				isWaiting = false;
				GameManager.OpenADS();
			}
			else
			{
				waitTime += Time.deltaTime;
			}
		} 
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape does nothing when both windows share the same state, for example during play.
			if(startWindows.gameObject.active && !shopWindows.gameObject.active )
			{
				ExitADS();
			}
			else if (!startWindows.gameObject.active && shopWindows.gameObject.active )
			{
				CloseShop();
			}
			
		}
	}
	
	public void OnPointerDown(PointerEventData eventData)
	{
		if (! GameController.instance.isStartGame)
		{
			SourceController.instance.audiosource.PlayOneShot(SourceController.instance.hit);
			GameController.instance.GameStart();
		}
		else if (! GameController.instance.isGameOver && Player.instance.speedUpTime <= 0)
		{
			Player.instance.Move();
		}
	}
	
	public void Evaluate()
	{
		GameManager.RateGame();
	}
	
	public void Share()
	{
		GameManager.ShareOther();
	}
	
	public void Rank()
	{
		GameManager.ShowLeaderboardsRequested( GameController.instance.maxscore ,1);
	}
	
	public void Achievement()
	{
		GameManager.ShowAchievementsRequested( GameController.instance.maxscore, GameController.instance.played,GameController.instance.gasoline,GameController.instance.speedUpGoldNum,GameController.instance.carNum );
	}
	
	public void OpenShop()
	{
		shopWindows.gameObject.SetActive(true); 
		startWindows.gameObject.SetActive(false);
	}
	
	public void CloseShop()
	{
		shopWindows.gameObject.SetActive(false); 
		startWindows.gameObject.SetActive(true);
	}
	
	void ExitADS()
	{
		// Passes Exit as a callback, so the confirm window opens only when GameManager invokes it.
		GameManager.ExitGame( Exit);
	}
	
	public void Exit()
	{
		ExitWindows.gameObject.SetActive(true);
	}
	
	public void IsExit(bool b)
	{
		if(b)
		{
			Application.Quit();
		}
		else
		{
			ExitWindows.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Static, so the mute state is kept by any later instance of this controller.
	/// </summary>
	static bool hasSource = true;
	public void Mute()
	{
		// Mutes both the effects source and the background music and swaps the button sprite to
		// match.
		if(hasSource)
		{
			SourceController.instance.audiosource.mute = true;
			BGM.instance.GetComponent<AudioSource>().mute = true;
			muteButton.sprite = ResManager.mute[1];
			hasSource = false;
		}
		else
		{
			SourceController.instance.audiosource.mute = false;
			BGM.instance.GetComponent<AudioSource>().mute = false;
			muteButton.sprite = ResManager.mute[0];
			hasSource = true;
		}
	}

	public void OpenLink()
	{
		Application.OpenURL("https://catalog.example/");
	}
}
