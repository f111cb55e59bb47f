/*
 * Stand-in for System.ServiceProcess (the Windows Service Control Manager), which Mono leaves
 * unimplemented. It holds only what ServiceHelper calls, and reads the services and their states
 * from services.txt beside the running program, one "name state" a line (state: Running, Stopped,
 * ...). As with the real one, Status throws InvalidOperationException for a service that is not
 * installed, that is, not listed. The build uses it only off Windows.
 */
using System;
using System.IO;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        StartPending = 2,
        StopPending = 3,
        Running = 4,
        ContinuePending = 5,
        PausePending = 6,
        Paused = 7
    }

    public class ServiceController : IDisposable
    {
        private readonly string serviceName;

        public ServiceController(string name)
        {
            serviceName = name;
        }

        public ServiceControllerStatus Status
        {
            get
            {
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "services.txt");
                if (File.Exists(path))
                {
                    foreach (string line in File.ReadAllLines(path))
                    {
                        string[] parts = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                        if (parts.Length == 2 && string.Equals(parts[0], serviceName, StringComparison.OrdinalIgnoreCase))
                        {
                            return (ServiceControllerStatus)Enum.Parse(typeof(ServiceControllerStatus), parts[1], true);
                        }
                    }
                }

                throw new InvalidOperationException("Service " + serviceName + " was not found on computer '.'.");
            }
        }

        public void Dispose()
        {
        }
    }
}
