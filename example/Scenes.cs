// The game's two scenes, laid out in code as Unity would load them: build index 0 is the menu, 1 the
// battle. Art and sound are blank placeholders named after their field.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Engine.LoadScene looks up a layout by its build index, so this must run before any scene is
	/// loaded.
	/// </summary>
	public static void Register()
	{
		Engine.Scenes[0] = LayOutMenu;
		Engine.Scenes[1] = LayOutBattle;
	}

	/// <summary>
	/// Each GameObject adds itself to Engine.Objects when it is made. The order here is therefore
	/// the order in which Engine.Find and each frame visit the objects, and the camera made first
	/// is the one Camera.main returns.
	/// </summary>
	static void LayOutMenu()
	{
		// ScreenToWorldPoint adds the screen offset to this centre. With x and y at 0, the middle
		// of the screen maps to the world origin.
		Make<Camera>("Main Camera").transform.position = new Vector3(0, 0, -10);
		var audio = Make<Audio>("Audio");
		// The source is added to the Audio object's own GameObject, so the music plays on the
		// object that holds the clips.
		audio.source2 = audio.gameObject.AddComponent<AudioSource>();
		audio.bgAudio = new[] { new AudioClip { name = "bgAudio0" }, new AudioClip { name = "bgAudio1" } };
		Make<RectTransform>("background").gameObject.AddComponent<ScaleBackground>();

		var menu = Make<Menu>("Menu");
		menu.bgScroll = Make<ScrollRect>("bgScroll");
		// Hidden panels are skipped by Engine.Find, and their scripts get no Awake, Start or
		// Update until they are shown.
		menu.transparentPanel = Object("transparentPanel", false);
		menu.creditPanel = Object("creditPanel", false);
		menu.roadMap = Object("roadMap", false);
		menu.smallPanel = Object("smallPanel", false);
		menu.startBtn = Art("startBtn");
		menu.startBtnImg = Make<Image>("startBtnImg");

		menu.battleInfo = Object("battleInfo", false);
		menu.levelText = Make<Text>("levelText");
		menu.coinReward = Make<Text>("coinReward");
		menu.heroCanEquip = Many<Image>("heroCanEquip", 4);
		menu.heroAvatar = Art("heroAvatar");
		menu.equipBtn = Objects("equipBtn", 4, true);
		// reward[i] is (i + 1) × 100, so index 7 gives 800 and index 19 gives 2000.
		menu.reward = Enumerable.Range(1, 20).Select(i => i * 100).ToArray();
		menu.mapAvatar = Make<Image>("mapAvatar");
		menu.MapAvatarSpr = Enumerable.Range(0, 4).Select(i => Art("MapAvatarSpr" + i)).ToArray();

		menu.upgradeButton = Object("upgradeButton", true);
		menu.updatePanel = Object("updatePanel", false);
		menu.upgradeBorder = Many<Image>("upgradeBorder", 6);
		menu.upgradeBorderLight = Many<Image>("upgradeBorderLight", 6);
		menu.upgradeInfo = Make<Text>("upgradeInfo");
		// One name per upgrade row, in the same order as the six level and cost arrays below.
		menu.textInfor = new[] { "castleHp", "armySize", "mana", "sword", "archer", "witch" };
		menu.upgraded = Art("upgraded");
		menu.castleHpLevel = Many<Image>("castleHpLevel", 9);
		// Ten prices, 100 up to 1000. The cost for a saved level n is entry n, for example 900 at
		// level 8.
		menu.castleCost = Costs(100);
		menu.armySizeLevel = Many<Image>("armySizeLevel", 9);
		menu.armysizeCost = Costs(120);
		menu.manaLevel = Many<Image>("manaLevel", 9);
		menu.manaCost = Costs(140);
		menu.swordLevel = Many<Image>("swordLevel", 9);
		menu.swordCost = Costs(160);
		menu.archerLevel = Many<Image>("archerLevel", 9);
		menu.archerCost = Costs(180);
		menu.witchLevel = Many<Image>("witchLevel", 9);
		menu.witchCost = Costs(200);
		menu.costUpgrade = Make<Text>("costUpgrade");

		menu.heroPanel = Object("heroPanel", false);
		// Hero i is built from i + 1: hero 2 has price 1500, health 300, attack 60, armor 15 and
		// speed 3.
		menu.hero = Enumerable.Range(1, 4).Select(i => new Hero { price = i * 500, health = i * 100, attack = i * 20, armor = i * 5, speed = i }).ToArray();
		menu.heroCost = Make<Text>("heroCost");
		menu.buyHeroBtn = Object("buyHeroBtn", true);
		menu.health = Make<Text>("health");
		menu.attack = Make<Text>("attack");
		menu.armor = Make<Text>("armor");
		menu.speed = Make<Text>("speed");
		menu.heroSprite = Enumerable.Range(0, 4).Select(i => Art("heroSprite" + i)).ToArray();
		menu._heroAvatar = Make<Image>("_heroAvatar");
		menu.heroBorder = Many<Image>("heroBorder", 4);
		menu.heroName = Make<Text>("heroName");
		menu.names = Enumerable.Range(0, 4).Select(i => "hero" + i).ToArray();

		menu.shopPanel = Object("shopPanel", false);
		// Twenty hidden objects named towerLevel0 to towerLevel19.
		menu.towerLevel = Objects("towerLevel", 20, false);
		menu.coinsText = Make<Text>("coinsText");
		menu.Loadingscreen = Object("Loadingscreen", false);
	}

	static void LayOutBattle()
	{
		Make<Camera>("Main Camera").transform.position = new Vector3(0, 0, -10);
		// Ten castle healths, 100 to 1000, indexed by the saved castle level, so level 3 gives
		// 400.
		Make<GameManager>("GameManager").castleHp = Enumerable.Range(1, 10).Select(i => i * 100f).ToArray();
		Make<Castle>("Castle");
		// The effect starts hidden, so its EffectDestroy is not woken until the object is shown.
		Make<ParticleSystem>("castleEffect", false).gameObject.AddComponent<EffectDestroy>();
	}

	static GameObject Object(string name, bool shown)
	{
		var gameObject = new GameObject(name);
		gameObject.SetActive(shown);
		return gameObject;
	}

	/// <summary>
	/// Names take the index as a suffix, from 0 to count - 1.
	/// </summary>
	static GameObject[] Objects(string name, int count, bool shown) =>
		Enumerable.Range(0, count).Select(i => Object(name + i, shown)).ToArray();

	static T Make<T>(string name, bool shown = true) where T : Component, new() => Object(name, shown).AddComponent<T>();

	static T[] Many<T>(string name, int count) where T : Component, new() =>
		Objects(name, count, true).Select(o => o.AddComponent<T>()).ToArray();

	/// <summary>
	/// A sprite belongs to no object, so it never appears in Engine.Objects. Tests compare sprites
	/// by reference.
	/// </summary>
	static Sprite Art(string name) => new Sprite { name = name };

	/// <summary>
	/// Ten entries, step × 1 up to step × 10.
	/// </summary>
	static int[] Costs(int step) => Enumerable.Range(1, 10).Select(i => i * step).ToArray();
}
