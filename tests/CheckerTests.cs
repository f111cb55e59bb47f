/*
 * Runs the built checker as a separate Mono process on per-test copies of its install folder and
 * asserts its exit code and output, while fake servers are made by copying system programs under
 * server process names. Other tests call Parser, ProccessHelper, Conversions and FileManager
 * directly. After starting a process, the helpers wait briefly so it shows up before anything is
 * checked.
 */
using System;
using System.Diagnostics;
using System.IO;
using checkMAMPservers;
using Xunit;

// The checker looks at every process of the machine, so the tests that start processes run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace checkMAMPservers.Tests
{
    public class CheckerTests
    {
        /// <summary>
        /// One folder per test run, so copies and renamed programs from other runs do not collide.
        /// </summary>
        private static readonly string Temp = Path.Combine(Path.GetTempPath(), "checkMAMPservers-tests-" + Guid.NewGuid().ToString("N"));

        /// <summary>A copy of the built program and its stand-in install, as a user runs it.</summary>
        private static string CopyInstall()
        {
            string dir = Path.Combine(Temp, Guid.NewGuid().ToString("N"));
            FileManager.CopyAllFilesFromSourceToDestination(AppDomain.CurrentDomain.BaseDirectory, dir);
            return dir;
        }

        private static int Run(string install, string args, out string output)
        {
            // The copied exe runs from its own folder, so it reads that copy's config and
            // services.txt, which tests then edit.
            ProcessStartInfo info = new ProcessStartInfo("mono", "checkMAMPservers.exe " + args);
            info.WorkingDirectory = install;
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            // MONO_IOMAP=all makes Mono map backslashes and ignore case in paths, which
            // Windows-style paths such as conf\apache\httpd.conf need.
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process p = Process.Start(info))
            {
                // Reading all output before WaitForExit keeps the child from blocking on a full
                // redirected pipe.
                output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return p.ExitCode;
            }
        }

        /// <summary>Starts a copy of a system program under a server's process name.</summary>
        private static Process StartNamed(string name, string program, string args)
        {
            Directory.CreateDirectory(Temp);
            string exe = Path.Combine(Temp, name);
            // The renamed copy is made once per name and reused by later tests in the same run.
            if (!File.Exists(exe))
            {
                File.Copy(program, exe);
                Process.Start("chmod", "+x \"" + exe + "\"").WaitForExit();
            }
            // The process name comes from the executable's file name, so a copy named httpd is
            // found by name as httpd.
            Process p = Process.Start(new ProcessStartInfo(exe, args) { UseShellExecute = false });
            System.Threading.Thread.Sleep(300);
            return p;
        }

        private static void Stop(Process p)
        {
            if (!p.HasExited) p.Kill();
            p.WaitForExit();
        }

        [Fact]
        public void NothingRunningGivesZeroAndAServerOrAppGivesTwo()
        {
            string install = CopyInstall();
            string output;
            // With no server or app running, the checker exits 0 and prints both results as 0.
            Assert.Equal(0, Run(install, "", out output));
            Assert.Contains("BRIDATIA Servers/BRIDATIA-BRIDATIA PRO apps runnig result:0", output);
            Assert.Contains("Runnig result:0", output);

            // A web server or a desktop app alone raises the exit code to 2; each is stopped
            // before the next starts.
            foreach (string name in new[] { Constants.PROC_APACHE, Constants.PROC_BRIDATIAPRO })
            {
                Process p = StartNamed(name, "/bin/sleep", "60");
                try { Assert.Equal(2, Run(install, "", out output)); }
                finally { Stop(p); }
            }
        }

        [Fact]
        public void OnlyTheStacksMySQLCounts()
        {
            string install = CopyInstall();
            string output;
            // A mysqld whose command line lacks the configured data dir is ignored.
            Process other = StartNamed(Constants.PROC_MYSQL, "/bin/sleep", "60");
            try { Assert.Equal(0, Run(install, "", out output)); }
            finally { Stop(other); }

            // bash's exec -a puts the stand-in my.ini's data dir on the command line of a mysqld.
            string mysqld = Path.Combine(Temp, Constants.PROC_MYSQL);
            // This reuses the mysqld copy made just above, so only the command line differs from
            // the previous case.
            Process own = Process.Start("/bin/bash", "-c \"exec -a 'mysqld --datadir=C:/BRIDATIA/db/mysql/' " + mysqld + " 60\"");
            System.Threading.Thread.Sleep(300);
            try { Assert.Equal(2, Run(install, "", out output)); }
            finally { Stop(own); }
        }

        [Fact]
        public void TheConfiguredWebServerIsChecked()
        {
            string install = CopyInstall();
            string output;
            Process nginx = StartNamed(Constants.PROC_NGINX, "/bin/sleep", "60");
            try
            {
                // With the default Apache setting, a running nginx does not count.
                Assert.Equal(0, Run(install, "", out output));
                string config = Path.Combine(install, "BRIDATIA.exe.config");
                // Switching the WebServer value to Nginx in the copied config makes the same nginx
                // count.
                File.WriteAllText(config, File.ReadAllText(config).Replace("\"Apache\"", "\"Nginx\""));
                Assert.Equal(2, Run(install, "", out output));
            }
            finally { Stop(nginx); }
        }

        [Fact]
        public void ServicesAreCheckedOnlyWithTheServicesArgument()
        {
            string install = CopyInstall();
            string output;
            string services = Path.Combine(install, "services.txt");
            // With the copied services.txt no listed service is Running.
            Assert.Equal(0, Run(install, "services", out output));
            Assert.Contains("BRIDATIA PRO Services running result:0", output);

            // One running service gives exit code 1, apart from the 2 used for processes.
            File.WriteAllText(services, File.ReadAllText(services).Replace("BRIDATIAMemcached Stopped", "BRIDATIAMemcached Running"));
            Assert.Equal(1, Run(install, "services", out output));
            // The argument is matched case-sensitively: "Services" skips the service check
            // altogether.
            Assert.Equal(0, Run(install, "Services", out output));
            Assert.DoesNotContain("Services running result", output);

            // Services that are not installed are not active.
            File.Delete(services);
            // Without the file every Status throws InvalidOperationException, which
            // IsServiceActive turns into false.
            Assert.Equal(0, Run(install, "services", out output));
        }

        [Fact]
        public void StopProcessesEndsApacheAndItsChild()
        {
            // A bash named httpd whose child is another httpd, as Apache's parent and child.
            string httpd = Path.Combine(Temp, Constants.PROC_APACHE + "-bash", Constants.PROC_APACHE);
            Directory.CreateDirectory(Path.GetDirectoryName(httpd));
            File.Copy("/bin/bash", httpd, true);
            // The trailing ':' stops each bash from replacing itself with its last command, so
            // both httpd processes stay alive.
            Process parent = Process.Start(httpd, "-c \"" + httpd + " -c 'sleep 60; :'; :\"");
            System.Threading.Thread.Sleep(500);
            try
            {
                Assert.True(ProccessHelper.IsChildProcessActiveInMemory(Constants.PROC_APACHE, parent.Id));

                new ApacheWebServer(80).StopProcesses();

                Assert.True(parent.WaitForExit(5000));
                // Neither the child nor an orphan of it is left.
                Assert.False(ProccessHelper.IsProcessActiveByName(Constants.PROC_APACHE, true, true, httpd));
                Assert.False(ProccessHelper.IsProcessActiveByName(Constants.PROC_APACHE, false, true, httpd));
            }
            finally { Stop(parent); }

            // The killed child stays a zombie httpd until init reaps it, and later tests would count it.
            for (int i = 0; i < 50 && Process.GetProcessesByName(Constants.PROC_APACHE).Length > 0; i++)
                System.Threading.Thread.Sleep(100);
        }

        [Fact]
        public void ParserReadsConfigValuesAndGivesEmptyForMissingOnes()
        {
            Directory.CreateDirectory(Temp);
            string apache = Path.Combine(Temp, "httpd.conf");
            string mysql = Path.Combine(Temp, "my.ini");
            // "#Listen 1" must not match, because the pattern allows only whitespace before
            // Listen; CRLF endings match a Windows file.
            File.WriteAllText(apache, "#Listen 1\r\nListen 127.0.0.1:8080\r\nPHPIniDir \"C:/BRIDATIA/conf/php7.4.33/\"\r\n");
            File.WriteAllText(mysql, "[mysqld]\r\ndatadir = C:/BRIDATIA/db/mysql/\r\n");

            Parser parser = new Parser(apache, mysql);
            Assert.Equal("8080", parser.getApachePortFromConf());
            Assert.Equal("php7.4.33", parser.GetPHPversion());
            // The trailing slash stays; only quotes and the line end are dropped.
            Assert.Equal("C:/BRIDATIA/db/mysql/", parser.GetMySQLDataDirFromConf());
            // getNginxListenPort ignores these files and reads nginx.conf from the test's own base
            // folder.
            Assert.Equal(80, parser.getNginxListenPort());

            Parser missing = new Parser(Path.Combine(Temp, "none.conf"), Path.Combine(Temp, "none.ini"));
            Assert.Equal(string.Empty, missing.getApachePortFromConf());
            Assert.Equal(string.Empty, missing.GetPHPversion());
            Assert.Equal(string.Empty, missing.GetMySQLDataDirFromConf());
        }

        [Fact]
        public void ConversionsCopyJaggedArraysAndPadDates()
        {
            int[][] jagged = { new[] { 1, 2 } };
            // The inner arrays must be new objects with equal values.
            int[][] copy = (int[][])Conversions.DeepCopy(jagged);
            Assert.NotSame(jagged[0], copy[0]);
            Assert.Equal(jagged, copy);

            // Milliseconds are padded to three digits: 10 ms prints as 010.
            Assert.Equal("2026-01-02 03:04:05.010", Conversions.DateTimeSQLite(new DateTime(2026, 1, 2, 3, 4, 5, 10)));
        }

        [Fact]
        public void FileManagerReadsUnicodeEndTokensAndSkipsDuplicatePHPVersions()
        {
            Directory.CreateDirectory(Temp);
            string log = Path.Combine(Temp, "log.txt");
            // UTF-16 input checks the token search on two-byte characters; the last two tokens are
            // b and c.
            File.WriteAllBytes(log, System.Text.Encoding.Unicode.GetBytes("a\nb\nc"));
            Assert.Equal("b\nc", FileManager.ReadEndTokens(log, 2, System.Text.Encoding.Unicode, "\n"));

            // php5.4.1 and php5.4.01 both give the key 54.01; the first folder stays.
            string php = Path.Combine(Settings.GetBaseBridatiaPath(), "bin", "php");
            Directory.CreateDirectory(Path.Combine(php, "php5.4.1"));
            Directory.CreateDirectory(Path.Combine(php, "php5.4.01"));
            // The folders are deleted afterward so that other tests find no PHP versions.
            try { Assert.Single(FileManager.PHPVersionsFromDirectory(false)); }
            finally { Directory.Delete(php, true); }
        }
    }
}
