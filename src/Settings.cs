using System;
using System.Globalization;

namespace checkMAMPservers
{
    public class Settings
    {
        /// <summary>
        /// The checker lives in the stack's install folder, so that folder is the running program's
        /// own one; it ends with a folder separator.
        /// </summary>
        public static string GetBaseBridatiaPath()
        {
            return AppDomain.CurrentDomain.BaseDirectory;
        }

        public static string GetCurrentLanguageCode()
        {
            return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
        }
    }
}
