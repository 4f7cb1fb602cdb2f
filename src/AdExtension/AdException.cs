using System;
namespace AdExtension {
    /// <summary>
    /// A failure of an ad network. The message is kept exactly as given, because AdManager reads
    /// the network's name back out of it.
    /// </summary>
    public class AdException : Exception {
        public AdException(string message) : base(message) {
        }

        public AdException(string message, Exception inner) : base(message, inner) {
        }
    }

    /// <summary> 初期化の失敗 </summary>
    public class AdInitException : AdException {
        public AdInitException(string message) : base(message) {
        }

        public AdInitException(string message, Exception inner) : base(message, inner) {
        }
    }

    /// <summary> 表示の失敗 </summary>
    public class AdShowException : AdException {
        public AdShowException(string message, Exception inner) : base(message, inner) {
        }
    }

    /// <summary> 非表示の失敗 </summary>
    public class AdHideException : AdException {
        public AdHideException(string message, Exception inner) : base(message, inner) {
        }
    }
}
