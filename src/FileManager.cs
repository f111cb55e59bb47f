/*
 * File and path helpers for the server tool. Text loads and saves wrap File calls and turn
 * failures into an empty string or false, except the variants that rethrow. Path builders
 * normalise with ChangeSlashToBackSlash and then ClearExcessBackSlashes before joining a relative
 * path onto a base folder. PHP discovery lists the subfolders of bin\php under
 * Settings.GetBaseBridatiaPath(), turns each folder name into a numeric key and returns the entries in
 * key order; GetPHPVersionsFromDirectoryNoPhpPrefix strips the php prefix from that result. The
 * rest covers recursive copy and delete, MD5 and SHA-1 digests, file version reads, config lookups
 * and access-rule checks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;

namespace checkMAMPservers
{
    public class FileManager
    {
        public delegate void MessageRequest(string message);

        public static string dtafile;

        /// <summary>
        /// Any failure, a missing file included, yields an empty string. So an empty file and an
        /// unreadable one look the same to callers such as ReadFileAndConvertToInt.
        /// </summary>
        public static string LoadTextFromFile(string filename)
        {
            try
            {
                using (var streamReader = new StreamReader(filename))
                {
                    return streamReader.ReadToEnd();
                }

            }
            catch (Exception e)
            {

            }

            return string.Empty;
        }
        /// <summary>
        /// Creates the parent folder when asked, then passes a non-null marker to the string
        /// overload, so a write failure is rethrown rather than returned as false. Folder creation
        /// errors propagate too.
        /// </summary>
        public static bool SaveTextToFileThrowException(string filename, string text, bool DoCreatePaths)
        {
            if (DoCreatePaths)
            {
                string dir = Path.GetDirectoryName(filename);
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
            }

            return SaveTextToFile(filename, text, "throw exceptions");
        }
        /// <summary>
        /// Same steps as SaveTextToFileThrowException, but every failure, folder creation included,
        /// becomes false.
        /// </summary>
        public static bool SaveTextToFile(string filename, string text, bool DoCreatePaths)
        {
            try
            {
                if (DoCreatePaths)
                {
                    string dir = Path.GetDirectoryName(filename);
                    if (!Directory.Exists(dir))
                    {
                        Directory.CreateDirectory(dir);
                    }
                }

                return SaveTextToFile(filename, text);
            }
            catch (Exception e)
            {

            }

            return false;
        }
        /// <summary>
        /// Any non-null throwexc, whatever its text, makes failures rethrow instead of returning
        /// false. File.WriteAllText replaces existing content.
        /// </summary>
        public static bool SaveTextToFile(string filename, string text, string throwexc = null)
        {
            try
            {
                File.WriteAllText(filename, text);
                return true;
            }
            catch (Exception e)
            {
                if (throwexc != null)
                {
                    throw e;
                }
            }

            return false;
        }

        public static bool AppendTextToFile(string filename, string text)
        {
            try
            {
                // Creates the file when it does not exist; any failure gives false.
                File.AppendAllText(filename, text);
                return true;
            }
            catch (Exception e)
            {
            }

            return false;
        }

        /// <summary>
        /// C:\www becomes C:\www\, while C:\www\ is returned unchanged; null throws.
        /// </summary>
        public static string FixPathIfNotFinishedWithSlash(string path)
        {
            if (!path.EndsWith("\\"))
            {
                path = path + "\\";
            }

            return path;
        }
        /// <summary>
        /// Only a rooted path that does not start with a backslash, such as a drive path, is kept
        /// after normalisation. Relative and root-relative paths are joined onto baseroot. With
        /// baseroot C:\srv, htdocs/site gives C:\srv\htdocs\site, and \x gives C:\srv\x because the
        /// doubled backslash is collapsed.
        /// </summary>
        public static string CheckAndCreateRootedPath(string filename, string baseroot)
        {
            //check if original path isn't rooted an already absolute path

            if (Path.IsPathRooted(filename))
            {
                string newpath = ClearExcessBackSlashes(ChangeSlashToBackSlash(filename));

                //if \ in path?
                if (!newpath.StartsWith("\\"))
                {
                    return newpath;
                }
            }

            return ClearExcessBackSlashes(ChangeSlashToBackSlash(baseroot + "\\" + filename));
        }

        public static string FixApacheDirectoryPath(string filename, string baseroot)
        {
            string newfilepath = filename;
            // Trailing backslashes are removed one at a time, so logs followed by two backslashes
            // becomes logs. The index > 0 test ends the loop when only a leading backslash is
            // left, so a bare \ is kept.
            if (newfilepath.EndsWith("\\"))
            {
                bool markedtofix = true;
                while (markedtofix)
                {
                    int index = newfilepath.LastIndexOf("\\");
                    if (index > 0 && newfilepath.EndsWith("\\"))
                    {
                        newfilepath = newfilepath.Remove(index, 1);
                    }
                    else
                    {
                        markedtofix = false;
                    }
                }
            }

            newfilepath = CheckAndCreateRootedPath(newfilepath, baseroot);

            return newfilepath;
        }
        public static string ChangeSlashToBackSlash(string path)
        {
            // Longer runs are replaced first, so any run of one to four slashes becomes one
            // backslash: a//b/c gives a\b\c.
            return path.Replace("////", @"\").Replace("///", @"\").Replace("//", @"\").Replace("/", @"\");
        }
        public static string ChangeBackSlashToSlash(string path)
        {
            // Mirror of ChangeSlashToBackSlash: each run of one to four backslashes becomes one
            // forward slash, so C:\a\b gives C:/a/b.
            return path.Replace(@"\\\\", "/").Replace(@"\\\", "/").Replace(@"\\", "/").Replace(@"\", "/");
        }
        public static string ClearExcessBackSlashes(string path)
        {
            // Longest runs go first, so each run of two to five backslashes becomes one. A leading
            // double backslash of a network path is collapsed as well.
            return path.Replace(@"\\\\\", @"\").Replace(@"\\\\", @"\").Replace(@"\\\", @"\").Replace(@"\\", @"\");
        }
        public static string ClearExcessSlashes(string path)
        {
            // Every run of two to four slashes in the string is collapsed, so a//b///c gives
            // a/b/c.
            return path.Replace("////", "/").Replace("///", "/").Replace("//", "/");
        }
        public static string ClearExcessBackSlashesToEmpty(string path)
        {
            string cleanedpath = ClearExcessBackSlashes(path);
            return cleanedpath.Replace(@"\", string.Empty);
        }
        public static string ClearExcessSlashesToEmpty(string path)
        {
            string cleanedpath = ClearExcessSlashes(path);
            return cleanedpath.Replace("/", string.Empty);
        }
        public static void ShellOpenTextFile(string pathfile)
        {
            // Process.Start with a file path opens it in the program the shell associates with its
            // extension.
            Process.Start(pathfile);
        }
        public static string GetSystemDrive()
        {
            // Drive root of the SystemRoot folder: C:\Windows gives C:\.
            return Path.GetPathRoot(Environment.GetEnvironmentVariable("SystemRoot"));
        }
        public static string GetWindowsDirectory()
        {
            return Environment.GetEnvironmentVariable("windir");
        }
        public static bool CopyFile(string sourcefile, string destfile, bool overwrite)
        {
            try
            {
                File.Copy(sourcefile, destfile, overwrite);
                return true;
            }
            catch (Exception e)
            {
                e.Message.ToString();
            }

            return false;
        }
        public static void CopyAllFilesFromSourceToDestination(string sourcedir, string destdir)
        {
            DirectoryInfo source = new DirectoryInfo(sourcedir);
            DirectoryInfo target = new DirectoryInfo(destdir);

            // This overload never overwrites, so an existing target file makes the copy throw.
            CopyFolder(source, target, false);
        }
        public static void CopyAllFilesFromSourceToDestination(string sourcedir, string destdir, bool overwrite)
        {
            DirectoryInfo source = new DirectoryInfo(sourcedir);
            DirectoryInfo target = new DirectoryInfo(destdir);

            CopyFolder(source, target, overwrite);
        }
        /// <summary>
        /// Subfolders are recreated under target and copied first, then the files at this level.
        /// CreateSubdirectory also succeeds for folders that already exist. Nothing is caught, so a
        /// failure stops the copy partway, with earlier files already written.
        /// </summary>
        public static void CopyFolder(DirectoryInfo source, DirectoryInfo target, bool overwrite)
        {
            foreach (DirectoryInfo dir in source.GetDirectories())
            {
                CopyFolder(dir, target.CreateSubdirectory(dir.Name), overwrite);
            }

            foreach (FileInfo file in source.GetFiles())
            {
                file.CopyTo(Path.Combine(target.FullName, file.Name), overwrite);
            }
        }

        /// <summary>
        /// Tries sitepath, then sitepath_1, sitepath_2 and so on under documentroot, and returns
        /// only the first free folder name. With site and site_1 present, it returns site_2.
        /// </summary>
        public static string GetNewDirectoryForInstallingPackage(string documentroot, string sitepath)
        {
            int numbertoadd = 0;

            bool exists = true;
            string stringtoadd = sitepath;
            string fullpath = documentroot + "\\" + sitepath;
            while (exists)
            {
                if (!Directory.Exists(fullpath))
                {
                    exists = false;
                    break;
                }

                numbertoadd++;
                stringtoadd = sitepath + "_" + numbertoadd.ToString();
                fullpath = documentroot + "\\" + stringtoadd;
            }

            return stringtoadd;
        }

        public static string CleanConfigFileTextFromExccess(string text)
        {
            // The lazy .*? ends each match at the nearest closing marker, so two marker pairs on
            // one line do not swallow the text between them. Because . does not match a newline, a
            // pair split across lines stays.
            text = Regex.Replace(text, @"MAMP_(.*?)_MAMP", string.Empty);

            return text;
        }

        /// <summary>
        /// Returns true whether or not the folder had to be created. The files in mampPath's
        /// Constants.vhostfilesfolder subfolder are copied only into a newly created folder, and
        /// only when isHosts is set and mampPath is not empty. Errors are rethrown, never returned
        /// as false.
        /// </summary>
        public static bool CheckAndCreateDirectory(string path, bool isHosts, string mampPath)
        {
            try
            {
                path = FileManager.ClearExcessBackSlashes(path);

                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);

                    if(isHosts && !string.IsNullOrEmpty(mampPath))
                    {
                        CopyAllFilesFromSourceToDestination(mampPath + "\\" + Constants.vhostfilesfolder, path);
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Unlike DeleteDirectory, this uses the path as given and lets failures propagate. False
        /// only means the folder did not exist.
        /// </summary>
        public static bool RemoveDirectory(string path)
        {
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
                return true;
            }

            return false;
        }

        /// <summary>
        /// False covers both a missing file and a failed delete. Doubled backslashes are collapsed
        /// first.
        /// </summary>
        public static bool DeleteFile(string path)
        {
            try
            {
                path = FileManager.ClearExcessBackSlashes(path);

                if(File.Exists(path))
                {
                    File.Delete(path);
                    return true;
                }
            }
            catch(Exception e)
            {
                e.Message.ToString();
            }

            return false;
        }
        public static bool DeleteDirectory(string path)
        {
            try
            {
                path = FileManager.ClearExcessBackSlashes(path);

                if (Directory.Exists(path))
                {
                    Directory.Delete(path, true);
                    return true;
                }
            }
            catch (Exception e)
            {
                e.Message.ToString();
            }

            return false;
        }

        public static bool FileExists(string filename)
        {
            if (File.Exists(filename))
            {
                return true;
            }

            return false;
        }

        public static bool FileExistsInMampFolder(string filename)
        {
            // Relative names are appended to Settings.GetBaseBridatiaPath() with no separator added.
            if (!Path.IsPathRooted(filename))
            {
                filename = Settings.GetBaseBridatiaPath() + filename;
            }

            return FileExists(filename);
        }
        public static string GetDirectoryPath(string path, string basepath)
        {
            string newpath = CheckAndCreateRootedPath(path, basepath);
            return Path.GetDirectoryName(newpath);
        }

        public static string GetFileNameFromPath(string filename)
        {
            return Path.GetFileName(filename);
        }

        /// <summary>
        /// Unless fileispresent says basepath already ends in a file name, a backslash is added.
        /// That leaves GetFileName empty, so additionalFilename is appended. A relative result is
        /// prefixed with mainpath, or the base install path when mainpath is empty, with no
        /// separator. For example, logs, error.log, D:\srv\ gives D:\srv\logs\error.log, and C:\x,
        /// a.log gives C:\x\a.log.
        /// </summary>
        public static string CreateFullPath(string basepath, string additionalFilename, string mainpath, bool fileispresent = false)
        {
            if (!basepath.EndsWith("\\") && !fileispresent)
            {
                basepath += "\\";
            }

            string fullpath = basepath;
            string file = FileManager.GetFileNameFromPath(basepath);

            if (string.IsNullOrEmpty(mainpath))
            {
                mainpath = Settings.GetBaseBridatiaPath();
            }

            //path with mamp folder but no name specified. we add the name here
            if (string.IsNullOrEmpty(file) || string.IsNullOrWhiteSpace(file))
            {
                basepath = basepath + additionalFilename;
            }

            if (!(Path.IsPathRooted(fullpath)))
            {
                //use base path for mamp
                fullpath = mainpath + basepath;
            }
            else
            {
                fullpath = basepath;
            }

            return fullpath;
        }


        public static string CreateOnlyFullPathNoFileName(string basepath, string additionalFilename, string mainpath)
        {
            // Builds the path with basepath taken as ending in a file name, then removes that
            // name. For example, conf\my.ini under D:\srv\ gives D:\srv\conf\.
            string fullpath = CreateFullPath(basepath, additionalFilename, mainpath, true);
            string file = FileManager.GetFileNameFromPath(basepath);

            return fullpath.Replace(file, string.Empty);
        }
        public static string CreateLogNameForFilename(string filename)
        {
            // error becomes error.log, while error.txt is kept.
            if (Path.HasExtension(filename))
            {
                return filename;
            }

            filename = filename + ".log";

            return filename;
        }

        public static string CreateLogFilePathFromFilePath(string basepath, string filename, bool unixStyle)
        {
            string logfilepath = string.Empty;
            // Rooted names are kept, and others are appended to basepath with no separator.
            // unixStyle then turns every backslash run into a forward slash, so logs\ and a.log
            // give logs/a.log.
            if(Path.IsPathRooted(filename))
            {
                logfilepath = filename;
            }
            else
            {
                logfilepath = basepath + filename;
            }

            if(unixStyle)
            {
                logfilepath = ChangeBackSlashToSlash(logfilepath);
                return logfilepath;
            }

            return logfilepath;
        }
        public static string GetFileMD5Checksum(string filename)
        {
            using (var md5 = MD5.Create())
            {
                using (var stream = File.OpenRead(filename))
                {
                    // BitConverter writes dash-separated uppercase pairs. Removing the dashes and
                    // lowering the case gives the usual 32-character hex digest.
                    return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", "").ToLower();
                }
            }
        }

        public static string CalculateExtrasFileHash(string filename)
        {
            string md5hash = GetFileMD5Checksum(filename);

            // md5concat is the 32-character digest followed by its reverse, 64 characters in all,
            // and littleshort takes its characters 19 to 42. The result is the 40-character SHA-1
            // hex of md5concat plus a newline, then those 24 characters, 64 in all.
            string reversedmd5hash = new string(md5hash.ToCharArray().Reverse().ToArray());
            string md5concat = md5hash + reversedmd5hash;
            string littleshort = md5concat.Substring(19, 24);

            StringBuilder stringvalue = new StringBuilder(md5concat);
            stringvalue.Append('\n');

            string hashstringsha1 = SHA1HashStringForUTF8String(stringvalue.ToString()) + littleshort;

            return hashstringsha1;
        }

        public static string SHA1HashStringForUTF8String(string s)
        {
            var bytes = Encoding.UTF8.GetBytes(s);

            var sha1 = new SHA1CryptoServiceProvider();
            var hashBytes = sha1.ComputeHash(bytes);

            string hashString = HexStringFromBytes(hashBytes);

            return hashString;
        }
        public static string HexStringFromBytes(byte[] bytes)
        {
            var sb = new StringBuilder();
            foreach (byte b in bytes)
            {
                // x2 gives two lowercase digits per byte, so 0x0A and 0xFF give 0aff.
                var hex = b.ToString("x2");
                sb.Append(hex);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns the names of the immediate subfolders, not files. PHPVersionsFromDirectory uses
        /// it to list version folders.
        /// </summary>
        public static List<string> GetAllFileNamesFromDirectory(string sourcedir)
        {
            List<string> filenames = new List<string>();

            string[] dirs = Directory.GetDirectories(sourcedir);

            foreach (string dir in dirs)
            {
                string filename = Path.GetFileName(dir);
                filenames.Add(filename);
            }

            return filenames;
        }
        /// <summary>
        /// Only the top level is searched, and full paths are reduced to bare file names.
        /// </summary>
        public static List<string> GetAllFileNamesFromDirectoryWithFileMask(string sourcedir, string filemask = "*.*")
        {
            List<string> files = new List<string>();

            string[] paths = Directory.GetFiles(sourcedir, filemask);

            foreach (string path in paths)
            {
                string filename = Path.GetFileName(path);
                files.Add(filename);
            }

            return files;
        }

        /// <summary>
        /// Builds a numeric key from each folder name. Digits before the last dot form the integer
        /// part and digits after it the fraction, padded to two places when there is only one. So
        /// php7.4.33 gives 74.33, php8.1.1 gives 81.01 and php8.1.10 gives 81.1, which puts 8.1.1
        /// before 8.1.10.
        /// </summary>
        public static Dictionary<double, string> PHPVersionsFromDirectory(bool descending)
        {
            List<string> dirs = GetAllFileNamesFromDirectory(Settings.GetBaseBridatiaPath() + "bin\\php\\");
            SimpleLogger.Add2LogDirectly("GetAllFileNamesFromDirectory count:" + dirs.Count.ToString());
            Dictionary<double, string> PHPVerionsDict = new Dictionary<double, string>();


            OSDetails od = SytemInformation.GetOSDetails();


            foreach (string dir in dirs)
            {
                // Only names that start with php, end in a digit and have a digit right after the
                // prefix are taken.
                if (dir.StartsWith("php") && dir.Length > 3 && Char.IsNumber(dir[dir.Length - 1]) && Int32.TryParse(dir.Substring(3, 1), out _))
                {
                    // Text from an .ini marker onward is dropped before the digits are read.
                    int indexlocini = dir.IndexOf(".ini");
                    string localnewdir = "";
                    if (indexlocini > 0)
                    {
                        localnewdir = dir.Substring(0, indexlocini);
                    }
                    else
                    {
                        localnewdir = dir;
                    }

                    string value = "";
                    string finalvalue = "";
                    bool dot = false;
                    // Walks right to left and stops before index 0. The first dot met splits off
                    // the fraction; later dots and non-digits are skipped.
                    for (int i = localnewdir.Length - 1; i > 0; i--)
                    {
                        string a = localnewdir.Substring(i, 1);
                        if (a == "." && !dot)
                        {
                            dot = true;
                            value = finalvalue;
                            finalvalue = "";
                            continue;
                        }
                        else if (a != "" && Int32.TryParse(a, out int number))
                        {
                            finalvalue = number.ToString() + finalvalue;
                        }
                    }

                    if (value.Length < 2)
                    {
                        value = "0" + value;
                    }

                    string uservalue = finalvalue + "." + value;
                    SimpleLogger.Add2LogDirectly("final string:" + uservalue);
                    //CultureInfo straightbar with dot not comma
                    CultureInfo ci = new CultureInfo("en");

                    double userdouble = Convert.ToDouble(uservalue, ci);
                    SimpleLogger.Add2LogDirectly("finald:" + userdouble.ToString());
                    // A duplicate key is logged and its folder skipped, so the first folder stays.
                    if (PHPVerionsDict.ContainsKey(userdouble))
                    {
                        SimpleLogger.Add2LogDirectly("There is more than one PHP version with the same name. Please remove the same PHP version number folder." + userdouble.ToString());
                        continue;
                    }


                    if (od.VistaOrNewer == true)
                    {
                        PHPVerionsDict.Add(userdouble, dir);
                    }
                    else
                    {
                        if (userdouble < 55)
                        {
                            PHPVerionsDict.Add(userdouble, dir);
                        }
                    }

                }
            }

            SimpleLogger.Add2LogDirectly("PHPVerionsDict count:" + PHPVerionsDict.Count.ToString());
            // Entries are copied into a new dictionary in ascending key order, or descending when
            // requested.
            var myList = PHPVerionsDict.OrderBy(pair => pair.Key);
            if (descending)
            {
                myList = PHPVerionsDict.OrderByDescending(pair => pair.Key);
            }

            Dictionary<double, string> myListdict = new Dictionary<double, string>();
            foreach (var entry in myList)
            {
                SimpleLogger.Add2LogDirectly($"{entry.Key}: {entry.Value}");
                myListdict.Add(entry.Key, entry.Value);
            }

            SimpleLogger.Add2LogDirectly("PHPVerionsDictFinal count:" + myListdict.Count.ToString());
            return myListdict;
        }

        public static Dictionary<double, string> GetPHPVersionsFromDirectoryNoPhpPrefix()
        {
            SimpleLogger.Add2LogDirectly("GetPHPVersionsFromDirectoryNoPhpPrefix");
            Dictionary<double, string> versions = PHPVersionsFromDirectory(false);
            Dictionary<double, string> versionsNoPHP = new Dictionary<double, string>();

            foreach (var pair in versions)
            {
                SimpleLogger.Add2LogDirectly("php version: " + pair.Key.ToString() + " value: " + pair.Value);

                // Every value passed the php prefix filter, so each entry is kept. For example,
                // php7.4.33 becomes 7.4.33 under key 74.33.
                if (pair.Value.StartsWith("php"))
                {
                    string newvalue = pair.Value.Substring(3, pair.Value.Length - 3);
                    versionsNoPHP.Add(pair.Key, newvalue);
                }
            }

            return versionsNoPHP;
        }

        public static bool DoesDirectoryContainFiles(string path)
        {
            if (!(Directory.Exists(path)))
            {
                return false;
            }

            // Searches all nested folders and stops at the first file, so a tree of empty folders
            // counts as empty.
            return Directory.EnumerateFiles(path, "*", SearchOption.AllDirectories).Any();
        }

        public static string GetMAMPFileVersion(System.Reflection.Assembly assemb)
        {
            string finalvalue = null;

            if (assemb != null)
            {
                FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(assemb.Location);
                // Major.minor.build from the assembly file's version resource; a null assembly
                // gives null.
                finalvalue = myFileVersionInfo.FileMajorPart.ToString() + "." + myFileVersionInfo.FileMinorPart.ToString() + "." + myFileVersionInfo.FileBuildPart.ToString();
            }
            return finalvalue;
        }

        public static double GetMAMPFileVersionAsDouble(System.Reflection.Assembly assemb)
        {
            string finalvalue = null;

            if (assemb != null)
            {
                FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(assemb.Location);
                finalvalue = myFileVersionInfo.FileMajorPart.ToString() + "." + myFileVersionInfo.FileMinorPart.ToString() + myFileVersionInfo.FileBuildPart.ToString();
            }

            CultureInfo ci = new CultureInfo("en");
            return Convert.ToDouble(finalvalue, ci);
        }

        public static string GetMAMPBuildVersion(System.Reflection.Assembly assemb)
        {
            string finalvalue = null;

            if (assemb != null)
            {
                FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(assemb.Location);
                finalvalue = myFileVersionInfo.FileMajorPart.ToString() + "." + myFileVersionInfo.FileMinorPart.ToString() + "." + myFileVersionInfo.FileBuildPart.ToString() + "." + myFileVersionInfo.FilePrivatePart.ToString();
            }
            return finalvalue;
        }
        public static bool ReadFileAndConvertToInt(string path, out int number)
        {
            string numString = FileManager.LoadTextFromFile(path);
            number = -1;
            // number stays -1 when the file is missing or empty. Text that is not an integer gives
            // false with number 0. int.TryParse allows surrounding whitespace, such as a trailing
            // newline.
            return !(string.IsNullOrEmpty(numString)) && int.TryParse(numString, out number);
        }

        public static string CreatePathFromRelativePath(string filename, string baseroot)
        {
            // Unlike CheckAndCreateRootedPath, relative paths keep their forward slashes. A
            // leading backslash is not doubled, so \bin with C:\srv gives C:\srv\bin.
            if (Path.IsPathRooted(filename) && !filename.StartsWith("\\"))
            {
                return ClearExcessBackSlashes(ChangeSlashToBackSlash(filename));
            }
            else
            {
                if (filename.StartsWith("\\"))
                {
                    filename = ClearExcessBackSlashes(baseroot + filename);
                }
                else
                {
                    filename = ClearExcessBackSlashes(baseroot + "\\" + filename);
                }

                return filename;
            }
        }

        public static string FixIconPathFileName(string filePath)
        {
            // Keeps the text up to and including the first .exe, so C:\x\app.exe,0 becomes
            // C:\x\app.exe; a path without .exe stays as it is.
            int indexlocexe = filePath.IndexOf(".exe");
            if (!filePath.EndsWith(".exe") && indexlocexe >= 0)
            {
                filePath = filePath.Substring(0, indexlocexe + 4);
            }

            return filePath;
        }

        /// <summary>
        /// Returns true at the first Allow rule whose identity is one of the current user's group
        /// SIDs and that holds every requested right. Rules naming the user's own SID are not in
        /// Groups, so they never match. Errors such as a missing folder give false.
        /// </summary>
        public static bool DirectoryHasPermission(string DirectoryPath, FileSystemRights AccessRight)
        {
            if (string.IsNullOrEmpty(DirectoryPath)) return false;

            try
            {
                AuthorizationRuleCollection rules = Directory.GetAccessControl(DirectoryPath).GetAccessRules(true, true, typeof(SecurityIdentifier));
                var identity = WindowsIdentity.GetCurrent();


                foreach (FileSystemAccessRule rule in rules)
                {
                    if (identity.Groups.Contains(rule.IdentityReference))
                    {
                        if ((AccessRight & rule.FileSystemRights) == AccessRight)
                        {
                            if (rule.AccessControlType == AccessControlType.Allow)
                                return true;
                        }
                    }
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Reports the rights of the first rule naming one of the user's groups, whether it allows
        /// or denies. With no match or an error, success stays false and rights stays ExecuteFile.
        /// </summary>
        public static PermissionData DirectoryHasPermission(string DirectoryPath)
        {
            PermissionData data = new PermissionData();
            data.success = false;
            data.rights = FileSystemRights.ExecuteFile;

            if (string.IsNullOrEmpty(DirectoryPath)) return data;

            try
            {
                AuthorizationRuleCollection rules = Directory.GetAccessControl(DirectoryPath).GetAccessRules(true, true, typeof(SecurityIdentifier));
                var identity = WindowsIdentity.GetCurrent();


                foreach (FileSystemAccessRule rule in rules)
                {
                    if (identity.Groups.Contains(rule.IdentityReference))
                    {
                        data.success = true;
                        data.rights = rule.FileSystemRights;
                        return data;
                    }
                }
            }
            catch { }

            return data;
        }


        /// <summary>
        /// C:\x is absolute, while \x and x are not.
        /// </summary>
        public static bool IsPathAbsolute(string filename)
        {
            //check if path is full path like c:\
            if (Path.IsPathRooted(filename) && !filename.StartsWith(@"\"))
            {
                return true;
            }

            return false;
        }

        public static bool CheckIfProIsInstalled()
        {
            if (File.Exists(Settings.GetBaseBridatiaPath() + "MAMPPRO.exe"))
            {
                return true;
            }

            return false;
        }

        public static string GetValueFromMAMPAppConfFile(string key)
        {
            System.Data.DataSet ds = new System.Data.DataSet();
            // The relative name is resolved against the process's current folder. DataSet.ReadXml
            // puts the add elements in a table named add. The first row whose key matches wins,
            // and no match gives null.
            ds.ReadXml("MAMP.exe.config");
            foreach (System.Data.DataRow r in ds.Tables["add"].Rows)
            {
                string sKey = r["key"].ToString();
                string sValue = r["value"].ToString();
                if (sKey == key)
                {
                    return sValue;
                }
            }

            return null;
        }

        public static string GetValueFromMAMPAppConfFile(string key, string path)
        {
            System.Data.DataSet ds = new System.Data.DataSet();
            ds.ReadXml(path);
            foreach (System.Data.DataRow r in ds.Tables["add"].Rows)
            {
                string sKey = r["key"].ToString();
                string sValue = r["value"].ToString();
                if (sKey == key)
                {
                    return sValue;
                }
            }

            return null;
        }

        /// <summary>
        /// Counts tokenSeparator matches backwards from the end and returns the text after the
        /// numberOfTokens-th one. For a\nb\nc\n with separator \n and 2 tokens, the final newline
        /// is the first match and the one before c is the second, so c\n is returned.
        /// </summary>
        public static string ReadEndTokens(string path, long numberOfTokens, Encoding encoding, string tokenSeparator)
        {
            // sizeOfChar is the byte width of a newline, 1 for UTF-8 and 2 for UTF-16, and serves
            // as the step of the backward scan.
            int sizeOfChar = encoding.GetByteCount("\n");
            byte[] buffer = encoding.GetBytes(tokenSeparator);

            if (!File.Exists(path))
            {
                throw new FileNotFoundException("File " + path + " does not exist!");
            }

            // FileShare.ReadWrite lets the file be read while another process still has it open
            // for writing.
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                Int64 tokenCount = 0;
                Int64 endPosition = fs.Length;

                for (Int64 position = sizeOfChar; position < endPosition; position += sizeOfChar)
                {
                    fs.Seek(-position, SeekOrigin.End);
                    fs.Read(buffer, 0, buffer.Length);

                    if (encoding.GetString(buffer) == tokenSeparator)
                    {
                        tokenCount++;
                        if (tokenCount == numberOfTokens)
                        {
                            // After the read, the stream sits just past the separator, so the rest
                            // of the file is returned.
                            byte[] returnBuffer = new byte[fs.Length - fs.Position];
                            fs.Read(returnBuffer, 0, returnBuffer.Length);
                            return encoding.GetString(returnBuffer);
                        }
                    }
                }

                // handle case where number of tokens in file is less than numberOfTokens
                fs.Seek(0, SeekOrigin.Begin);
                // The scan stops before the first character, so a separator there is never
                // counted.
                buffer = new byte[fs.Length];
                fs.Read(buffer, 0, buffer.Length);
                return encoding.GetString(buffer);
            }
        }
    }
}
