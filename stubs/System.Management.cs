/*
 * Stand-in for System.Management (WMI), which Mono leaves unimplemented. It holds only what
 * ProccessHelper calls and answers its Win32_Process queries, "Select <properties> From
 * Win32_Process Where <property>=<number>", from this machine's /proc: ProcessId, ParentProcessId
 * and CommandLine. The build uses it only off Windows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ManagementObject
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        internal ManagementObject(int pid)
        {
            // In /proc/<pid>/stat the fourth field, after the name in parentheses, is the parent id.
            string stat = File.ReadAllText("/proc/" + pid + "/stat");
            string[] fields = stat.Substring(stat.LastIndexOf(')') + 2).Split(' ');
            properties["ProcessId"] = (uint)pid;
            properties["ParentProcessId"] = uint.Parse(fields[1]);
            properties["CommandLine"] = File.ReadAllText("/proc/" + pid + "/cmdline").Replace('\0', ' ').TrimEnd();
        }

        public object this[string propertyName]
        {
            get { return properties[propertyName]; }
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            this.objects = objects;
        }

        public IEnumerator GetEnumerator()
        {
            return objects.GetEnumerator();
        }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        private readonly string query;

        public ManagementObjectSearcher(string queryString)
        {
            query = queryString;
        }

        public ManagementObjectCollection Get()
        {
            Match where = Regex.Match(query, @"from\s+Win32_Process\s+where\s+(\w+)\s*=\s*(\d+)", RegexOptions.IgnoreCase);
            if (!where.Success)
            {
                throw new ManagementException("Unsupported query: " + query);
            }

            List<ManagementObject> found = new List<ManagementObject>();
            foreach (string dir in Directory.GetDirectories("/proc"))
            {
                int pid;
                if (!int.TryParse(Path.GetFileName(dir), out pid))
                {
                    continue;
                }

                try
                {
                    ManagementObject process = new ManagementObject(pid);
                    if (Convert.ToString(process[where.Groups[1].Value]) == where.Groups[2].Value)
                    {
                        found.Add(process);
                    }
                }
                catch (IOException)
                {
                    // The process exited while it was read.
                }
            }

            return new ManagementObjectCollection(found);
        }

        public void Dispose()
        {
        }
    }

    public class ManagementException : Exception
    {
        public ManagementException(string message) : base(message)
        {
        }
    }
}
