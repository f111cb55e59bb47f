using System;
using System.Globalization;
using System.IO;

namespace checkMAMPservers
{
    public class Settings
    {
        /// <summary>
        /// The checker lives in the stack's install folder, so that folder is the running program's
        /// own one; it ends with a folder separator, which a test runner's domain may leave off.
        /// </summary>
        public static string GetBaseBridatiaPath()
        {
            string path = AppDomain.CurrentDomain.BaseDirectory;
            return path.EndsWith(Path.DirectorySeparatorChar.ToString()) ? path : path + Path.DirectorySeparatorChar;
        }

        public static string GetCurrentLanguageCode()
        {
            return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
        }
    }
}
