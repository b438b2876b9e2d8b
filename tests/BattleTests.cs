/*
 * Battle-scene tests. The constructor puts back the static state that other tests may have changed
 * (time scale and saved ints), registers the layouts and loads build index 1, so each test starts
 * with a new castle, game manager and hidden effect. Each single Engine.Frame call then runs one
 * round of Awake, Start and Update on the active objects.
 */
using UnityEngine;
using Xunit;

/// <summary>Each test lays out the battle scene as the example does.</summary>
public class BattleTests
{
	public BattleTests()
	{
		Time.timeScale = 1f;
		PlayerPrefs.DeleteAll();
		Scenes.Register();
		Engine.LoadScene(1);
	}

	[Fact]
	public void CastleStandsAtTheLeftEdgeWithItsLevelsHealthUntilItFalls()
	{
		PlayerPrefs.SetInt("castlelevel", 3);
		Engine.Frame();
		var castle = Castle.instance;
		// The camera sits at x 0 with orthographic size 5 on a 1280 by 720 screen, so the view is
		// 10 high and 10 × 1280 / 720 ≈ 17.78 wide. Its left edge is half of that, about -8.889,
		// which is what -5 × width / height gives.
		Assert.Equal(-5f * Screen.width / Screen.height, castle.transform.position.x, 4);
		Assert.Equal(0f, castle.transform.position.y, 4);
		Assert.Equal(GameManager.instance.castleHp[3], castle.health);
		Assert.False(GameManager.instance.gameFinish);
		castle.health = 0;
		Engine.Frame();
		Assert.True(GameManager.instance.gameFinish);
	}

	[Fact]
	public void DestroyEffectFreezesTheGameOnceItsParticlesStop()
	{
		var effect = Engine.Objects.Find(gameObject => gameObject.name == "castleEffect");
		var particles = effect.GetComponent<ParticleSystem>();
		effect.SetActive(true);
		particles.Play();
		Engine.Frame();
		Assert.True(effect.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		particles.Stop();
		Engine.Frame();
		Assert.False(effect.activeSelf);
		Assert.Equal(0f, Time.timeScale);
	}
}
