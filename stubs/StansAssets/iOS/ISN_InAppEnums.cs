// Stand-in for ISN_InAppType and ISN_InAppPriceTier (Stan's Assets iOS Native): App Store product kinds and price tiers (the game reads a tier as its int).
public enum ISN_InAppType
{
}

public enum ISN_InAppPriceTier
{
}
