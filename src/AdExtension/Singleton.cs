namespace AdExtension {
    /// <summary>
    /// The ad code's name for the game's Singleton: AdManager (GameAd answers for it too) and
    /// AdInterstitial are reached through Instance.
    /// </summary>
    public class Singleton<T> : global::Singleton<T> where T : UnityEngine.MonoBehaviour {
    }
}
