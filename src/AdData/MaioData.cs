using System;
namespace AdData {
    /// <summary>
    /// The maio settings (JSON "maio"). No field of it is read yet.
    /// </summary>
    [Serializable]
    public class MaioData {
    }
}
