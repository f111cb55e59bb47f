/*
 * Holds small OS-information types and decides whether Windows is Vista or newer from the major
 * version number alone.
 */
using System;
using System.Security.AccessControl;

namespace checkMAMPservers
{
    public class OSDetails
    {
        public bool VistaOrNewer { get; set; }
    }

    public class PermissionData
    {
        public bool success;
        public FileSystemRights rights;
    }

    public class SytemInformation
    {
        public static OSDetails GetOSDetails()
        {
            // Windows Vista is version 6.0.
            OSDetails od = new OSDetails();
            // Windows 7 reports 6.1, major 6, so true; XP reports 5.1, so false.
            od.VistaOrNewer = Environment.OSVersion.Version.Major >= 6;
            return od;
        }
    }
}
