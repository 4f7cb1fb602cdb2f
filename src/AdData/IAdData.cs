namespace AdData {
    /// <summary>
    /// Marks a network's settings asset.
    /// </summary>
    public interface IAdData {
    }
}
