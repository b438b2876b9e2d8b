/*
 * Waits for its particle effect to stop while active, then freezes game time and hides the effect.
 */
using UnityEngine;

public class EffectDestroy : MonoBehaviour {
	private ParticleSystem castleEff;

	void Awake () 
	{
		castleEff = GetComponent<ParticleSystem>();

	}
	
	// Update is called once per frame
	void Update () 
	{
		if (castleEff.gameObject.activeInHierarchy) {
			if (!castleEff.isPlaying) 
			{
				Time.timeScale = 0;
				castleEff.gameObject.SetActive(false);
			}
		}
	}
}
