/*
 * Runs the level-map screen. Start rebuilds which level markers are finished, current or locked
 * from saved progress and places a pointer. LevelClick walks that pointer to the chosen level and
 * opens a popup, and the intern or expert button then loads a scene for the saved CurPos. Coins
 * and lives are kept in PlayerPrefs; buying lives and the end-of-level reward both update them and
 * refresh the bar text. The popup panel's x scale doubles as an open flag: onCrossClick zeroes it,
 * and the home, life and coin buttons check it.
 */
using UnityEngine;
using System.Collections;

public class LevelSelection : MonoBehaviour {


	/// <summary>
	/// Highest unlocked level index, read from the saved GameLevel value.
	/// </summary>
	private int LevelId;
	public GameObject Levels;
	public GameObject Locks;
	public GameObject Blue;
	public GameObject Pointer;
	public GameObject Expertbtn;
	public GameObject Internbtn;
	public GameObject StarParticle;
	public GameObject PopUp;
	public GameObject LifePopUp;
	public GameObject LifeBar;
	public GameObject CoinsBar;
	public GameObject LifeCoins;
	/// <summary>
	/// Price of the last life purchase and the coin total before it; SubtractCoins counts down
	/// until the saved total equals their difference.
	/// </summary>
	private int MycOINS;
	private int tOTALcOINS;
	/// <summary>
	/// Index of the clicked level, parsed from its object name in LevelClick and reused by the
	/// intern and expert buttons.
	/// </summary>
	private int CurPos;
	private int nextPos;
	private int count;
				
	void Start(){
		DMAD.Instance.LogEvent("LevelSelection");

		// The cross-promotion flag is cleared here so the promotion shows only once; otherwise an
		// interstitial is shown.
		if (GameManager.Instance.isCP) {
			GameManager.Instance.isCP = false;
			AdsCalling.Instance.ShowCrossPromotion();
		} else {
			AdsCalling.Instance.ShowInterstitial();
		}
	
		LifeBar.transform.GetChild(0).GetComponent<tk2dTextMesh> ().text = PlayerPrefs.GetInt ("UserLife").ToString();
		CoinsBar.transform.GetChild (0).GetComponent<tk2dTextMesh> ().text = PlayerPrefs.GetInt ("TotalCoins").ToString();

		LevelId = PlayerPrefs.GetInt("GameLevel");

		// Levels below LevelId show their Blue marker instead, and LevelId itself keeps the normal
		// marker; every index from 0 to LevelId gets its button enabled and its lock removed.
		// Example: LevelId 3 turns 0 to 2 blue and keeps 3 normal. Levels, Blue and Locks need at
		// least LevelId+1 children.
		for (int a = 0; a <= LevelId; a++) {
			if (a < LevelId) {
				Blue.transform.GetChild (a).gameObject.SetActive (true);
				Levels.transform.GetChild (a).gameObject.SetActive (false);
			} else {
				Levels.transform.GetChild (a).gameObject.SetActive (true);
			}
			Levels.transform.GetChild (a).GetComponent<tk2dButton> ().enabled = true;			
			Locks.transform.GetChild(a).gameObject.SetActive(false);
		}

		// Marker 9, the highest index the other loops touch, is shown blue once the game is
		// complete.
		if (PlayerPrefs.GetInt ("isGameComplete") == 1) {
			Blue.transform.GetChild (9).gameObject.SetActive (true);
			Levels.transform.GetChild (9).gameObject.SetActive (false);
		}
			
		// On a fresh visit the pointer and the stars both mark LevelId. After a played level, the
		// pointer sits at CurrentLevel and the stars at NextLevel, and UpdateCoins later slides
		// the pointer onward.
		if (GameManager.Instance.isFirstTime == false) {
			Pointer.transform.position = new Vector3(Levels.transform.GetChild(LevelId).transform.position.x  - 0.05f, Levels.transform.GetChild(LevelId).transform.position.y + 0.4f, 0);
			StarParticle.transform.position = new Vector3(Levels.transform.GetChild(LevelId).transform.position.x, Levels.transform.GetChild(LevelId).transform.position.y - 0.2f, 0);
		} else {
			Pointer.transform.position = new Vector3 (Levels.transform.GetChild (GameManager.Instance.CurrentLevel).transform.position.x - 0.05f, Levels.transform.GetChild (GameManager.Instance.CurrentLevel).transform.position.y + 0.4f, 0);
			StarParticle.transform.position = new Vector3 (Levels.transform.GetChild (GameManager.Instance.NextLevel).transform.position.x, Levels.transform.GetChild (GameManager.Instance.NextLevel).transform.position.y - 0.2f, 0);
		}

		if (PlayerPrefs.GetInt ("isExpert") == 1) {
			Expertbtn.GetComponent<tk2dButton> ().enabled = true;
			Expertbtn.transform.GetChild(0).gameObject.SetActive (false);
		}
	}

	public void ShowScrollAnim(){
		GameObject.Find ("Store").transform.GetChild (3).transform.GetChild(1).gameObject.SetActive (false);
		GameObject.Find ("Store").transform.GetChild (3).transform.GetChild(2).gameObject.SetActive (false);

		// The reward is added to the saved total at once, while the bar text is refreshed by
		// UpdateCoins 2.5 s later, after the reward panel has shown.
		if (GameManager.Instance.isFromLast == true) {
			if (GameManager.Instance.isExpert == true) {
				GameObject.Find ("Store").transform.GetChild (3).gameObject.SetActive (true);
				GameObject.Find ("Store").transform.GetChild (3).transform.GetChild (0).transform.GetChild(0).GetComponent<tk2dTextMesh>().text = "+50";
				PlayerPrefs.SetInt ("TotalCoins", PlayerPrefs.GetInt ("TotalCoins") + 50);
				Invoke ("UpdateCoins", 2.5f);
			} else {
				Debug.Log ("Anim");
				GameObject.Find ("Store").transform.GetChild (3).gameObject.SetActive (true);
				GameObject.Find ("Store").transform.GetChild (3).transform.GetChild(0).transform.GetChild(0).GetComponent<tk2dTextMesh>().text = "+25";
				PlayerPrefs.SetInt ("TotalCoins", PlayerPrefs.GetInt ("TotalCoins") + 25);
				Invoke ("UpdateCoins", 2.5f);
			}
		}
		// Cleared on every call so the reward is paid only once per return.
		GameManager.Instance.isFromLast = false;
	}

	public void UpdateCoins(){
		CoinsBar.transform.GetChild (0).GetComponent<tk2dTextMesh> ().text = PlayerPrefs.GetInt ("TotalCoins").ToString();
		GameObject.Find ("Store").transform.GetChild (3).gameObject.SetActive (false);
		// Moves the pointer to NextLevel only after the reward panel has been hidden.
		if (GameManager.Instance.isFirstTime == true) {
			Debug.Log (GameManager.Instance.NextLevel);
			iTween.MoveTo (Pointer, iTween.Hash ("x",  Levels.transform.GetChild(GameManager.Instance.NextLevel).transform.position.x  - 0.05f,
				"y",  Levels.transform.GetChild(GameManager.Instance.NextLevel).transform.position.y + 0.4f,
				"time", 0.5f,
				"easetype", iTween.EaseType.linear));
		}
	}

	public void onBackClick(){
		Application.LoadLevel ("CharacterSelection");
	}

	/// <summary>
	/// Coroutine that moves the pointer one level every 0.5 s toward the clicked level, then
	/// records the choice and opens the popup. The buttons at indices 0 to 9 are disabled first, so
	/// a second click cannot start another walk.
	/// </summary>
	IEnumerator LevelClick(GameObject Level){
		Pointer.GetComponent<Animator> ().enabled = false;
		Pointer.transform.localScale = new Vector3 (1f, 1f, 1f);
		for (int a = 0; a <= 9; a++) {
			Blue.transform.GetChild (a).gameObject.GetComponent<tk2dButton> ().enabled = false;
			Levels.transform.GetChild (a).gameObject.GetComponent<tk2dButton> ().enabled = false;
		}
		// The level object's name must be a plain integer, or int.Parse throws and the coroutine
		// stops.
		CurPos = int.Parse (Level.name);
			
		// The walk includes both ends. Example: LevelId 2 and CurPos 5 visits 2, 3, 4 and 5, four
		// tweens over 2 s. When CurPos equals the start, the pointer does not move.
		if (GameManager.Instance.isFirstTime == false) {
			if (CurPos < LevelId) {
				for (int i = LevelId; i >= CurPos; i--) {
					iTween.MoveTo (Pointer, iTween.Hash ("x",  Levels.transform.GetChild(i).transform.position.x  - 0.05f,
						"y",  Levels.transform.GetChild(i).transform.position.y + 0.4,
						"time", 0.5f,
						"easetype", iTween.EaseType.linear));
					yield return new WaitForSeconds (0.5f);
				}
			} else if (CurPos > LevelId) {
				for (int i = LevelId; i <= CurPos; i++) {
					iTween.MoveTo (Pointer, iTween.Hash ("x",  Levels.transform.GetChild(i).transform.position.x  - 0.05,
						"y",  Levels.transform.GetChild(i).transform.position.y + 0.4,
						"time", 0.5f,
						"easetype", iTween.EaseType.linear));
					yield return new WaitForSeconds (0.5f);
				}
			}
		} else {
			// Same walk, but it starts from NextLevel, which is used after a level has been
			// played.
			if (CurPos < GameManager.Instance.NextLevel) {
				for (int i = GameManager.Instance.NextLevel; i >= CurPos; i--) {
					iTween.MoveTo (Pointer, iTween.Hash ("x",  Levels.transform.GetChild(i).transform.position.x  - 0.05f,
						"y",  Levels.transform.GetChild(i).transform.position.y + 0.4,
						"time", 0.5f,
						"easetype", iTween.EaseType.linear));
					yield return new WaitForSeconds (0.5f);
				}
			} else if (CurPos > GameManager.Instance.NextLevel) {
				for (int i = GameManager.Instance.NextLevel; i <= CurPos; i++) {
					iTween.MoveTo (Pointer, iTween.Hash ("x",  Levels.transform.GetChild(i).transform.position.x  - 0.05,
						"y",  Levels.transform.GetChild(i).transform.position.y + 0.4,
						"time", 0.5f,
						"easetype", iTween.EaseType.linear));
					yield return new WaitForSeconds (0.5f);
				}
			}
		}
		for (int t = 0; t <= 9; t++) {
			if (Levels.transform.GetChild (t).gameObject.name == Level.name) {
				GameManager.Instance.LastCharacterId = t;
				GameManager.Instance.CurrentLevel = t;
				GameManager.Instance.NextLevel = t;
				// Levels 0 to 4 use characterID 0 and levels 5 and up use 1, which picks the
				// character shown under popup child 8.
				if(CurPos <= 4){
					GameManager.Instance.characterID = 0;
				}else{
					GameManager.Instance.characterID = 1;
				}
				PopUp.SetActive (true);
				PopUp.transform.GetChild (0).transform.GetChild (2).transform.GetChild (t).gameObject.SetActive (true);					
			}
		}
		// Uses the LastCharacterId set by the matching loop; if no name matched, it keeps its
		// earlier value.
		PopUp.transform.GetChild (0).transform.GetChild (8).transform.GetChild (GameManager.Instance.LastCharacterId).transform.GetChild(GameManager.Instance.characterID).gameObject.SetActive (true);
	}

	public void GoToNextLevel(int ID){
		// Each ID from 0 to 9 loads a scene; 0 and 5 both load CheckUpScene, and any other ID does
		// nothing.
		switch (ID) {
		case 0:
			Application.LoadLevel ("CheckUpScene");
			break;
		case 1:
			Application.LoadLevel ("SkinCutting");
			break;
		case 2:
			Application.LoadLevel ("InternalSurgery");			
			break;
		case 3:
			Application.LoadLevel ("InternalSurgery1");			
			break;
		case 4:
			Application.LoadLevel ("StitchingScene");			
			break;
		case 5:
			Application.LoadLevel ("CheckUpScene");
			break;
		case 6:
			Application.LoadLevel ("SplashStory");			
			break;
		case 7:
			Application.LoadLevel ("MInternalSurgery");
			break;
		case 8:
			Application.LoadLevel ("MInternalSurgery2");
			break;
		case 9:
			Application.LoadLevel ("MStitchingScene");
			break;
		}
	}

	public void onInternClick(GameObject Level){
		GameManager.Instance.isFirstTime = true;
		GameManager.Instance.isExpert = false;
		// The Level argument is ignored; CurPos from the last LevelClick decides the scene.
		GoToNextLevel (CurPos);
	}

	public void onExpertClick(GameObject Level){
		// Expert mode costs two lives; with fewer, the level popup is closed and the life shop is
		// opened instead.
		if (PlayerPrefs.GetInt ("UserLife") >= 2) {
			GameManager.Instance.isFirstTime = true;
			PlayerPrefs.SetInt ("UserLife", PlayerPrefs.GetInt ("UserLife") - 2);
			GameManager.Instance.isExpert = true;
			GoToNextLevel (CurPos);
		} else {
			onCrossClick ();
			LifePopUp.SetActive (true);
		}
	}

	/// <summary>
	/// Coroutine for buying lives, where the button's name is its coin price: 25 buys 1 life, 50
	/// buys 2, 125 buys 5, 150 buys 7, 200 buys 10 and 350 buys 20.
	/// </summary>
	IEnumerator onLifeClick(GameObject Life){
		int coins = int.Parse (Life.name);
		Debug.Log (coins);
		tOTALcOINS = PlayerPrefs.GetInt ("TotalCoins");
		// The total is saved in tOTALcOINS before spending so SubtractCoins knows where to stop;
		// with too few coins, the earn-coins panel opens instead.
		if (PlayerPrefs.GetInt ("TotalCoins") >= coins) {
			GameObject.Find ("Store").transform.GetChild (4).gameObject.SetActive (true);			
			LifePopUp.SetActive (false);
			if (coins == 25) {
				GameObject.Find ("Store").transform.GetChild (4).transform.GetChild(0).transform.GetChild (0).GetComponent<tk2dTextMesh> ().text = "+1";
				// For the 25-coin tier the life is added before the 2.5 s wait; the other tiers
				// add theirs after it.
				PlayerPrefs.SetInt ("UserLife", PlayerPrefs.GetInt ("UserLife") + 1);
				yield return new WaitForSeconds (2.5f);
				MycOINS = coins;
				SubtractCoins ();
				LifeBar.transform.GetChild (0).GetComponent<tk2dTextMesh> ().text = PlayerPrefs.GetInt ("UserLife").ToString();
				GameObject.Find ("Store").transform.GetChild (4).gameObject.SetActive (false);
			} else if (coins == 50) {
				GameObject.Find ("Store").transform.GetChild (4).transform.GetChild (0).transform.GetChild (0).GetComponent<tk2dTextMesh> ().text = "+2";
				yield return new WaitForSeconds (2.5f);
				PlayerPrefs.SetInt ("UserLife", PlayerPrefs.GetInt ("UserLife") + 2);
				MycOINS = coins;
				SubtractCoins ();
				LifeBar.transform.GetChild (0).GetComponent<tk2dTextMesh> ().text = PlayerPrefs.GetInt ("UserLife").ToString();
				GameObject.Find ("Store").transform.GetChild (4).gameObject.SetActive (false);
			} else if (coins == 125) {
				GameObject.Find ("Store").transform.GetChild (4).transform.GetChild (0).transform.GetChild (0).GetComponent<tk2dTextMesh> ().text = "+5";
				yield return new WaitForSeconds (2.5f);
				PlayerPrefs.SetInt ("UserLife", PlayerPrefs.GetInt ("UserLife") + 5);
				MycOINS = coins;
				SubtractCoins ();
				LifeBar.transform.GetChild (0).GetComponent<tk2dTextMesh> ().text = PlayerPrefs.GetInt ("UserLife").ToString();
				GameObject.Find ("Store").transform.GetChild (4).gameObject.SetActive (false);
			} else if (coins == 150) {
				GameObject.Find ("Store").transform.GetChild (4).transform.GetChild (0).transform.GetChild (0).GetComponent<tk2dTextMesh> ().text = "+7";
				yield return new WaitForSeconds (2.5f);
				PlayerPrefs.SetInt ("UserLife", PlayerPrefs.GetInt ("UserLife") + 7);
				MycOINS = coins;
				SubtractCoins ();
				LifeBar.transform.GetChild (0).GetComponent<tk2dTextMesh> ().text = PlayerPrefs.GetInt ("UserLife").ToString();
				GameObject.Find ("Store").transform.GetChild (4).gameObject.SetActive (false);
			} else if (coins == 200) {
				GameObject.Find ("Store").transform.GetChild (4).transform.GetChild (0).transform.GetChild (0).GetComponent<tk2dTextMesh> ().text = "+10";
				yield return new WaitForSeconds (2.5f);
				PlayerPrefs.SetInt ("UserLife", PlayerPrefs.GetInt ("UserLife") + 10);
				MycOINS = coins;
				SubtractCoins ();
				LifeBar.transform.GetChild (0).GetComponent<tk2dTextMesh> ().text = PlayerPrefs.GetInt ("UserLife").ToString();
				GameObject.Find ("Store").transform.GetChild (4).gameObject.SetActive (false);
			} else if (coins == 350) {
				GameObject.Find ("Store").transform.GetChild (4).transform.GetChild (0).transform.GetChild (0).GetComponent<tk2dTextMesh> ().text = "+20";
				yield return new WaitForSeconds (2.5f);
				PlayerPrefs.SetInt ("UserLife", PlayerPrefs.GetInt ("UserLife") + 20);
				MycOINS = coins;
				SubtractCoins ();
				LifeBar.transform.GetChild (0).GetComponent<tk2dTextMesh> ().text = PlayerPrefs.GetInt ("UserLife").ToString();
				GameObject.Find ("Store").transform.GetChild (4).gameObject.SetActive (false);
			}
		} else {
			LifeCoins.SetActive (true);
			LifePopUp.SetActive (false);
		}
	}

	/// <summary>
	/// Takes one coin per call and re-invokes itself every 0.01 s, so the bar counts down visibly.
	/// Example: a total of 300 and a price of 50 stops at 250 after 50 calls. tOTALcOINS and
	/// MycOINS must be set before the first call.
	/// </summary>
	public void SubtractCoins(){
		PlayerPrefs.SetInt ("TotalCoins", PlayerPrefs.GetInt ("TotalCoins") - 1);
		CoinsBar.transform.GetChild (0).GetComponent<tk2dTextMesh> ().text = PlayerPrefs.GetInt ("TotalCoins").ToString();
		if (PlayerPrefs.GetInt ("TotalCoins") == (tOTALcOINS - MycOINS)) {
			GameObject.Find ("Store").transform.GetChild (4).gameObject.SetActive (false);
		} else {
			Invoke ("SubtractCoins", 0.01f);
		}
	}

	public void onCrossClick(){
		DMAD.Instance.LogEvent("HidePopUpClicked");

		// Closing the popup sets isFirstTime, so later pointer placement and walks use
		// CurrentLevel and NextLevel rather than LevelId.
		GameManager.Instance.isFirstTime = true;
		PopUp.SetActive (false);
		// Zero x scale marks the popup as closed for onLifeButtonClick, onCoinsClick and
		// onHomeClick.
		PopUp.transform.GetChild (0).transform.localScale = new Vector3 (0, 0, 0f);
		// Repeats Start's marker rebuild and also re-enables the Blue buttons that LevelClick
		// disabled; popup entries are cleared only for indices 0 to LevelId.
		for (int a = 0; a <= LevelId; a++) {			
			if (a < LevelId) {
				Blue.transform.GetChild (a).gameObject.SetActive (true);
				Levels.transform.GetChild (a).gameObject.SetActive (false);
			} else {
				Levels.transform.GetChild (a).gameObject.SetActive (true);
			}
			PopUp.transform.GetChild (0).transform.GetChild (8).transform.GetChild(GameManager.Instance.LastCharacterId).transform.GetChild(GameManager.Instance.characterID).gameObject.SetActive (false);
			PopUp.transform.GetChild (0).transform.GetChild (2).transform.GetChild (a).gameObject.SetActive (false);
			Levels.transform.GetChild (a).GetComponent<tk2dButton> ().enabled = true;
			Blue.transform.GetChild (a).GetComponent<tk2dButton> ().enabled = true;
			Locks.transform.GetChild(a).gameObject.SetActive(false);
			Pointer.GetComponent<Animator> ().enabled = true;
		}
		if (PlayerPrefs.GetInt ("isGameComplete") == 1) {
			Blue.transform.GetChild (9).gameObject.SetActive (true);
			Levels.transform.GetChild (9).gameObject.SetActive (false);
		}
	}

	public void onLifeButtonClick(){
		// Opens the life shop only while the level popup is closed.
		if (PopUp.transform.GetChild (0).transform.localScale.x == 0) {
			LifePopUp.SetActive (true);
		}
	}

	public void onCoinsClick(){
		LifeCoins.SetActive (false);
		if (PopUp.transform.GetChild (0).transform.localScale.x == 0) {
			// Brings the EarnCoin object to the origin at z -2.99 to show it.
			GameObject.Find ("EarnCoin").transform.position = new Vector3 (0f, 0f, -2.99f);
			GameObject.Find ("EarnCoin").transform.GetChild (0).gameObject.SetActive (true);
		}
	}

	public void onHomeClick(){
		// Home returns to build index 0 only while the popup is closed.
		if (PopUp.transform.GetChild (0).transform.localScale.x == 0) {
			Application.LoadLevel (0);
		}
	}

	public void onLifeHideClick(){
		LifePopUp.SetActive (false);
	}
}
