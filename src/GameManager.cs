/*
 * Holds game-wide state in a lazily created singleton. It is a plain class rather than a
 * component, so its fields survive scene loads but are lost when the app restarts. The Bought
 * methods add to the "TotalCoins" PlayerPrefs entry, which does persist.
 */
using UnityEngine;

public class GameManager{
	
	private static GameManager instance;
	
	public int point;
	public int characterID;
	public int ToolCounter;
	public int veinCounter;
	public int NextLevel;
	public int CurrentLevel;
	public int LastCharacterId;
	public bool Cotton;
	public bool showAd;
	public bool isMute;
	public bool isExpert;
	public bool isFromLast;
	public bool isFirstTime;
	public bool isCP;
	
	private GameManager(){
		
		
	}

	public static GameManager Instance{
		get{
			if(instance == null)
				instance = new GameManager();
			return instance;
		}
	}
	
	public void Bought100Coins(){
		
		// A missing key reads as 0, so a first purchase stores 100. An active object named
		// EarnCoin must exist in the scene, or Find returns null.
		PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins") + 100);
		GameObject.Find("EarnCoin").transform.position = new Vector3(7.5f,0,0);
		GameObject.Find("EarnCoin").transform.GetChild(0).gameObject.SetActive(false);
		
	}
	
	public void Bought300Coins(){
		PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins") + 300);
	}
	public void Bought500Coins(){
		PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins") + 500);
	}
	public void Bought1000Coins(){
		PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins") + 1000);
	}
	public void Bought1500Coins(){
		PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins") + 1500);
	}
	public void Bought2000Coins(){
		PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins") + 2000);
	}
}
