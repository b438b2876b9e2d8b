/*
 * Menu-scene tests that call Menu's button methods directly and check the saved ints and the shown
 * objects. Each test builds a fresh menu in the constructor and opens it with one frame. Saved
 * values are set before that frame so that the menu's startup reads them. The scene switch is
 * checked by running game time through Engine.Run.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test lays out the menu scene as the example does, with nothing saved.</summary>
public class MenuTests
{
	/// <summary>
	/// The engine, Time and PlayerPrefs are static, so a value left behind by an earlier test (a
	/// zero time scale, a development build, saved coins) would carry over without these resets.
	/// </summary>
	public MenuTests()
	{
		Time.timeScale = 1f;
		Engine.DevelopmentBuild = false;
		PlayerPrefs.DeleteAll();
		Scenes.Register();
		Engine.LoadScene(0);
	}

	/// <summary>
	/// One frame wakes and starts only the scripts on active objects. Scripts on the panels laid
	/// out hidden stay asleep.
	/// </summary>
	static Menu Open()
	{
		Engine.Frame();
		return Engine.Find<Menu>();
	}

	[Fact]
	public void MenuOpensOnTheSavedProgress()
	{
		PlayerPrefs.SetInt("level", 2);
		PlayerPrefs.SetInt("swordlevel", 3);
		PlayerPrefs.SetInt("usehero1", 1);
		PlayerPrefs.SetInt("coin", 750);
		var menu = Open();
		// With level 2 saved, towers 0, 1 and 2 show and tower 3 stays hidden.
		Assert.Equal(new[] { true, true, true, false }, menu.towerLevel.Take(4).Select(tower => tower.activeSelf));
		Assert.Single(menu.upgradeBorderLight, light => light.gameObject.activeSelf);
		Assert.True(menu.upgradeBorderLight[0].gameObject.activeSelf);
		Assert.Equal("castleHp", menu.upgradeInfo.text);
		Assert.Equal("100", menu.costUpgrade.text);
		// Pips fill from the end: swordlevel 3 marks the last three of nine, indices 6 to 8.
		Assert.Equal(Enumerable.Range(0, 9).Select(i => i >= 6), menu.swordLevel.Select(pip => pip.sprite == menu.upgraded));
		// Hero 0 is built with i = 1, giving health 100, attack 20, armor 5 and speed 1.
		Assert.Equal(new[] { "100", "20", "5", "1" }, new[] { menu.health, menu.attack, menu.armor, menu.speed }.Select(stat => stat.text));
		Assert.Equal("500", menu.heroCost.text);
		Assert.Equal("hero0", menu.heroName.text);
		Assert.Equal(menu.heroSprite[0], menu._heroAvatar.sprite);
		Assert.Equal(new[] { true, false, false, false }, menu.heroBorder.Select(border => border.gameObject.activeSelf));
		// Only the equip button of hero 1, the one saved as in use, is hidden.
		Assert.Equal(new[] { true, false, true, true }, menu.equipBtn.Select(button => button.activeSelf));
		Assert.Equal("750", menu.coinsText.text);
	}

	[Fact]
	public void LevelMapPlaysTheMapMusic()
	{
		var menu = Open();
		menu.ToLevelSelect();
		var music = Audio.instance.source2;
		Assert.True(music.isPlaying && music.loop);
		Assert.Equal("bgAudio1", music.clip.name);
		Assert.True(menu.roadMap.activeSelf && menu.smallPanel.activeSelf);
	}

	[Fact]
	public void BattleInfoShowsTheChosenLevel()
	{
		PlayerPrefs.SetInt("hero2", 1);
		var menu = Open();
		menu.SelectLevel(7);
		// Index 7 shows as level 8, and reward[7] is 8 × 100 = 800. Only hero 2 is saved as owned,
		// so only slot 2 gets a sprite.
		Assert.Equal("The Mystery Steppe - Level 8", menu.levelText.text);
		Assert.Equal("Reward: 800", menu.coinReward.text);
		Assert.Equal(new[] { null, null, menu.heroSprite[2], null }, menu.heroCanEquip.Select(slot => slot.sprite));
		Assert.Equal(menu.MapAvatarSpr[1], menu.mapAvatar.sprite);
		Assert.True(menu.battleInfo.activeSelf);
	}

	[Fact]
	public void MapAvatarFollowsBandsOfFiveLevels()
	{
		var menu = Open();
		// Each pair maps a level to its band as level divided by 5, so 9 gives 1 and 10 gives 2.
		foreach (var (level, band) in new[] { (4, 0), (5, 1), (9, 1), (10, 2), (14, 2), (15, 3), (19, 3), (0, 0) }) {
			Menu.level = level;
			menu.SetMapAvatar();
			Assert.Equal(menu.MapAvatarSpr[band], menu.mapAvatar.sprite);
		}
		Menu.level = 20;
		menu.SetMapAvatar();
		Assert.Equal(menu.MapAvatarSpr[0], menu.mapAvatar.sprite);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void StartingABattleLoadsItsSceneAfterTheLoadingScreen(bool playGame)
	{
		var menu = Open();
		menu.ToLevelSelect();
		menu.SelectLevel(3);
		if (playGame)
			menu.PlayGame();
		else
			menu.Selectlevel();
		// After ToLevelSelect started the music, PlayGame leaves it stopped, while Selectlevel
		// leaves it playing.
		Assert.Equal(!playGame, Audio.instance.source2.isPlaying);
		Assert.True(menu.Loadingscreen.activeSelf);
		// 0.4 s is 24 frames and the menu is still loaded. The next 0.2 s brings the total to 36
		// frames, by which point build index 1 is loaded. Menu.level is static, so the chosen 3
		// outlives the load.
		Engine.Run(0.4f);
		Assert.Same(menu, Engine.Find<Menu>());
		Engine.Run(0.2f);
		Assert.Null(Engine.Find<Menu>());
		Assert.NotNull(Engine.Find<Castle>());
		Assert.Equal(3, Menu.level);
	}

	[Fact]
	public void UpgradeChargesTheCurrentLevelAndFillsTheNextPip()
	{
		PlayerPrefs.SetInt("coin", 1000);
		var menu = Open();
		menu.ArmyUpgrade();
		Assert.True(menu.transparentPanel.activeSelf && menu.updatePanel.activeSelf);
		var keys = new[] { "castlelevel", "armysizelevel", "manalevel", "swordlevel", "archerlevel", "witchlevel" };
		var pips = new[] { menu.castleHpLevel, menu.armySizeLevel, menu.manaLevel, menu.swordLevel, menu.archerLevel, menu.witchLevel };
		var costs = new[] { menu.castleCost, menu.armysizeCost, menu.manaCost, menu.swordCost, menu.archerCost, menu.witchCost };
		for (int i = 0; i < keys.Length; i++) {
			menu.UpgradeInfo(i);
			Assert.Single(menu.upgradeBorderLight, light => light.gameObject.activeSelf);
			Assert.True(menu.upgradeBorderLight[i].gameObject.activeSelf);
			Assert.Equal(menu.textInfor[i], menu.upgradeInfo.text);
			Assert.Equal(costs[i][0].ToString(), menu.costUpgrade.text);
			// Coins are read again before each upgrade because every row spends. 1000 covers all
			// six first levels: 100 + 120 + 140 + 160 + 180 + 200 = 900.
			int coins = PlayerPrefs.GetInt("coin");
			menu.Upgrade();
			Assert.Equal(1, PlayerPrefs.GetInt(keys[i]));
			Assert.Equal((coins - costs[i][0]).ToString(), menu.coinsText.text);
			Assert.Equal(costs[i][1].ToString(), menu.costUpgrade.text);
			// After one upgrade only the last pip, index 8, shows the upgraded sprite.
			Assert.Equal(Enumerable.Range(0, 9).Select(pip => pip == 8), pips[i].Select(pip => pip.sprite == menu.upgraded));
		}
	}

	[Fact]
	public void UpgradeStopsWithTooFewCoinsAndAtTheTopLevel()
	{
		// 99 is one coin short of castleCost[0], which is 100.
		PlayerPrefs.SetInt("coin", 99);
		var menu = Open();
		menu.Upgrade();
		Assert.Equal(0, PlayerPrefs.GetInt("castlelevel"));
		Assert.Equal("99", menu.coinsText.text);

		// Castle level 8 costs castleCost[8] = 900, so 5000 drops to 4100. Level 9 hides the
		// upgrade button, and a second Upgrade changes neither level nor coins.
		PlayerPrefs.SetInt("castlelevel", 8);
		PlayerPrefs.SetInt("coin", 5000);
		menu.UpgradeInfo(0);
		menu.Upgrade();
		Assert.Equal(9, PlayerPrefs.GetInt("castlelevel"));
		Assert.False(menu.upgradeButton.activeSelf);
		menu.Upgrade();
		Assert.Equal(9, PlayerPrefs.GetInt("castlelevel"));
		Assert.Equal("4100", menu.coinsText.text);
	}

	[Fact]
	public void BuyHeroWithItsPrice()
	{
		// Hero 2's price is 3 × 500 = 1500, exactly the coins given, so the purchase leaves 0.
		PlayerPrefs.SetInt("coin", 1500);
		var menu = Open();
		menu.HeroUpgrade();
		Assert.True(menu.transparentPanel.activeSelf && menu.heroPanel.activeSelf);
		menu.SelectHero(2);
		Assert.Equal(new[] { "300", "60", "15", "3" }, new[] { menu.health, menu.attack, menu.armor, menu.speed }.Select(stat => stat.text));
		Assert.Equal("hero2", menu.heroName.text);
		Assert.Equal(menu.heroSprite[2], menu._heroAvatar.sprite);
		Assert.Equal(new[] { false, false, true, false }, menu.heroBorder.Select(border => border.gameObject.activeSelf));
		Assert.Equal("1500", menu.heroCost.text);
		menu.BuyHero();
		Assert.Equal(1, PlayerPrefs.GetInt("hero2"));
		Assert.Equal("Purchased", menu.heroCost.text);
		Assert.False(menu.buyHeroBtn.activeSelf);
		Assert.Equal("0", menu.coinsText.text);
		Assert.Equal(menu.heroSprite[2], menu.heroCanEquip[2].sprite);
	}

	[Fact]
	public void BuyHeroWithTooFewCoinsBuysNothing()
	{
		// 499 is one coin short of hero 0's price of 500.
		PlayerPrefs.SetInt("coin", 499);
		var menu = Open();
		menu.BuyHero();
		Assert.Equal(0, PlayerPrefs.GetInt("hero0"));
		Assert.Equal("500", menu.heroCost.text);
		Assert.True(menu.buyHeroBtn.activeSelf);
		Assert.Equal("499", menu.coinsText.text);
		Assert.Null(menu.heroCanEquip[0].sprite);
	}

	[Fact]
	public void EquipHeroLeavesOneOwnedHeroEquipped()
	{
		PlayerPrefs.SetInt("hero1", 1);
		PlayerPrefs.SetInt("usehero3", 1);
		var menu = Open();
		menu.EquipHero(1);
		menu.EquipHero(2);
		// The final state shows hero 1 as the only hero in use: EquipHero(2), on a hero that is
		// not owned, does not change it, and the saved usehero3 is cleared.
		Assert.Equal(new[] { 0, 1, 0, 0 }, Enumerable.Range(0, 4).Select(i => PlayerPrefs.GetInt("usehero" + i)));
		Assert.Equal(new[] { true, false, true, true }, menu.equipBtn.Select(button => button.activeSelf));
	}

	[Fact]
	public void ShopPurchasesAddCoins()
	{
		var menu = Open();
		menu.Shop();
		Assert.True(menu.transparentPanel.activeSelf && menu.shopPanel.activeSelf);
		// The running totals show each purchase adding 5000, 10000, 15000 and 200 coins.
		foreach (var (index, coins) in new[] { (0, 5000), (1, 15000), (2, 30000), (3, 30200) }) {
			menu.Purchase(index);
			Assert.Equal(coins.ToString(), menu.coinsText.text);
		}
	}

	[Fact]
	public void ExitClosesThePanelItNames()
	{
		var menu = Open();
		menu.ToCredit();
		Assert.True(menu.creditPanel.activeSelf);
		// open[i] and panels[i] are paired by the index passed to Exit.
		Action[] open = { menu.ArmyUpgrade, menu.HeroUpgrade, menu.Shop, () => menu.SelectLevel(0), menu.ToCredit };
		var panels = new[] { menu.updatePanel, menu.heroPanel, menu.shopPanel, menu.battleInfo, menu.creditPanel };
		for (int i = 0; i < panels.Length; i++) {
			open[i]();
			// The shared backdrop is shown again before each Exit, so every index is checked for
			// hiding it.
			menu.transparentPanel.SetActive(true);
			menu.Exit(i);
			Assert.False(menu.transparentPanel.activeSelf);
			Assert.False(panels[i].activeSelf);
		}
	}

	[Fact]
	public void PressingDErasesAllProgressInADevelopmentBuildOnly()
	{
		PlayerPrefs.SetInt("coin", 500);
		Open();
		// A pressed key reads as down for the next frame only, so it is pressed again for the
		// development-build check.
		Engine.Press(KeyCode.D);
		Engine.Frame();
		Assert.Equal(500, PlayerPrefs.GetInt("coin"));
		Engine.DevelopmentBuild = true;
		Engine.Press(KeyCode.D);
		Engine.Frame();
		Assert.Equal(0, PlayerPrefs.GetInt("coin"));
	}

	[Fact]
	public void BackgroundPrintsTheScreenHeight()
	{
		var output = new StringWriter();
		var console = Console.Out;
		// The console is redirected only around Open, because the background script writes the
		// screen height during that first frame. The stub's Screen.height is 720.
		Console.SetOut(output);
		Open();
		Console.SetOut(console);
		Assert.Equal("720", output.ToString().Trim());
	}
}
