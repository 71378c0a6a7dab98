/*
 * Copies the player's currency into the text on every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class moneyview : MonoBehaviour
{
	public Text text;

	void Update()
	{
		text.text = GameManager.Instance.playerInfo.xpCurrency.ToString();
	}
}
