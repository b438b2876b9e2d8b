using UnityEngine;

/// <summary>
/// The game's music: source2 plays the background clips in bgAudio.
/// </summary>
public class Audio : MonoBehaviour
{
	public static Audio instance;
	public AudioSource source2;
	public AudioClip[] bgAudio;

	void Awake ()
	{
		instance = this;
	}
}
