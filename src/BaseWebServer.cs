/*
 * Holds the PHP version, config, host and CGI port for derived servers.
 */
namespace checkMAMPservers {
    public abstract class BaseWebServer {
        protected string PhpVersion { get; set; }
        protected string PhpConf { get; set; }
        protected string PhpHost { get; set; }
        protected int PhpCGIPort { get; set; }

    }
}
