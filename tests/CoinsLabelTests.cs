/*
 * Tests that the coins label shows the space-grouped balance, stays unchanged while inactive, and
 * picks up the value set while it was hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CoinsLabelTests
{
    [Fact]
    public void LabelShowsSpacedBalanceAndCatchesUpWhenActiveAgain()
    {
        // The balance is set before the label exists, so the first text cannot come from a change
        // event.
        Player.Coins = 1234567;
        GameObject label = new GameObject();
        Text text = label.AddComponent<Text>();
        label.AddComponent<PlayerCoinsText>();
        Assert.Equal("1 234 567", text.text);

        Player.Coins = 950;
        Assert.Equal("950", text.text);

        label.SetActive(false);
        Player.Coins = -12000;
        Assert.Equal("950", text.text);
        label.SetActive(true);
        Assert.Equal("-12 000", text.text);
    }
}
