/*
 * Places the castle at the left screen edge, halfway up, takes its health from the saved castle
 * level, and marks the game finished once health reaches zero.
 */
using UnityEngine;

public class Castle : MonoBehaviour
{
	public static Castle instance;
	public float health = 1f;
	public bool finish;
	// Use this for initialization
	void Start () 
    {
		transform.position = new Vector3 (Camera.main.ScreenToWorldPoint (new Vector3 (0, 0, 0)).x, Camera.main.ScreenToWorldPoint (new Vector3 (0, Screen.height / 2f, 0)).y, 0);
		instance = this;
		health = GameManager.instance.castleHp[PlayerPrefs.GetInt("castlelevel")];
	}

	void Update()
	{
		if (health <= 0) {
			GameManager.instance.gameFinish = true;
		}
	}
}
