using System;

namespace checkMAMPservers
{
    public class SimpleLogger
    {
        /// <summary>
        /// Appends the line with its time to BRIDATIA.log in the install folder; AppendTextToFile
        /// turns any failure into false, so logging never throws.
        /// </summary>
        public static void Add2LogDirectly(string text)
        {
            FileManager.AppendTextToFile(Settings.GetBaseBridatiaPath() + "BRIDATIA.log", DateTime.Now.ToString("s") + " " + text + Environment.NewLine);
        }
    }
}
