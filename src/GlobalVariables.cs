/// <summary>
/// Static fields shared across the game: three strings holding their own names, a coin count and a
/// barrier flag.
/// </summary>
public class GlobalVariables
{
    public static string CarSelectedID = "CarSelectedID";

    public static string GameResultCount = "GameResultCount";

    public static string PlayerBestRecord = "PlayerBestRecord";

    public static int PlayerCoin;

    public static bool HasCreateFirstBarrier;
}
