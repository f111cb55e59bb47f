/*
 * Collects the fixed names the checker shares: the web-server choices read from the config, the
 * process names it searches for, config file paths relative to the install folder, and the Windows
 * service names it queries.
 */
namespace checkMAMPservers
{
    public class Constants
    {
        // Values of the WebServer key in BRIDATIA.exe.config.
        public const string apache_app = "Apache";
        public const string nginx_app = "Nginx";

        /// <summary>
        /// Process names as Process.GetProcessesByName takes them, without an .exe extension.
        /// </summary>
        public const string PROC_APACHE = "httpd";
        public const string PROC_MYSQL = "mysqld";
        public const string PROC_NGINX = "nginx";
        public const string PROC_BRIDATIA = "BRIDATIA";
        public const string PROC_BRIDATIAPRO = "BRIDATIA PRO";

        /// <summary>
        /// Relative paths; callers put Settings.GetBaseBridatiaPath() in front, which already ends
        /// with a separator.
        /// </summary>
        public const string mainconfPath = "conf\\";
        public const string apacheconfpath = mainconfPath + "apache\\httpd.conf";
        public const string mysqlconfpath = mainconfPath + "mysql\\my.ini";
        public const string nginxconfpath = mainconfPath + "nginx\\nginx.conf";
        public const string vhostfilesfolder = mainconfPath + "vhosts";

        public const string apacheservicename = "BRIDATIAApache";
        public const string servicenamenginx = "BRIDATIANginx";
        public const string mysqlservicename = "BRIDATIAMySQL";
        public const string servicenamemamppro = "BRIDATIAPRO";
        public const string serviceNameBridatiaDNS = "BRIDATIADNS";
        public const string servicenameemailrelay = "BRIDATIAEmailRelay";
        public const string servicememcached = "BRIDATIAMemcached";

        public const string mampdownloadsite = "downloads.bridatia.com";
    }
}
