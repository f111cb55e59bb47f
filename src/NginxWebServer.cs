namespace checkMAMPservers
{
    public class NginxWebServer : BaseWebServer, IWebServer
    {
        private int port;

        public NginxWebServer(string phphost, int port, int phpcgiport, string phpversion, string phpconf)
        {
            this.port = port;
            PhpHost = phphost;
            PhpCGIPort = phpcgiport;
            PhpVersion = phpversion;
            PhpConf = phpconf;
        }

        public bool IsRunning()
        {
            // Checks for any Nginx process by name, as ApacheWebServer does for Apache.
            return ProccessHelper.IsProcessActiveByName(Constants.PROC_NGINX, false, true, null);
        }
    }
}
