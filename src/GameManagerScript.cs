/*
 * Runs one level of the game. Awake reads the saved level and tints the progress UI. Start button
 * launches two coroutines: StartPooling sets each obstacle pool's counts for the level and enables
 * the pools and stones, while StartProgress advances a timed bar whose end calls LevelComplet.
 * Collisions reported through Action_GameOver cost hearts or end the run, and revive, powers and
 * shop purchases are UI callbacks. Level, coins, power charges and best progress all live in
 * PlayerPrefs, and the UI is re-read from there after each change. Restarting and advancing both
 * reload the scene, which runs Awake again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class GameManagerScript : MonoBehaviour {
	/// <summary>
	/// Its startGame flag is set true when play starts or resumes and false on game over and level
	/// completion.
	/// </summary>
	public PlayManagerScript playManagerScript;
	public GameObject Player;
	public GameObject FinalPlayer;
	public Image Progress, PrvProgress;
	public Text txt_ProgressPer,txt_PrvProgressPer;

	public Text txt_CurrentLevel;
	public Text txt_NextLevel;
	/// <summary>
	/// Each marker moves right by one hundredth of ProgressDistance per percent step.
	/// </summary>
	public Transform PerLable,prvTag;

	public Transform ProgressPos1,ProgressPos2;
	/// <summary>
	/// Set in Start; the total distance the markers travel from 0 to 100 percent.
	/// </summary>
	float ProgressDistance;

	//Speel Spawn Optimization
	public PoolObject[] poolobjs;

	[Header("UI Screen")]
	public GameObject MainScreen;
	public GameObject GameOverScreen;
	public GameObject ReviveScreen;
	public GameObject LevelCompletScreen;
	public GameObject ShopScreen;
	public Text txt_strenth, txt_invisible, txt_speed;


	/// <summary>
	/// Assigned in Start only if still null, so the first manager to start keeps it; CoinReciced
	/// and PowerReciced read their clips through it.
	/// </summary>
	public static GameManagerScript _instance;

	public Text txt_Coins,txt_TimerForInvisible;
	public Button ButtonStrenth,Buttoninvisible,ButtonSpeed,ButtonThunderPurchase, ButtoninvisiblePurchase, ButtonStrentPurchase,BtnReviveCoinPurchase;
	/// <summary>
	/// Indexed by NumberOfHearts after it is decremented, so hearts disappear from the highest
	/// index down.
	/// </summary>
	public GameObject[] Hearts;
	/// <summary>
	/// Shown at scale 10 during the revive countdown and tweened from 0 to 25 by AreaBlast.
	/// </summary>
	public Transform BlastPower;
	public Sprite[] Trees;
	public Sprite currentTree;
	public StoneObstacleManager stonManager;
	public ScreenAnimationScript screenAnimation;

	//Color of Progress
	public Image tag, Border;
	/// <summary>
	/// Must hold at least one colour, since LevelManager takes the level modulo its length.
	/// </summary>
	public Color[] ColorOfPogress;


	public GameObject reviveTimer;

	[Header("Sounds")]
	public AudioClip ButtonClickClip;
	public AudioClip ShopBuyButtonClip;
	public AudioClip LevelCompletClip;
	public AudioClip LevelFailClip;
	public AudioClip DirectionChangeClip; 
	public AudioClip invisiblePowerStartClip;
	public AudioClip touchCoinClip;
	public AudioClip touchPowerClip;
	public AudioClip CollideWithObstacle;
	public AudioClip tunderPowerStartClip;
	/// <summary>
	/// AreaBlast swaps thunderPower to each of these in turn, 0.045 s apart.
	/// </summary>
	public Sprite[] ThunderPowerSprites;
	public SpriteRenderer thunderPower; 

	public ParticleSystem levelCompletParticle;

	/// <summary>
	/// Loaded in Awake; LevelComplet raises only the stored value, so this field changes on the
	/// next scene load.
	/// </summary>
	public int CurrentLeval;



	public GameObject startGameButtonGO;
	public GameObject gameOverGO;

	/// <summary>
	/// Seconds for the bar to go from 0 to 100 percent; each step waits LevelTime / 100, here 0.6
	/// s.
	/// </summary>
	private float LevelTime = 60.0f;
	//Level Manager
	public string RateUsUrl;
	public bool isGameOver;
	public bool isLevelComplet;
	/// <summary>
	/// Gates StartProgress: while false the bar holds its current percent. Set on start and after
	/// revive, cleared on game over.
	/// </summary>
	public bool isProgressStart;
	/// <summary>
	/// True only during the 10-second invisible power; hits then cost no heart and end nothing
	/// unless the object's name starts with NW.
	/// </summary>
	private bool isInvisiblePower;
	/// <summary>
	/// Starts at 0, so until the strength power is used the first ordinary hit ends the run.
	/// </summary>
	private int NumberOfHearts;

	/// <summary>
	/// Awake runs before any Start in the scene, so the level and UI colours are ready before play
	/// begins.
	/// </summary>
	void Awake(){
		LevelManager ();
	}

	void LevelManager () {
		// A missing key means a first run, which begins at level 1.
		if (PlayerPrefs.HasKey ("CurrentLevel")) {
		} else {
			PlayerPrefs.SetInt ("CurrentLevel", 1);
		}


		CurrentLeval = PlayerPrefs.GetInt ("CurrentLevel");
		//To Display UI level
		txt_CurrentLevel.text = "" + CurrentLeval;
		// ColorOfPogress is indexed by the level itself, and cycles once the level passes its end.
		Progress.color = ColorOfPogress [CurrentLeval % ColorOfPogress.Length];
		tag.color = ColorOfPogress [CurrentLeval % ColorOfPogress.Length];
		Border.color = ColorOfPogress [CurrentLeval % ColorOfPogress.Length];
		txt_NextLevel.text = "" + (CurrentLeval + 1);

	}

	// Use this for initialization
	void Start () {
		Debug.Log ("Dist : " + ProgressPos2.position.x * 2);
		// Twice ProgressPos2's world x; with x = 2.5 the markers travel 5 units, 0.05 per percent.
		ProgressDistance = ProgressPos2.position.x * 2;
		if (PlayerPrefs.HasKey ("CurrentLevel")) {
		} else {
			PlayerPrefs.SetInt ("CurrentLevel", 1);
		}

		// Left untouched when the key is missing; the CoinReciced(0, false) call below writes the
		// text anyway, reading 0.
		if (PlayerPrefs.HasKey ("Coins")) {
			txt_Coins.text = "" + PlayerPrefs.GetInt ("Coins");
		}


		if (_instance == null) {
			_instance = this;
		}



		// Levels beyond the last Trees index wrap by modulo 7, others take Trees[level - 1]: with
		// 7 sprites, level 3 and level 9 both take Trees[2], and level 7 takes Trees[0].
		if (CurrentLeval > Trees.Length-1) {
			currentTree = Trees [CurrentLeval % 7];
		} else {
			if (CurrentLeval == 0) {
				CurrentLeval = 1;
			}
			currentTree = Trees [CurrentLeval-1];
		}

		// Runs after currentTree has been chosen.
		for (int i = 0; i < poolobjs.Length; i++) {
			poolobjs [i].setTree ();
		}
			
		PowerActive ();
		// A zero amount with no sound only refreshes the coin text and the purchase buttons.
		CoinReciced (0,false);
	}



	public void Action_RestartGame () {
		SoundManager.instance.PlayButtonSound ();
		Application.LoadLevel (Application.loadedLevelName);
	}

	public void Action_StartGame () {
		SoundManager.instance.PlayButtonSound ();

		// Turns on the player's first child as play begins.
		Player.transform.GetChild (0).gameObject.SetActive (true);

		playManagerScript.startGame = true;
		MainScreen.SetActive (false);
		StartCoroutine (StartProgress ());
		StartCoroutine (StartPooling ());
		// Set after the coroutines start; both wait 0.1 s first, so the flag is already true when
		// they reach their main work.
		isProgressStart = true;
	}


	/// <summary>
	/// Per-level table: each pool gets 5 coins, 1 power and level + 6 obstacles (7 at level 1 up to
	/// 16 at level 10 and above). Pools 1 and 2 start first and pool 0 half a second later.
	/// </summary>
	IEnumerator StartPooling () {
		yield return new WaitForSeconds (0.1f);
		if (CurrentLeval == 1) {
			poolobjs [1].NumberofCoins = 5;
			poolobjs [1].NumberOfObstacles = 7;
			poolobjs [1].NumberofPower = 1;
			poolobjs [2].NumberofCoins = 5;
			poolobjs [2].NumberOfObstacles = 7;
			poolobjs [2].NumberofPower = 1;
			poolobjs [1].gameObject.SetActive (true);
			poolobjs [2].gameObject.SetActive (true);

			yield return new WaitForSeconds (0.5f);
			poolobjs [0].NumberofCoins = 5;
			poolobjs [0].NumberOfObstacles = 7;
			poolobjs [0].NumberofPower = 1;
			poolobjs [0].gameObject.SetActive (true);
			// Levels 1 to 7 use one stone, with the interval falling 20, 18, 16, 15, 14, 13, 12.
			stonManager.numberOfStoneGenrate = 1;
			stonManager.TimeForStone = 20;
		} else if (CurrentLeval == 2) {
			poolobjs [1].NumberofCoins = 5;
			poolobjs [1].NumberOfObstacles = 8;
			poolobjs [1].NumberofPower = 1;
			poolobjs [2].NumberofCoins = 5;
			poolobjs [2].NumberOfObstacles = 8;
			poolobjs [2].NumberofPower = 1;
			poolobjs [1].gameObject.SetActive (true);
			poolobjs [2].gameObject.SetActive (true);

			yield return new WaitForSeconds (0.5f);
			poolobjs [0].NumberofCoins = 5;
			poolobjs [0].NumberOfObstacles = 8;
			poolobjs [0].NumberofPower = 1;
			poolobjs [0].gameObject.SetActive (true);
			stonManager.numberOfStoneGenrate = 1;
			stonManager.TimeForStone = 18;
		} 
		else if (CurrentLeval == 3) {
			poolobjs [1].NumberofCoins = 5;
			poolobjs [1].NumberOfObstacles = 9;
			poolobjs [1].NumberofPower = 1;
			poolobjs [2].NumberofCoins = 5;
			poolobjs [2].NumberOfObstacles = 9;
			poolobjs [2].NumberofPower = 1;
			poolobjs [1].gameObject.SetActive (true);
			poolobjs [2].gameObject.SetActive (true);

			yield return new WaitForSeconds (0.5f);
			poolobjs [0].NumberofCoins = 5;
			poolobjs [0].NumberOfObstacles = 9;
			poolobjs [0].NumberofPower = 1;
			poolobjs [0].gameObject.SetActive (true);
			stonManager.numberOfStoneGenrate = 1;
			stonManager.TimeForStone = 16;
		} 
		else if (CurrentLeval == 4) {
			poolobjs [1].NumberofCoins = 5;
			poolobjs [1].NumberOfObstacles = 10;
			poolobjs [1].NumberofPower = 1;
			poolobjs [2].NumberofCoins = 5;
			poolobjs [2].NumberOfObstacles = 10;
			poolobjs [2].NumberofPower = 1;
			poolobjs [1].gameObject.SetActive (true);
			poolobjs [2].gameObject.SetActive (true);

			yield return new WaitForSeconds (0.5f);
			poolobjs [0].NumberofCoins = 5;
			poolobjs [0].NumberOfObstacles = 10;
			poolobjs [0].NumberofPower = 1;
			poolobjs [0].gameObject.SetActive (true);
			stonManager.numberOfStoneGenrate = 1;
			stonManager.TimeForStone = 15;
		}
		else if (CurrentLeval == 5) {
			poolobjs [1].NumberofCoins = 5;
			poolobjs [1].NumberOfObstacles = 11;
			poolobjs [1].NumberofPower = 1;
			poolobjs [2].NumberofCoins = 5;
			poolobjs [2].NumberOfObstacles = 11;
			poolobjs [2].NumberofPower = 1;
			poolobjs [1].gameObject.SetActive (true);
			poolobjs [2].gameObject.SetActive (true);

			yield return new WaitForSeconds (0.5f);
			poolobjs [0].NumberofCoins = 5;
			poolobjs [0].NumberOfObstacles = 11;
			poolobjs [0].NumberofPower = 1;
			poolobjs [0].gameObject.SetActive (true);
			stonManager.numberOfStoneGenrate = 1;
			stonManager.TimeForStone = 14;
		}
		else if (CurrentLeval == 6) {
			poolobjs [1].NumberofCoins = 5;
			poolobjs [1].NumberOfObstacles = 12;
			poolobjs [1].NumberofPower = 1;
			poolobjs [2].NumberofCoins = 5;
			poolobjs [2].NumberOfObstacles = 12;
			poolobjs [2].NumberofPower = 1;
			poolobjs [1].gameObject.SetActive (true);
			poolobjs [2].gameObject.SetActive (true);

			yield return new WaitForSeconds (0.5f);
			poolobjs [0].NumberofCoins = 5;
			poolobjs [0].NumberOfObstacles = 12;
			poolobjs [0].NumberofPower = 1;
			poolobjs [0].gameObject.SetActive (true);
			stonManager.numberOfStoneGenrate = 1;
			stonManager.TimeForStone = 13;
		}
		else if (CurrentLeval == 7) {
			poolobjs [1].NumberofCoins = 5;
			poolobjs [1].NumberOfObstacles = 13;
			poolobjs [1].NumberofPower = 1;
			poolobjs [2].NumberofCoins = 5;
			poolobjs [2].NumberOfObstacles = 13;
			poolobjs [2].NumberofPower = 1;
			poolobjs [1].gameObject.SetActive (true);
			poolobjs [2].gameObject.SetActive (true);

			yield return new WaitForSeconds (0.5f);
			poolobjs [0].NumberofCoins = 5;
			poolobjs [0].NumberOfObstacles = 13;
			poolobjs [0].NumberofPower = 1;
			poolobjs [0].gameObject.SetActive (true);
			stonManager.numberOfStoneGenrate = 1;
			stonManager.TimeForStone = 12;
		}
		else if (CurrentLeval == 8) {
			poolobjs [1].NumberofCoins = 5;
			poolobjs [1].NumberOfObstacles = 14;
			poolobjs [1].NumberofPower = 1;
			poolobjs [2].NumberofCoins = 5;
			poolobjs [2].NumberOfObstacles = 14;
			poolobjs [2].NumberofPower = 1;
			poolobjs [1].gameObject.SetActive (true);
			poolobjs [2].gameObject.SetActive (true);

			yield return new WaitForSeconds (0.5f);
			poolobjs [0].NumberofCoins = 5;
			poolobjs [0].NumberOfObstacles = 14;
			poolobjs [0].NumberofPower = 1;
			poolobjs [0].gameObject.SetActive (true);
			// From level 8 two stones are generated, with the interval back at 15, then 14, then
			// 12 from level 10 on.
			stonManager.numberOfStoneGenrate = 2;
			stonManager.TimeForStone = 15;
		}
		else if (CurrentLeval == 9) {
			poolobjs [1].NumberofCoins = 5;
			poolobjs [1].NumberOfObstacles = 15;
			poolobjs [1].NumberofPower = 1;
			poolobjs [2].NumberofCoins = 5;
			poolobjs [2].NumberOfObstacles = 15;
			poolobjs [2].NumberofPower = 1;
			poolobjs [1].gameObject.SetActive (true);
			poolobjs [2].gameObject.SetActive (true);

			yield return new WaitForSeconds (0.5f);
			poolobjs [0].NumberofCoins = 5;
			poolobjs [0].NumberOfObstacles = 15;
			poolobjs [0].NumberofPower = 1;
			poolobjs [0].gameObject.SetActive (true);
			stonManager.numberOfStoneGenrate = 2;
			stonManager.TimeForStone = 14;
		}
		else if (CurrentLeval >= 10) {
			poolobjs [1].NumberofCoins = 5;
			poolobjs [1].NumberOfObstacles = 16;
			poolobjs [1].NumberofPower = 1;
			poolobjs [2].NumberofCoins = 5;
			poolobjs [2].NumberOfObstacles = 16;
			poolobjs [2].NumberofPower = 1;
			poolobjs [1].gameObject.SetActive (true);
			poolobjs [2].gameObject.SetActive (true);

			yield return new WaitForSeconds (0.5f);
			poolobjs [0].NumberofCoins = 5;
			poolobjs [0].NumberOfObstacles = 16;
			poolobjs [0].NumberofPower = 1;
			poolobjs [0].gameObject.SetActive (true);
			stonManager.numberOfStoneGenrate = 2;
			stonManager.TimeForStone = 12;
		}
		// Runs after whichever branch matched, or with the stone manager's existing settings if
		// none did.
		stonManager.StoneInvoker ();
	}

	/// <summary>
	/// Only logs and plays the click sound.
	/// </summary>
	public void Action_Share () {
		Debug.Log ("Share Button");
		SoundManager.instance.PlayButtonSound ();
	}

	public void Action_Sound () {
		Debug.Log ("Sound Button");
		SoundManager.instance.PlayButtonSound ();
		SoundManager.instance.MusicOnOffMainMethod ();
		SoundManager.instance.SoundOnOffMainMethod ();
	}

	public void Action_Shop() {
		Debug.Log ("Shop Button");
		SoundManager.instance.PlayButtonSound ();
		ShopScreen.SetActive (true);
	}
	public void Action_ShopClose () {
		SoundManager.instance.PlayButtonSound ();
		ShopScreen.SetActive (false);
	}

	public void Action_HomeButton () {
		SoundManager.instance.PlayButtonSound ();
		// Reloads the current scene; the swap completes on the next frame, so ShowAdsOnGameOver
		// below still runs.
		SceneManager.LoadScene (Application.loadedLevel);
		ShowAdsOnGameOver ();

	}

	public void Action_RestartButton () {
		SoundManager.instance.PlayButtonSound ();
		SceneManager.LoadScene (Application.loadedLevel);
		ShowAdsOnGameOver ();
	}

	void ShowAdsOnGameOver () {
		// Writes the stored adsShow value back unchanged, or 1 when it is absent, so the key
		// always exists afterwards.
		PlayerPrefs.SetInt ("adsShow", PlayerPrefs.GetInt ("adsShow", 1));
		AdMangaer._instance.ShowInit ();
	}

	public void Action_RateUsButton () {
		SoundManager.instance.PlayButtonSound ();
		Debug.Log ("Rate Us");
		Application.OpenURL (RateUsUrl);
	}

	/// <summary>
	/// Reloads the same scene; LevelComplet has already raised the stored level, so Awake reads the
	/// next one.
	/// </summary>
	public void Action_NextLevelButton () {
		Debug.Log ("Next Level");
		ShowAdsOnGameOver ();
		SoundManager.instance.PlayButtonSound ();
		SceneManager.LoadScene (Application.loadedLevel);
	}

	/// <summary>
	/// Index 0 buys a strength charge for 20 coins, 1 an invisible charge for 30, 2 a speed charge
	/// for 40; any other index only plays the sound and refreshes. CoinReciced also plays the coin
	/// sound.
	/// </summary>
	public void Action_PowerPurchase (int index) {
		SoundManager.instance.Play_Sfx_With_Force (ShopBuyButtonClip);
		Debug.Log ("Index : " + index);
		if (index == 0) {
			CoinReciced (-20);
			PlayerPrefs.SetInt ("StrentPower", (PlayerPrefs.GetInt ("StrentPower", 0) + 1));
		} else if (index == 1) {
			CoinReciced (-30);
			PlayerPrefs.SetInt ("InvisiblePower", (PlayerPrefs.GetInt ("InvisiblePower", 0) + 1));
		} else if (index == 2) {
			CoinReciced (-40);
			PlayerPrefs.SetInt ("SpeedPower", (PlayerPrefs.GetInt ("SpeedPower", 0) + 1));
		}
		txt_Coins.text = "" + PlayerPrefs.GetInt ("Coins");
		UpdateText ();
		PowerActive ();
	}

	/// <summary>
	/// Only switches power buttons on, for powers with at least one charge, and shows or hides each
	/// count badge; switching them off is left to CallWhenPowerActive.
	/// </summary>
	public void PowerActive () {
		if (PlayerPrefs.GetInt ("StrentPower", 0) > 0) {
			ButtonStrenth.interactable = true;
			txt_strenth.transform.parent.gameObject.SetActive (true);
		} else {
			txt_strenth.transform.parent.gameObject.SetActive (false);
		}
		if (PlayerPrefs.GetInt ("InvisiblePower", 0) > 0) {
			Buttoninvisible.interactable = true;
			txt_invisible.transform.parent.gameObject.SetActive (true);
		} else {
			txt_invisible.transform.parent.gameObject.SetActive (false);
		}
		if (PlayerPrefs.GetInt ("SpeedPower", 0) > 0) {
			ButtonSpeed.interactable = true;
			txt_speed.transform.parent.gameObject.SetActive (true);
		} else {
			txt_speed.transform.parent.gameObject.SetActive (false);
		}

		UpdateText ();
	}

	/// <summary>
	/// Index 0 strength, 1 invisible, and any other value the area blast, which spends a SpeedPower
	/// charge.
	/// </summary>
	public void Action_ActivePower (int index) {
		if (index == 0) {
			Active_StrenthPower ();
		} else if (index == 1) {
			StartCoroutine (InvisiblePowerActive ());
		} else {
			StartCoroutine (AreaBlast ());
		}
	}

	//Revive
	public void Action_ReviveButton (bool isReviveUsingCoins) {
		SoundManager.instance.PlayButtonSound ();
		// The revive starts first and the 30 coins are charged after; CoinReciced enables this
		// button only at 30 coins or more.
		if (isReviveUsingCoins) {
			Debug.Log ("REvie using Coine");
			CallOnReviveInvoker ();
			CoinReciced (-30);
			UpdateText ();
		} else {
			// No revive is started here; it depends on the ad manager.
			AdMangaer._instance.ShowRewadedAds ();
		}
	}

	public void CallOnReviveInvoker () {
		StartCoroutine (CallOnRevive ());
	}

	/// <summary>
	/// Every hit plays the collision sound. A name starting with NW ends the run whatever the
	/// hearts or invisibility; other hits end it only when visible with no hearts left, or
	/// otherwise cost one heart while visible.
	/// </summary>
	public void Action_GameOver (GameObject hitObject) {
		SoundManager.instance.Play_Sfx_With_Force (CollideWithObstacle);
		if (!hitObject.name.StartsWith ("NW")) {
			// Disabling the collider keeps one obstacle from registering a second hit.
			hitObject.GetComponent<Collider2D> ().enabled = false;
		}
		if (!isInvisiblePower || hitObject.name.StartsWith("NW")) { 
			if (NumberOfHearts == 0 || hitObject.name.StartsWith("NW")) {
				stonManager.StoneOFf ();
				Player.SetActive (false);
				playManagerScript.startGame = false;
				screenAnimation.PenguinAnimation ();
				isProgressStart = false;
				isGameOver = true;
				return;
			}
		} 
		// With 3 hearts: first hit leaves 2 and hides Hearts[2], the third leaves 0 and hides
		// Hearts[0], the fourth ends the run.
		if(NumberOfHearts > 0 && !isInvisiblePower) {
			NumberOfHearts--;
			Hearts [NumberOfHearts].SetActive (false);
			if (NumberOfHearts == 0) {
				// The power buttons have been off since the strength power started; this turns
				// back on those with charges left.
				PowerActive ();
			}
		} 
	}
		
	/// <summary>
	/// Pickups add one charge for free: 0 strength, 1 invisible, 2 speed; any other index only
	/// plays the sound and refreshes.
	/// </summary>
	public void PowerReciced (int Powerindex) {
		SoundManager.instance.Play_Sfx_With_Force (_instance.touchPowerClip);
		if (Powerindex == 0) {
			PlayerPrefs.SetInt ("StrentPower", (PlayerPrefs.GetInt ("StrentPower", 0) + 1));
		} else if (Powerindex == 1) {
			PlayerPrefs.SetInt ("InvisiblePower", (PlayerPrefs.GetInt ("InvisiblePower", 0) + 1));
		} else if (Powerindex == 2) {
			PlayerPrefs.SetInt ("SpeedPower", (PlayerPrefs.GetInt ("SpeedPower", 0) + 1));
		} 
		UpdateText ();
		PowerActive ();
	} 

	/// <summary>
	/// Adds Coin to the stored balance (negative values pay for purchases), then rebuilds every
	/// purchase button's state from the new total.
	/// </summary>
	public void CoinReciced (int Coin,bool isSound=true) {
		if (isSound){
		SoundManager.instance.Play_Sfx_With_Force (_instance.touchCoinClip);
		}
		PlayerPrefs.SetInt ("Coins", (PlayerPrefs.GetInt ("Coins") + Coin));
		txt_Coins.text = "" + PlayerPrefs.GetInt ("Coins");
		ButtonStrentPurchase.interactable = false;
		ButtonThunderPurchase.interactable = false;
		ButtoninvisiblePurchase.interactable = false;
		BtnReviveCoinPurchase.interactable = false;

		ButtonStrentPurchase.interactable = false;
		// The thresholds match the prices: 20 or more enables strength, 30 or more revive and
		// invisible, 40 or more thunder; at 35 coins all but thunder are on.
		if (PlayerPrefs.GetInt ("Coins") > 19) {
			ButtonStrentPurchase.interactable = true;
		}
		if (PlayerPrefs.GetInt ("Coins") > 29) {
			BtnReviveCoinPurchase.interactable = true;
			ButtoninvisiblePurchase.interactable = true;
		}
		if (PlayerPrefs.GetInt ("Coins") > 39) {
			ButtonThunderPurchase.interactable = true;
		}

	}

	/// <summary>
	/// Shows the saved best progress at once, then after a second advances the live bar one percent
	/// per step and calls LevelComplet after step 100.
	/// </summary>
	IEnumerator StartProgress () {
		yield return new WaitForSeconds (0.1f);

		if (PlayerPrefs.HasKey ("PrvProgress")) {
			// No yield in this loop, so the previous-best marker jumps to its place within one
			// frame, moving saved + 1 steps.
			for (float i = 0; i <= PlayerPrefs.GetFloat ("PrvProgress"); i++) {
				txt_PrvProgressPer.text = i + "%";
				// Fill runs from 0.15 at 0 percent to 0.85 at 100 percent, plus 0.007 per percent.
				PrvProgress.fillAmount = 0.15f + (0.007f * i);
				prvTag.position += new Vector3 (ProgressDistance / 100, 0, 0);
			}
		} else {
			prvTag.gameObject.SetActive (false);
			PrvProgress.gameObject.SetActive (false);
		}
		yield return new WaitForSeconds (1);
		for (float i = 0; i < 101; i++) {
			
			yield return new WaitForSeconds (LevelTime / 100);
			if (isProgressStart) {
				// Keeps the highest percent reached on this level, which the next attempt shows as
				// the previous-best marker.
				if (PlayerPrefs.GetFloat ("PrvProgress", 0) < i) {
					PlayerPrefs.SetFloat ("PrvProgress", i);
				}
				txt_ProgressPer.text = i + "%";
				Progress.fillAmount = 0.15f + (0.007f * i);
				PerLable.position += new Vector3 (ProgressDistance / 100, 0, 0);
			} else {
				// Undoes the loop's increment, so the same percent is retried after the next wait
				// until play resumes.
				i--;
			}
		}
		// Forces a full bar, past the 0.85 the steps reach.
		Progress.fillAmount = 1;
		LevelComplet ();
	}

	/// <summary>
	/// Ends the level: stops the player and stones, removes saved best progress so the next level
	/// starts without a marker, and plays the completion effects.
	/// </summary>
	public void LevelComplet () {
		levelCompletParticle.Play ();
		Player.SetActive (false);
		PlayerPrefs.DeleteKey ("PrvProgress");
		// Only the stored level changes here; CurrentLeval and the UI keep the old value until the
		// scene reloads.
		PlayerPrefs.SetInt ("CurrentLevel",PlayerPrefs.GetInt ("CurrentLevel") + 1);
		playManagerScript.startGame = true;
		// With its collider off the player can no longer report hits.
		Player.GetComponent<Collider2D> ().enabled = false;
		playManagerScript.startGame = false;
		isLevelComplet = true;
		stonManager.StoneOFf ();
		screenAnimation.LevelComplitetInvoker ();
	}

	/// <summary>
	/// Disables all three power buttons while a power runs; PowerActive turns them back on.
	/// </summary>
	public void CallWhenPowerActive () {
		Buttoninvisible.interactable = false;
		ButtonSpeed.interactable = false;
		ButtonStrenth.interactable = false;
		UpdateText ();
	}

	/// <summary>
	/// Missing keys show as 0.
	/// </summary>
	public void UpdateText () {
		txt_invisible.text = "" + PlayerPrefs.GetInt ("InvisiblePower", 0);
		txt_speed.text = "" + PlayerPrefs.GetInt ("SpeedPower", 0);
		txt_strenth.text = "" + PlayerPrefs.GetInt ("StrentPower", 0);
	}

	/// <summary>
	/// Puts the player back at x = 0, runs a five-second countdown with the BlastPower object shown
	/// at scale 10, then resumes play.
	/// </summary>
	IEnumerator CallOnRevive () {
		
			Player.SetActive (true);
			GameOverScreen.SetActive (false);
		screenAnimation.CloseReviveScreen (false);
		screenAnimation.isRevive = true;
		// Keeps y and z; only the horizontal position is reset.
		Player.transform.position = new Vector3(0,Player.transform.position.y,Player.transform.position.z);
		BlastPower.localScale = new Vector3 (10, 10, 10);
			BlastPower.gameObject.SetActive (true);
		reviveTimer.SetActive (true);
		// Shows 5, 4, 3, 2, 1, one second each.
		for (int i = 5; i > 0; i--) {
			reviveTimer.transform.GetChild (0).GetComponent<Text>().text = i + "";
			yield return new WaitForSeconds (1f);	
		}
		reviveTimer.SetActive (false);
		BlastPower.gameObject.SetActive (false);
		// Resuming sets isProgressStart, so StartProgress continues from its held percent;
		// NumberOfHearts is not restored.
		playManagerScript.startGame = true;
		isProgressStart = true;
		isGameOver = false;
	}

	IEnumerator InvisiblePowerActive () {
	
		// Spends one charge, halves the player's alpha and counts down 10 to 1 over ten seconds
		// before restoring full opacity.
		PlayerPrefs.SetInt ("InvisiblePower", (PlayerPrefs.GetInt ("InvisiblePower", 0) - 1));
		CallWhenPowerActive ();
		SoundManager.instance.Play_Sfx_With_Force (invisiblePowerStartClip);
		FinalPlayer.GetComponent<SpriteRenderer> ().color = new Color (1,1,1,0.5f);
		isInvisiblePower = true;
		txt_TimerForInvisible.transform.parent.gameObject.SetActive (true);
		for(int i = 0;i < 10;i++) {
			txt_TimerForInvisible.text = "" + (10 - i);
			yield return new WaitForSeconds (1);
		}
		txt_TimerForInvisible.transform.parent.gameObject.SetActive (false);
		isInvisiblePower = false;
		txt_TimerForInvisible.text = "";
		FinalPlayer.GetComponent<SpriteRenderer> ().color = new Color (1,1,1,1);
		// Re-enables the power buttons that still have charges.
		PowerActive ();
	}

	/// <summary>
	/// Spends one SpeedPower charge and shows the blast while flipping through the thunder frames,
	/// then hides both.
	/// </summary>
	IEnumerator AreaBlast () {
		SoundManager.instance.Play_Sfx_With_Force (tunderPowerStartClip);
			PlayerPrefs.SetInt ("SpeedPower", (PlayerPrefs.GetInt ("SpeedPower", 0) - 1));
			CallWhenPowerActive ();
			BlastPower.localScale = Vector3.zero;
			BlastPower.gameObject.SetActive (true);
			thunderPower.gameObject.SetActive (true);
			// DOTween grows the blast from zero to 25 over one second.
			BlastPower.DOScale (new Vector3 (25, 25, 25), 1f);
		// Runs for the frame count times 0.045 s; 20 frames last 0.9 s.
		for (int i = 0; i < ThunderPowerSprites.Length; i++) {
			yield return new WaitForSeconds (0.045f);
			thunderPower.sprite = ThunderPowerSprites [i];
		}
		thunderPower.gameObject.SetActive (false);
		BlastPower.gameObject.SetActive (false);
		PowerActive ();
	}

	/// <summary>
	/// Uses one charge and shows every heart, but NumberOfHearts is fixed at 3, so Hearts needs at
	/// least 3 entries.
	/// </summary>
	public void Active_StrenthPower () {
		PlayerPrefs.SetInt ("StrentPower", (PlayerPrefs.GetInt ("StrentPower", 0) - 1));
		// The power buttons now stay off until the hearts run out or another call to PowerActive.
		CallWhenPowerActive ();
		for(int i = 0;i < Hearts.Length;i++)
		{
			Hearts [i].SetActive (true);
		}
		NumberOfHearts = 3;
	}
}
