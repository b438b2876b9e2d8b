using UnityEngine;

/// <summary>
/// The battle's state: the castle's health for each castle level and whether the battle is over.
/// </summary>
public class GameManager : MonoBehaviour
{
	public static GameManager instance;
	public float[] castleHp;
	public bool gameFinish;

	void Awake ()
	{
		instance = this;
	}
}
