// Stand-in for the Five ad SDK's ad format enum.
public enum FiveAdFormat
{
    INTERSTITIAL_PORTRAIT,
    INTERSTITIAL_LANDSCAPE
}
