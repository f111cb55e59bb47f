using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Management;

namespace checkMAMPservers
{
    /// <summary>
    /// Finds and ends processes by name. Parent ids and command lines come from WMI's
    /// Win32_Process. A child process is one whose parent has the same name.
    /// </summary>
    public class ProccessHelper
    {
        /// <summary>
        /// With checkCommandLine set and commandLineText not null, only a process whose command line
        /// holds that text counts.
        /// </summary>
        public static bool IsProcessActiveByName(string name, bool child, bool checkCommandLine, string commandLineText)
        {
            return GetProcesses(name, child, checkCommandLine ? commandLineText : null).Count > 0;
        }

        /// <summary>
        /// Id of the most recently started process of that name, child or not; 0 when none runs.
        /// </summary>
        public static int GetLatestProcessID(string name, bool child, string commandLineText)
        {
            Process latest = null;
            foreach (Process proc in GetProcesses(name, child, commandLineText))
            {
                if (latest == null || proc.StartTime > latest.StartTime)
                {
                    latest = proc;
                }
            }

            return latest == null ? 0 : latest.Id;
        }

        /// <summary>
        /// Kills the children first, then the process itself; id 0 means none.
        /// </summary>
        public static void KillProcessAndChildren(int pid)
        {
            if (pid == 0)
            {
                return;
            }

            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * From Win32_Process Where ParentProcessID=" + pid))
            {
                foreach (ManagementObject mo in searcher.Get())
                {
                    KillProcessAndChildren(Convert.ToInt32(mo["ProcessID"]));
                }
            }

            try
            {
                Process.GetProcessById(pid).Kill();
            }
            catch (Exception exc)
            {
                // The process has already exited.
                exc.Message.ToString();
            }
        }

        public static bool IsChildProcessActiveInMemory(string name, int parentId)
        {
            foreach (Process proc in Process.GetProcessesByName(name))
            {
                if (GetWin32ProcessValue(proc.Id, "ParentProcessId") == parentId.ToString())
                {
                    return true;
                }
            }

            return false;
        }

        private static List<Process> GetProcesses(string name, bool child, string commandLineText)
        {
            List<Process> found = new List<Process>();
            foreach (Process proc in Process.GetProcessesByName(name))
            {
                if (IsChildProcess(proc, name) == child
                    && (commandLineText == null || GetWin32ProcessValue(proc.Id, "CommandLine").Contains(commandLineText)))
                {
                    found.Add(proc);
                }
            }

            return found;
        }

        private static bool IsChildProcess(Process proc, string name)
        {
            try
            {
                return Process.GetProcessById(int.Parse(GetWin32ProcessValue(proc.Id, "ParentProcessId"))).ProcessName == name;
            }
            catch (Exception exc)
            {
                // The parent has exited or is unknown.
                exc.Message.ToString();
            }

            return false;
        }

        /// <summary>
        /// One Win32_Process property of the process as text; empty when it has exited.
        /// </summary>
        private static string GetWin32ProcessValue(int pid, string property)
        {
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select " + property + " From Win32_Process Where ProcessId=" + pid))
            {
                foreach (ManagementObject mo in searcher.Get())
                {
                    return Convert.ToString(mo[property]);
                }
            }

            return string.Empty;
        }
    }
}
