/*
 * Declares the single running check that web-server classes such as NginxWebServer implement.
 */
namespace checkMAMPservers
{
    public interface IWebServer
    {
        bool IsRunning();
    }
}
