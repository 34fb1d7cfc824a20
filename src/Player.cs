/// <summary>
/// Keeps a static coin balance; each set, even to an unchanged value, raises OnCoinsChanged with it
/// when a handler is attached.
/// </summary>
public static class Player
{
    public delegate void OnCoinsChangedDelegate(long coins);

    public static event OnCoinsChangedDelegate OnCoinsChanged;

    private static long _coins;

    public static long Coins
    {
        get { return _coins; }
        set
        {
            _coins = value;
            if (OnCoinsChanged != null)
            {
                OnCoinsChanged(_coins);
            }
        }
    }
}
