/*
 * Shows the player's coin count in this object's Text, subscribing to coin changes while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerCoinsText : MonoBehaviour
{
    Text _text;

    void Awake()
    {
        _text = GetComponent<Text>();
    }

    void OnEnable()
    {
        Player.OnCoinsChanged += UpdateCoinsText;
        // Fills in the current count immediately, since no change event may fire soon.
        UpdateCoinsText(Player.Coins);
    }

    void OnDisable()
    {
        Player.OnCoinsChanged -= UpdateCoinsText;
    }

    private void UpdateCoinsText(long coins)
    {
        _text.text = coins.ToSpacedString();
        Canvas.ForceUpdateCanvases();
    }
}
