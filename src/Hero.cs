/// <summary>
/// A hero the player can buy in the menu: its price in coins and its stats.
/// </summary>
[System.Serializable]
public class Hero
{
	public int price;
	public float health, attack, armor, speed;
}
