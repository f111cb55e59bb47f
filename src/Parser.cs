using System.Text.RegularExpressions;

namespace checkMAMPservers
{
    /// <summary>
    /// Reads single values from the stack's Apache, MySQL and Nginx config files. A missing file or
    /// line gives an empty string, or 0 for the Nginx port.
    /// </summary>
    public class Parser
    {
        private string apacheConfText;
        private string mysqlConfText;

        public Parser(string apacheconfpath, string mysqlconfpath)
        {
            apacheConfText = FileManager.LoadTextFromFile(apacheconfpath);
            mysqlConfText = FileManager.LoadTextFromFile(mysqlconfpath);
        }

        /// <summary>
        /// Port of the first Listen line, with or without an address: "Listen 127.0.0.1:8080" gives
        /// 8080.
        /// </summary>
        public string getApachePortFromConf()
        {
            return GetFirstGroup(apacheConfText, @"^\s*Listen\s+(?:\S*:)?(\d+)");
        }

        public string GetMySQLDataDirFromConf()
        {
            return GetFirstGroup(mysqlConfText, "^\\s*datadir\\s*=\\s*\"?([^\"\\r\\n]*?)\"?\\s*$");
        }

        public int getNginxListenPort()
        {
            string nginxConfText = FileManager.LoadTextFromFile(Settings.GetBaseBridatiaPath() + Constants.nginxconfpath);
            int port = 0;
            int.TryParse(GetFirstGroup(nginxConfText, @"^\s*listen\s+(?:\S*:)?(\d+)"), out port);
            return port;
        }

        /// <summary>
        /// Last folder of the Apache config's PHPIniDir line: "C:/BRIDATIA/conf/php8.1.1/" gives
        /// php8.1.1.
        /// </summary>
        public string GetPHPversion()
        {
            return GetFirstGroup(apacheConfText, "^\\s*PHPIniDir\\s+\"?(?:[^\"\\r\\n]*[/\\\\])?([^\"/\\\\\\r\\n]+)[/\\\\]?\"?\\s*$");
        }

        private static string GetFirstGroup(string text, string pattern)
        {
            Match m = Regex.Match(text, pattern, RegexOptions.Multiline | RegexOptions.IgnoreCase);
            return m.Success ? m.Groups[1].Value : string.Empty;
        }
    }
}
