/*
 * Starts and stops an Apache httpd process, and reports each outcome through its own hooks.
 * StartProcesses launches httpd.exe from the base directory with its config file, then polls until
 * a child of that process appears. StopProcesses kills the httpd processes it finds, together with
 * their children. Success goes to OperationSuccess, which calls the empty StartNextOperation.
 * Failures go to OperationException, which forwards them to simpleExceptionHandler when it is set.
 * The port is only stored and returned by GetPort.
 */
using System;
using System.Threading;

namespace checkMAMPservers
{
    public class ApacheWebServer : BaseWebServer, IWebServer
    {
        public ServiceHelper.HandleRequest  finishedrequest;
        private int port;
        public ServiceHelper.HandleErrorRequest simpleExceptionHandler { get; set; }

        public ApacheWebServer(int port)
        {
            this.port = port;
        }
        public string GetName()
        {
            return Constants.apache_app;
        }

        public bool IsRunning()
        {
            if (ProccessHelper.IsProcessActiveByName(Constants.PROC_APACHE, false, true, null))
            {
                return true;
            }
            return false;
        }

        public void StartProcesses()
        {
            // When an httpd process is already active, nothing is started, and neither success nor
            // failure is reported.
            if (!IsRunning())
            {
                try
                {
                    // The -f argument wraps the httpd.conf path in quotes, so a base path with
                    // spaces stays one argument. The returned process id is the parent that
                    // WaitForApacheChild watches.
                    int apacheprocid = ProcessStartHelper.DoShellExecuteCommandProcessIDBlockUI(Settings.GetBaseBridatiaPath(),
                                                                                                "\\bin\\apache\\bin\\httpd.exe"
                                                                                                , " -f \"" + Settings.GetBaseBridatiaPath() + Constants.mainconfPath + "apache\\httpd.conf\"", null);
                    // If no child appears, this throws, so OperationSuccess is skipped and the
                    // catch reports the exception instead.
                    WaitForApacheChild(Constants.PROC_APACHE, apacheprocid);
                    OperationSuccess();
                }
                catch (Exception exc)
                {
                    OperationException(exc);
                }
            }
        }

        public void StopProcesses()
        {
            
            if (ProccessHelper.IsProcessActiveByName(Constants.PROC_APACHE, false, true, null))
            {
                // Two lookups differ only in their second argument, and each process found is
                // killed with its children.
                var parentApacheId = ProccessHelper.GetLatestProcessID(Constants.PROC_APACHE, false, null);
                ProccessHelper.KillProcessAndChildren(parentApacheId);

                var procid = ProccessHelper.GetLatestProcessID(Constants.PROC_APACHE, true, null);
                ProccessHelper.KillProcessAndChildren(procid);
            }
            // Success is reported whether or not any httpd process was running.
            OperationSuccess();
        }

        public void OperationSuccess()
        {
            StartNextOperation();

        }
        public void OperationFailed()
        {
            // Wraps a fixed message and uses the handler path, so the failure is lost when no
            // handler is set.
            OperationException(new Exception("Could not start Apache process."));
        }
        public void OperationException(Exception exc)
        {
            // With no handler assigned, exceptions are dropped silently.
            if (simpleExceptionHandler != null)
                simpleExceptionHandler(exc);
        }

        private void WaitForApacheChild(string processName, int ProcID)
        {
            int i = 0;
            // The loop polls at most 10 times, one second apart, so it waits about ten seconds at
            // most.
            while (i < 10)
            {
                if (ProccessHelper.IsChildProcessActiveInMemory(Constants.PROC_APACHE, ProcID))
                {
                    break;
                }
                Thread.Sleep(1000);
                i++;
            }
            // A fresh check after the loop decides the result, so a child that appears after the
            // last sleep still counts.
            if (!ProccessHelper.IsChildProcessActiveInMemory(Constants.PROC_APACHE, ProcID))
            {
                throw new Exception("Could not wait for starting of Apache child. Apache parent process id is: " + ProcID);
            }
               
        }
        public void SetNextProgramEntity(ServiceHelper.HandleRequest request)
        {
        }
        public void StartNextOperation()
        {

        }

        public int GetPort()
        {
            return port;
        }
    }
}
