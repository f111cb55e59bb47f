using System.Diagnostics;

namespace checkMAMPservers
{
    public class ProcessStartHelper
    {
        /// <summary>
        /// Starts basePath + exe with args in basePath through the shell, with the verb when one is
        /// given, and returns the started process's id.
        /// </summary>
        public static int DoShellExecuteCommandProcessIDBlockUI(string basePath, string exe, string args, string verb)
        {
            ProcessStartInfo info = new ProcessStartInfo(FileManager.ClearExcessBackSlashes(basePath + exe), args);
            info.WorkingDirectory = basePath;
            info.Verb = verb;
            return Process.Start(info).Id;
        }
    }
}
