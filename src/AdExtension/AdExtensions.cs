using System;
using System.Globalization;
namespace AdExtension {
    public static class AdExtensions {
        /// <summary>
        /// The ad code's name for PublicMethod.StringBuild.
        /// </summary>
        public static string StringBuild(params object[] values) {
            return PublicMethod.StringBuild(values);
        }

        /// <summary>
        /// Runs the action. An AdException passes on as thrown; any other exception becomes an
        /// AdException with the same message.
        /// </summary>
        public static void ExceptionCheck(Action action) {
            try {
                action();
            }
            catch (AdException) {
                throw;
            }
            catch (Exception e) {
                throw new AdException(e.Message, e);
            }
        }

        /// <summary>
        /// "admob" gives "Admob".
        /// </summary>
        public static string ToTitleCase(string value) {
            if (string.IsNullOrEmpty(value)) {
                return value;
            }
            return CultureInfo.InvariantCulture.TextInfo.ToTitleCase(value);
        }
    }
}
