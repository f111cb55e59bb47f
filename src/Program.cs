/*
 * Prints the process check result and, when the first argument is "services", adds the service
 * check. The sum is the exit code: 0 when nothing is active, 1 when only services are active, 2
 * when only processes are, and 3 when both are.
 */
using System;
using System.Linq;

namespace checkMAMPservers {
    class Program {
        static int Main(string[] args) {
            ProcessChecker pc = new ProcessChecker();
            int resultappsRunning = pc.CheckRunnig();
            Console.WriteLine("BRIDATIA Servers/BRIDATIA-BRIDATIA PRO apps runnig result:" + resultappsRunning.ToString());
            // services validation
            if (args.Count() > 0) {
                // The comparison is case-sensitive, and any further arguments are ignored.
                if (args[0] == "services") {
                    int resultservices = pc.CheckServices();
                    Console.WriteLine("BRIDATIA PRO Services running result:" + resultservices.ToString());
                    resultappsRunning = resultappsRunning + resultservices;
                }
            }

            Console.WriteLine("Runnig result:" + resultappsRunning.ToString());
            return resultappsRunning;
        }
    }
}
