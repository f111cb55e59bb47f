/*
 * Reports whether the stack is active, as process and service checks that return integer codes.
 * CheckRunnig returns 2 when another app, the configured web server or MySQL is running, and 0
 * otherwise. CheckServices returns 1 when any of seven named services is active, and 0 otherwise.
 * The web server is chosen from the "WebServer" value in BRIDATIA.exe.config under the base path.
 * A Parser over the Apache and MySQL config files supplies ports, the PHP version and the MySQL
 * data directory.
 */
using System;
using System.Diagnostics;
using System.Management;
using System.Text.RegularExpressions;
using System.ServiceProcess;
using System.Security.Principal;

namespace checkMAMPservers {
    class ProcessChecker {
        private Parser parse { get; set; }
        public ProcessChecker() {
            parse = new Parser(Settings.GetBaseBridatiaPath() + Constants.apacheconfpath, Settings.GetBaseBridatiaPath() + Constants.mysqlconfpath);
        }

        /// <summary>
        /// All three checks run before the result is combined, so each one runs on every call.
        /// </summary>
        public int CheckRunnig() {

            var appsRunning = ProccessStartManager.CheckAnyMAMPandPROappIsRunnig();
            var webServerRunning = CheckWebServer();

            // The MySQL data directory read from the config is passed to the lookup.
            var mysqlRunning = ProccessHelper.IsProcessActiveByName(Constants.PROC_MYSQL, false, true, parse.GetMySQLDataDirFromConf());

            if (appsRunning || webServerRunning || mysqlRunning) return 2;

            return 0;
        }
        public int CheckServices() {
            // Services are checked in a fixed order, and the first active one returns 1.
            if (ServiceHelper.IsServiceActive(Constants.apacheservicename)) {
                return 1;
            }

            if (ServiceHelper.IsServiceActive(Constants.servicenamenginx)) {
                return 1;
            }
            
            if (ServiceHelper.IsServiceActive(Constants.mysqlservicename)) {
                return 1;
            }

            if (ServiceHelper.IsServiceActive(Constants.servicenamemamppro)) {
                return 1;
            }

            if (ServiceHelper.IsServiceActive(Constants.serviceNameBridatiaDNS)) {
                return 1;
            }

            if (ServiceHelper.IsServiceActive(Constants.servicenameemailrelay)) {
                return 1;
            }

            if (ServiceHelper.IsServiceActive(Constants.servicememcached)) {
                return 1;
            }
            return 0;
        }

        private bool CheckWebServer() {

            // Builds its own Parser from the same two paths rather than using the field.
            Parser parse = new Parser(Settings.GetBaseBridatiaPath() + Constants.apacheconfpath, Settings.GetBaseBridatiaPath() + Constants.mysqlconfpath);
            string mampconfpath = Settings.GetBaseBridatiaPath() + "BRIDATIA.exe.config";
            string webservername = FileManager.GetValueFromMAMPAppConfFile("WebServer", mampconfpath);
            var webserver = ChooseWebServer(webservername, parse);
            if (webserver.IsRunning()) return true;
            return false;
        }

        protected IWebServer ChooseWebServer(string serverName, Parser parse) {
            IWebServer web = null;
            // The match is an exact, case-sensitive string comparison, so any other value, null
            // included, selects Apache.
            if (serverName == Constants.nginx_app) {
                var portnginx = parse.getNginxListenPort();
                string phpversion = parse.GetPHPversion();

                web = new NginxWebServer("127.0.0.1", portnginx,
                                9100,
                                phpversion,
                                FileManager.ClearExcessBackSlashes(Settings.GetBaseBridatiaPath() + Constants.mainconfPath + phpversion + "\\php.ini"));

            } else {
                // If the Apache port text does not parse, the 80 default is used.
                int webserverport;
                if (!int.TryParse(parse.getApachePortFromConf(), out webserverport))
                {
                    webserverport = 80;
                }
                web = new ApacheWebServer(webserverport);
            }

            return web;
        }
        public static string GetMySQLPortFromConf(string mysqlConfText) {
            string result = string.Empty;
            // The match needs a line break, then "port", two tabs, "=" and spaces before the
            // digits. A port line at the very start of the text does not match. For example,
            // "\nport\t\t= 3306" matches.
            Match mport = Regex.Match(mysqlConfText, "[\\r\\n]port\t\t= +([0-9]+)");
            if (mport.Success) {
                Debug.WriteLine(mport.Value);
                // Pulls the digits out of the matched line, for example "3306".
                Match mportnumber = Regex.Match(mport.Value, "(\\d+)");
                if (mportnumber.Success) {
                    try {
                        // Parsing and printing back strips leading zeros, so "03306" becomes
                        // "3306". Digits too large for an int throw, and the result stays empty.
                        int resultInt = int.Parse(mportnumber.Value);
                        result = resultInt.ToString();
                    } catch (Exception exc) {
                        exc.Message.ToString();
                    }
                }
            }
            // Returns an empty string when no port line or number is found.
            return result;
        }
        private static void DoProcessStopping(int mysqlport) {
            ProccessStartManager.StopAllBRIDATIAFreeProcessesBlockUI(mysqlport);
        }
    }
}
