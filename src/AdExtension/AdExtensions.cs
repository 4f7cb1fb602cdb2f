using System;
using System.Globalization;
using System.Text;
namespace AdExtension {
    public static class AdExtensions {
        /// <summary>
        /// Joins the values' texts in order; a null value adds nothing.
        /// </summary>
        public static string StringBuild(params object[] values) {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < values.Length; i++) {
                builder.Append(values[i]);
            }
            return builder.ToString();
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
