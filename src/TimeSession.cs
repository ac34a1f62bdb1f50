/// <summary>
/// Season indices as held in GameDateTime.currentSession, one per item season flag (isSP, isSU,
/// isFA, isSS). The fourth flag, isSS, belongs to calendar slot 3 (SeasonName.Odd), the same
/// pairing VendorSellUI and randomItemControl use, so Winter here is 3. The snow season
/// (SeasonName.Winter, slot 4) has no flag and matches none of these.
/// </summary>
public static class TimeSession
{
    public const int Spring = 0;
    public const int Summer = 1;
    public const int Fall = 2;
    public const int Winter = 3;
}
