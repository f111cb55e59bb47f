using System;
using System.ServiceProcess;

namespace checkMAMPservers
{
    public class ServiceHelper
    {
        public delegate void HandleRequest();
        public delegate void HandleErrorRequest(Exception exc);

        /// <summary>
        /// A service that is not installed makes Status throw InvalidOperationException, and is
        /// not active.
        /// </summary>
        public static bool IsServiceActive(string serviceName)
        {
            try
            {
                using (ServiceController sc = new ServiceController(serviceName))
                {
                    return sc.Status == ServiceControllerStatus.Running;
                }
            }
            catch (InvalidOperationException exc)
            {
                exc.Message.ToString();
            }

            return false;
        }
    }
}
