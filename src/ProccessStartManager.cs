/*
 * Two process-level actions: detecting whether either desktop app runs, and stopping the servers
 * by ending the newest top-level process of each name along with its descendants.
 */
namespace checkMAMPservers
{
    public class ProccessStartManager
    {
        public static bool CheckAnyMAMPandPROappIsRunnig()
        {
            // Passing true with null text turns the command-line filter off, so any non-child
            // process of that name counts.
            return ProccessHelper.IsProcessActiveByName(Constants.PROC_BRIDATIA, false, true, null)
                || ProccessHelper.IsProcessActiveByName(Constants.PROC_BRIDATIAPRO, false, true, null);
        }

        /// <summary>
        /// Ends the latest non-child Apache, Nginx and MySQL processes together with their
        /// children.
        /// </summary>
        public static void StopAllBRIDATIAFreeProcessesBlockUI(int mysqlport)
        {
            foreach (string name in new string[] { Constants.PROC_APACHE, Constants.PROC_NGINX, Constants.PROC_MYSQL })
            {
                ProccessHelper.KillProcessAndChildren(ProccessHelper.GetLatestProcessID(name, false, null));
            }
        }
    }
}
