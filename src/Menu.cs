/*
 * Runs the main menu: level selection, stat upgrades, hero purchase and equipping, a coin shop,
 * and the async load of the battle scene. All progress lives in PlayerPrefs integer keys (coin,
 * per-stat levels, hero ownership and usehero flags). Each button handler reads or writes those
 * keys, then redraws the matching UI. Awake runs the redraws once so panels match saved data
 * before any click. The chosen level is kept in a static field, so it outlives the menu when
 * PlayGame or Selectlevel loads scene 1 behind a loading screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class Menu : MonoBehaviour {
	public ScrollRect bgScroll;
	/// <summary>
	/// Zero-based index of the chosen level, set by SelectLevel; being static, it outlives this
	/// object across the scene load.
	/// </summary>
	public static int level;

	public GameObject transparentPanel;

	[Header("Credit")]
	public GameObject creditPanel;

	[Header ("road map")]
	public GameObject roadMap;
	public GameObject smallPanel;
	[Header ("start button")]
	public Sprite startBtn;
	public Image startBtnImg;

	[Header ("Battle Info")]
	public GameObject battleInfo;
	public Text levelText;
	public Text coinReward;
	public Image[] heroCanEquip;
	public Sprite heroAvatar;
	public GameObject[] equipBtn;
	public int[] reward;
	public Image mapAvatar;
	public Sprite[] MapAvatarSpr;

	[Header ("Army Upgrade")]
	[Space(10)]
	int upgradeType = 0;
	public GameObject upgradeButton;
	public GameObject updatePanel;
	public Image[] upgradeBorder;
	public Image[] upgradeBorderLight;
	public Text upgradeInfo;
	public string[] textInfor;
	public Sprite upgraded;


	/// <summary>
	/// Each stat pairs an image row drawn by LoadUpgrade with a cost array indexed by its current
	/// saved level, so each cost array needs entries for levels 0 to 8.
	/// </summary>
	public Image[] castleHpLevel;
	public int[] castleCost;
	public Image[] armySizeLevel;
	public int[] armysizeCost;
	public Image[] manaLevel;
	public int[] manaCost;
	public Image[] swordLevel;
	public int[] swordCost;
	public Image[] archerLevel;
	public int[] archerCost;
	public Image[] witchLevel;
	public int[] witchCost;
	public Text costUpgrade;

	[Header ("Hero upgrade")]
	int heroType=0;
	public GameObject heroPanel;
	public Hero[] hero;
	public Text heroCost;
	public GameObject buyHeroBtn;
	public Text health,attack, armor, speed;
	public Sprite[] heroSprite;
	public Image _heroAvatar;
	public Image [] heroBorder;
	public Text heroName;
	public string[] names;

	[Header ("Shop")]
	public GameObject shopPanel;

	[Header ("Map level show")]
	public GameObject[] towerLevel;

	[Header ("Coin")]
	public Text coinsText;

	[Header ("Loading Screen")]
	AsyncOperation ao;
	public GameObject Loadingscreen;




	private void Awake()
	{
		// Redraws every panel from saved data; UpgradeInfo(0) and SelectHero(0) preselect the
		// first stat and hero so the panels never open blank.
		ShowLevelUnlocked ();
		UpgradeInfo (0);
		LoadUpgrade ();
		LoadHeroStatus (0);
		LoadHeroInfo ();
		LoadEqipedHero ();
		SelectHero (0);
		SetCoinText ();
	}

	private void ScrollAgain()
	{
		bgScroll.enabled = true;
	}

	public void ShowLevelUnlocked()
	{
		// The saved level is the highest unlocked index, so the bound is inclusive: a saved 2
		// shows towers 0, 1 and 2, and a save without the key shows only the first.
		for (int i = 0; i <= PlayerPrefs.GetInt ("level"); i++) {
			towerLevel [i].SetActive (true);
		}
	}


	void Update()
	{
		// In a development build, pressing D erases every saved PlayerPrefs key, including coins, upgrades and heroes.
		if (Debug.isDebugBuild && Input.GetKeyDown (KeyCode.D)) 
		{
			PlayerPrefs.DeleteAll ();
		}
	}

	//Select level

	public void ToLevelSelect()
	{
		// Switches the second audio source to the second background clip and loops it while the
		// map is open.
		Audio.instance.source2.clip = Audio.instance.bgAudio [1];
		Audio.instance.source2.Play ();
		Audio.instance.source2.loop = true;

		roadMap.SetActive (true);
		smallPanel.SetActive (true);
	}



	public void SelectLevel(int currentLevel)
	{
		// Stored first, because SetBattleInfo and SetMapAvatar read the static level.
		level = currentLevel;
		SetBattleInfo ();
		LoadBattleHero ();
		SetMapAvatar ();
		battleInfo.SetActive (true);
	}
	public void PlayGame()
	{
		// Stops the map music, then shows the loading screen and starts the async scene load.
		Audio.instance.source2.Stop ();
		LoadNewGameMenu ();
	}





	public void SetCoinText()
	{
		coinsText.text = PlayerPrefs.GetInt ("coin").ToString();
	}
	public void ArmyUpgrade()
	{
		transparentPanel.SetActive (true);
		updatePanel.SetActive (true);
	}

	public void UpgradeInfo(int index)
	{
		// Stored before SetCostUpgrade because that method switches on it; the loop then lights
		// only the chosen border and shows that stat's description.
		upgradeType = index;
		SetCostUpgrade ();
		for (int i = 0; i < upgradeBorderLight.Length; i++) {
			if (i == index) {
				upgradeBorderLight [i].gameObject.SetActive (true);
				upgradeInfo.text = textInfor [i];
			} else {
				upgradeBorderLight [i].gameObject.SetActive (false);
			}
		}
	}

	public void LoadUpgrade()
	{
		// For each saved stat level i, marks the last i images of that row with the upgraded
		// sprite, filling from the end. Example: castlelevel 3 with nine images runs j = 9, 8, 7
		// and changes indices 8, 7 and 6. Every row takes its bounds from castleHpLevel, so the
		// other rows must be at least as long. Images are only ever set here, never reset.
		for (int i = 0; i <= castleHpLevel.Length; i++) {
			if (PlayerPrefs.GetInt ("castlelevel") == i) {
				for (int j = castleHpLevel.Length; j > (castleHpLevel.Length - i); j--) {
					castleHpLevel [j - 1].sprite = upgraded;
				}
			}
			if (PlayerPrefs.GetInt ("armysizelevel") == i) {
				for (int j = castleHpLevel.Length; j > (castleHpLevel.Length - i); j--) {
					armySizeLevel [j - 1].sprite = upgraded;
				}
			}
			if (PlayerPrefs.GetInt ("manalevel") == i) {
				for (int j = castleHpLevel.Length; j > (castleHpLevel.Length - i); j--) {
					manaLevel [j - 1].sprite = upgraded;
				}
			}
			if (PlayerPrefs.GetInt ("swordlevel") == i) {
				for (int j = castleHpLevel.Length; j > (castleHpLevel.Length - i); j--) {
					swordLevel [j - 1].sprite = upgraded;
				}
			}
			if (PlayerPrefs.GetInt ("archerlevel") == i) {
				for (int j = castleHpLevel.Length; j > (castleHpLevel.Length - i); j--) {
					archerLevel [j - 1].sprite = upgraded;
				}
			}
			if (PlayerPrefs.GetInt ("witchlevel") == i) {
				for (int j = castleHpLevel.Length; j > (castleHpLevel.Length - i); j--) {
					witchLevel [j - 1].sprite = upgraded;
				}
			}
		}
	}

	public void SetCostUpgrade()
	{
		// Below level 9 the button is shown and the text gets the cost at the current level index;
		// at 9 the stat is maxed, so the button is hidden and the old cost text stays.
		switch (upgradeType) 
		{
		case 0:
			if (PlayerPrefs.GetInt ("castlelevel") < 9) {
				if (!upgradeButton.activeInHierarchy) {
					upgradeButton.SetActive (true);
				}
				costUpgrade.text = (castleCost [PlayerPrefs.GetInt ("castlelevel")]).ToString();
			} 
			else 
			{
				upgradeButton.SetActive (false);
			}
			break;
		case 1:
			if (PlayerPrefs.GetInt ("armysizelevel") < 9) {
				if (!upgradeButton.activeInHierarchy) {
					upgradeButton.SetActive (true);
				}
				costUpgrade.text = (armysizeCost [PlayerPrefs.GetInt ("armysizelevel")]).ToString();
			} 
			else 
			{
				upgradeButton.SetActive (false);
			}
			break;
		case 2:
			if (PlayerPrefs.GetInt ("manalevel") < 9) {
				if (!upgradeButton.activeInHierarchy) {
					upgradeButton.SetActive (true);
				}
				costUpgrade.text = (manaCost [PlayerPrefs.GetInt ("manalevel")]).ToString();
			}
			else 
			{
				upgradeButton.SetActive (false);
			}
			break;
		case 3:
			if (PlayerPrefs.GetInt ("swordlevel") < 9) {
				if (!upgradeButton.activeInHierarchy) {
					upgradeButton.SetActive (true);
				}
				costUpgrade.text = (swordCost [PlayerPrefs.GetInt ("swordlevel")]).ToString();
			} 
			else 
			{
				upgradeButton.SetActive (false);
			}
			break;
		case 4:
			if (PlayerPrefs.GetInt ("archerlevel") < 9) {
				if (!upgradeButton.activeInHierarchy) {
					upgradeButton.SetActive (true);
				}
				costUpgrade.text = (archerCost [PlayerPrefs.GetInt ("archerlevel")]).ToString();
			} 
			else 
			{
				upgradeButton.SetActive (false);
			}
			break;
		case 5:
			if (PlayerPrefs.GetInt ("witchlevel") < 9) {
				if (!upgradeButton.activeInHierarchy) {
					upgradeButton.SetActive (true);
				}
				costUpgrade.text = (witchCost [PlayerPrefs.GetInt ("witchlevel")]).ToString();
			} 
			else 
			{
				upgradeButton.SetActive (false);
			}
			break;
		}
	}

	public void Upgrade()
	{
		// Each case charges the cost at the current level, raises the level by one and refreshes
		// the cost text, hiding the button once the level reaches 9. Example: with 500 coins,
		// castlelevel 2 and castleCost[2] of 300, coins become 200 and castlelevel becomes 3. With
		// too few coins nothing changes.
		switch (upgradeType) 
		{
		case 0: 
			if (PlayerPrefs.GetInt ("coin") >= castleCost[PlayerPrefs.GetInt ("castlelevel")]) {
				if (PlayerPrefs.GetInt ("castlelevel") <= 8) {
					PlayerPrefs.SetInt ("coin", PlayerPrefs.GetInt ("coin") - castleCost [PlayerPrefs.GetInt ("castlelevel")]);
					PlayerPrefs.SetInt ("castlelevel", PlayerPrefs.GetInt ("castlelevel") + 1);
					SetCostUpgrade ();
					if (PlayerPrefs.GetInt ("castlelevel") == 9) {
						upgradeButton.SetActive (false);
					}
				}
				LoadUpgrade ();
			}
			break;
		case 1:
			if (PlayerPrefs.GetInt ("coin") >= armysizeCost[PlayerPrefs.GetInt ("armysizelevel")]) {
				if (PlayerPrefs.GetInt ("armysizelevel") <= 8) {
					PlayerPrefs.SetInt ("coin", PlayerPrefs.GetInt ("coin") - armysizeCost [PlayerPrefs.GetInt ("armysizelevel")]);
					PlayerPrefs.SetInt ("armysizelevel", PlayerPrefs.GetInt ("armysizelevel") + 1);
					SetCostUpgrade ();
					if (PlayerPrefs.GetInt ("armysizelevel") == 9) {
						upgradeButton.SetActive (false);
					}
				}
				LoadUpgrade ();
			}
			break;
		case 2:
			if (PlayerPrefs.GetInt ("coin") >= manaCost[PlayerPrefs.GetInt ("manalevel")]) {
				if (PlayerPrefs.GetInt ("manalevel") <= 8) {
					PlayerPrefs.SetInt ("coin", PlayerPrefs.GetInt ("coin") - manaCost [PlayerPrefs.GetInt ("manalevel")]);
					PlayerPrefs.SetInt ("manalevel", PlayerPrefs.GetInt ("manalevel") + 1);
					SetCostUpgrade ();
					if (PlayerPrefs.GetInt ("manalevel") == 9) {
						upgradeButton.SetActive (false);
					}
				}
				LoadUpgrade ();
			}
			break;
		case 3:
			if (PlayerPrefs.GetInt ("coin") >= swordCost[PlayerPrefs.GetInt ("swordlevel")]) {
				if (PlayerPrefs.GetInt ("swordlevel") <= 8) {
					PlayerPrefs.SetInt ("coin", PlayerPrefs.GetInt ("coin") - swordCost [PlayerPrefs.GetInt ("swordlevel")]);
					PlayerPrefs.SetInt ("swordlevel", PlayerPrefs.GetInt ("swordlevel") + 1);
					SetCostUpgrade ();
					if (PlayerPrefs.GetInt ("swordlevel") == 9) {
						upgradeButton.SetActive (false);
					}
				}
				LoadUpgrade ();
			}
			break;
		case 4:
			if (PlayerPrefs.GetInt ("coin") >= archerCost[PlayerPrefs.GetInt ("archerlevel")]) {
				if (PlayerPrefs.GetInt ("archerlevel") <= 8)
				{
					PlayerPrefs.SetInt ("coin", PlayerPrefs.GetInt ("coin") - archerCost [PlayerPrefs.GetInt ("archerlevel")]);
					PlayerPrefs.SetInt ("archerlevel", PlayerPrefs.GetInt ("archerlevel") + 1);
					SetCostUpgrade ();
					if (PlayerPrefs.GetInt ("archerlevel") == 9) {
						upgradeButton.SetActive (false);
					}
				}
				LoadUpgrade ();
			}
			break;
		case 5:
			if (PlayerPrefs.GetInt ("coin") >= witchCost[PlayerPrefs.GetInt ("witchlevel")]) {
				if (PlayerPrefs.GetInt ("witchlevel") <= 8) {
					PlayerPrefs.SetInt ("coin", PlayerPrefs.GetInt ("coin") - witchCost [PlayerPrefs.GetInt ("witchlevel")]);
					PlayerPrefs.SetInt ("witchlevel", PlayerPrefs.GetInt ("witchlevel") + 1);
					SetCostUpgrade ();
					if (PlayerPrefs.GetInt ("witchlevel") == 9) {
						upgradeButton.SetActive (false);
					}
				}
				LoadUpgrade ();
			}
			break;
		}
		SetCoinText ();
	}


	//Upgrade Hero
	public void HeroUpgrade()
	{
		transparentPanel.SetActive (true);
		heroPanel.SetActive (true);
	}

	public void LoadHeroStatus(int index)
	{
		// A hero key of 0, or a missing key, means not owned, so the price and buy button are
		// shown; 1 means owned. Any other value leaves both untouched.
		if (PlayerPrefs.GetInt ("hero" + index.ToString()) == 0) {
			heroCost.text = hero [index].price.ToString ();
			buyHeroBtn.SetActive (true);
		} else if (PlayerPrefs.GetInt ("hero" + index.ToString()) == 1) {
			heroCost.text = "Purchased";
			buyHeroBtn.SetActive (false);
		}
	}

	public void LoadHeroInfo()
	{
		health.text = hero[heroType].health.ToString ();
		armor.text = hero [heroType].armor.ToString (); 
		attack.text = hero [heroType].attack.ToString ();
		speed.text = hero [heroType].speed.ToString ();
	}

	public void BuyHero()
	{
		// Ownership is stored before the price is deducted; then the coin text, price label and
		// battle avatars are refreshed. With too few coins nothing happens.
		if (PlayerPrefs.GetInt ("coin") >= hero [heroType].price) {
			PlayerPrefs.SetInt ("hero" + heroType, 1);
			PlayerPrefs.SetInt ("coin", PlayerPrefs.GetInt ("coin") - hero [heroType].price);
			SetCoinText ();
			LoadHeroStatus (heroType);
			LoadBattleHero ();
		}
	}

	public void SelectHero(int index)
	{
		// Stats and name update for any index, but the switch below covers only 0 to 3, so any
		// other index leaves the avatar and borders as they were.
		heroType = index;
		LoadHeroInfo ();
		LoadHeroStatus (heroType);
		heroName.text = names [heroType];
		switch (index) 
		{
		case 0:
			_heroAvatar.sprite = heroSprite [index];
			for(int i = 0; i < heroBorder.Length; i++)
			{
				if (i == index) {
					heroBorder [i].gameObject.SetActive (true);
				} else {
					heroBorder [i].gameObject.SetActive (false);
				}
			}
				break;
		case 1:
			_heroAvatar.sprite = heroSprite [index];
			for(int i = 0; i < heroBorder.Length; i++)
			{
				if (i == index) {
					heroBorder [i].gameObject.SetActive (true);
				} else {
					heroBorder [i].gameObject.SetActive (false);
				}
			}
			break;
		case 2:
			_heroAvatar.sprite = heroSprite [index];
			for(int i = 0; i < heroBorder.Length; i++)
			{
				if (i == index) {
					heroBorder [i].gameObject.SetActive (true);
				} else {
					heroBorder [i].gameObject.SetActive (false);
				}
			}
			break;
		case 3:
			_heroAvatar.sprite = heroSprite [index];
			for(int i = 0; i < heroBorder.Length; i++)
			{
				if (i == index) {
					heroBorder [i].gameObject.SetActive (true);
				} else {
					heroBorder [i].gameObject.SetActive (false);
				}
			}
			break;
		}
	}

	public void LoadBattleHero()
	{
		// Only owned heroes get their sprite; unowned slots keep whatever sprite they already had.
		for (int i = 0; i < heroCanEquip.Length; i++) {
			if (PlayerPrefs.GetInt ("hero" + i) == 1) {
				heroCanEquip [i].sprite = heroSprite [i];
			}
		}
	}

	public void EquipHero(int index)
	{
		// Only an owned hero can be equipped; the loop writes 1 for it and 0 for every other slot,
		// so at most one usehero flag is set.
		if (PlayerPrefs.GetInt ("hero" + index) == 1) {
			for (int i = 0; i < heroCanEquip.Length; i++) {
				if (i == index) {
					PlayerPrefs.SetInt ("usehero" + i, 1);
				} else {
					PlayerPrefs.SetInt ("usehero" + i, 0);
				}
			}
			LoadEqipedHero ();
		}
	}
	public void LoadEqipedHero()
	{
		// Hides the equip button of the equipped hero and shows the rest; with no flags set, every
		// button is shown.
		for (int i = 0; i < heroCanEquip.Length; i++) {
			if (PlayerPrefs.GetInt ("usehero" + i) == 1) {
				equipBtn [i].SetActive (false);
			} else {
				equipBtn [i].SetActive (true);
			}
		}
	}



	//Purchase
	public void Shop()
	{
		transparentPanel.SetActive (true);
		shopPanel.SetActive (true);
	}


	public void Purchase(int index)
	{
		// Adds coins by pack index: 0 gives 5000, 1 gives 10000, 2 gives 15000, and any other
		// index gives 200.
		switch (index) 
		{
		case 0:
			PlayerPrefs.SetInt ("coin", PlayerPrefs.GetInt ("coin") + 5000);
		break;
		case 1:
			PlayerPrefs.SetInt ("coin", PlayerPrefs.GetInt ("coin") + 10000);
		break;
		case 2:
			PlayerPrefs.SetInt ("coin", PlayerPrefs.GetInt ("coin") + 15000);
		break;
		default:
			PlayerPrefs.SetInt ("coin", PlayerPrefs.GetInt ("coin") + 200);
			break;
		}
		SetCoinText ();
	}
		
 
		

	public void Selectlevel()
	{
		
		LoadNewGameMenu();
	}
	//kích hoạt bất đồng bộ  
	private void LoadNewGameMenu()
	{
		// Shown before the coroutine starts, so it covers the menu for the whole load.
		Loadingscreen.SetActive(true);
		StartCoroutine(LoadlevelwithSLiderBar());
	}
	IEnumerator LoadlevelwithSLiderBar()
	{
		//hàm loadScenceAsyn 1 
		ao = SceneManager.LoadSceneAsync(1);
		//đóng 
		ao.allowSceneActivation = false;
		// With activation held back, Unity stops progress at 0.9 and isDone stays false. Once 0.9
		// is seen, the loop waits half a second, then allows activation so the scene switches and
		// isDone turns true; each pass yields one frame.
		while (!ao.isDone)
		{
			if (ao.progress == 0.9f)
			{
				yield return new WaitForSeconds(0.5f);
				ao.allowSceneActivation = true;
			}
			yield return null;
		}
	}

	public void ToCredit()
	{
		creditPanel.SetActive (true);
	}

	public void Exit(int index)
	{
		// The dim backdrop is hidden for every index; 0 to 4 also close the upgrade, hero, shop,
		// battle info or credit panel, and any other index closes only the backdrop.
		if (transparentPanel.activeInHierarchy) {
			transparentPanel.SetActive (false);
		}
		switch (index) 
		{
		case 0:
			updatePanel.SetActive (false);
		break;
		case 1:
			heroPanel.SetActive (false);
		break;
		case 2:
			shopPanel.SetActive (false);
		break;
		case 3:
			battleInfo.SetActive (false);
			break;
		case 4:
			creditPanel.SetActive (false);
			break;
		}
	}


	//Map battle info
	public void SetBattleInfo()
	{
		// Level is zero-based, so level 0 is shown as Level 1; the reward is read at the same
		// zero-based index.
		levelText.text = "The Mystery Steppe " + "- Level " + (level + 1).ToString ();
		coinReward.text = "Reward: " + reward[level].ToString();

	}

	public void SetMapAvatar()
	{
		// Groups levels in fives: 0-4 use sprite 0, 5-9 sprite 1, 10-14 sprite 2, 15-19 sprite 3;
		// level 7, for example, uses sprite 1. Above 19 the sprite is left unchanged.
		if (level <= 4) 
		{
			mapAvatar.sprite = MapAvatarSpr [0];
		} 
		else if (level > 4 && level <= 9) {
			mapAvatar.sprite = MapAvatarSpr [1];
		} 
		else if (level > 9 && level <= 14) {
			mapAvatar.sprite = MapAvatarSpr [2];
		} 
		else if (level > 14 && level <= 19) {
			mapAvatar.sprite = MapAvatarSpr [3];
		}

	}
}
