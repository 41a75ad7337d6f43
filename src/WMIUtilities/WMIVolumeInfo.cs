/*
 * Gathers identity and hardware details for a volume root, whether local or on the network.
 * Initialize normalizes the path: a mapped network drive is turned into a UNC path through
 * mpr.dll, and a trailing backslash is added. It then fills VolumeID and VolumeSN through
 * kernel32, and for drive-letter roots it fills the descriptive properties through WMI by
 * following the logical disk to its partition and then to the disk drive. Failures of the kernel32
 * calls propagate for local paths but are ignored for UNC paths and network drives.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using System.Management;

namespace ObraTec.WMIUtilities
{
    public class WMIVolumeInfo
    {
        public string DiskName { get; set; }

        public string InterfaceType { get; set; }

        public string PnpID { get; set; }

        public string RootFolder { get; set; }

        public string VolumeDescription { get; set; }

        public string VolumeID { get; set; }

        public string VolumeName { get; set; }

        /// <summary>
        /// Holds the unsigned 32-bit serial from GetVolumeSerial.
        /// </summary>
        public long VolumeSN { get; set; }

        /// <summary>
        /// Maps a local device name such as Z: to its remote name in remoteName. length carries the
        /// buffer capacity in, and the return value is zero on success.
        /// </summary>
        [DllImport("mpr.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.U4)]
        public static extern int WNetGetConnection([MarshalAs(UnmanagedType.LPTStr)]string localName, [MarshalAs(UnmanagedType.LPTStr)]StringBuilder remoteName, ref int length);


        /// <summary>
        /// GetVolumeSerial reads only the serial number output; it discards the name, flags and
        /// file-system buffers.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool GetVolumeInformation(string PathName,
                                  StringBuilder VolumeNameBuffer,
                                  uint VolumeNameSize,
                                  ref uint VolumeSerialNumber,
                                  ref uint MaximumComponentLength,
                                  ref uint FileSystemFlags,
                                  StringBuilder FileSystemNameBuffer,
                                  uint FileSystemNameSize);

        /// <summary>
        /// Resolves a mount point to its volume GUID path. The mount point must end with a
        /// backslash, which Initialize appends before the call.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool GetVolumeNameForVolumeMountPoint(string lpszVolumeMountPoint, [Out] StringBuilder lpszVolumeName, uint cchBufferLength);

        /// <summary>
        /// Returns the UNC form of a mapped drive path, or the input unchanged for any other path.
        /// </summary>
        public static string GetUNCPathNetwork(string RootPath)
        {
              return GetUNCPath(RootPath);
        }

        /// <summary>
        /// Initialiser : on spécifie une racine de volume (chemin type c:\ ou chemin réseau \\...)
        /// </summary>
        public void Initialize(string RootPath)
        {
            // Stays true only for local drives that are not network drives, and decides whether
            // the identifier lookups below rethrow their failures.
            bool Throw = true;

            // A leading backslash marks a UNC path, so the DriveInfo probe and the UNC conversion
            // are skipped.
            if (RootPath.StartsWith(@"\"))
            {
                Throw = false;
                
            }
            else
            {
                DriveInfo d = new DriveInfo(System.IO.Path.GetPathRoot(RootPath));
             
                // A ready mapped network drive is rewritten to UNC form, e.g. Z:\docs becomes
                // \\server\share\docs, and from then on it takes the UNC branch below.
                if ((d.IsReady == true) && (d.DriveType == DriveType.Network))
                {
                    RootPath = GetUNCPathNetwork(RootPath);
                    Throw = false;
                }
     
                
            }

            // Both kernel32 calls and the root-length test in GetExtendedData expect a trailing
            // backslash, e.g. C: becomes C:\.
            if (RootPath.EndsWith("\\") == false) RootPath += @"\";


            try
            {
                // A local root resolves to a volume GUID path, while a UNC root is stored as its
                // own VolumeID.
                if (RootPath.StartsWith(@"\") == false)
                    VolumeID = GetVolumeName(RootPath);
                else
                    VolumeID = RootPath;
            }

            catch
            {
                // For a local drive the exception propagates and Initialize stops. Otherwise
                // VolumeID keeps its earlier value and the method goes on.
                if (Throw == true)
                    throw;


            }

            try
            {
                // The uint serial widens to long, so values above int.MaxValue stay positive.
                VolumeSN = GetVolumeSerial(RootPath);


            }
            catch
            {
                if (Throw == true)
                    throw;
            }

            GetExtendedData(RootPath); // magouille parce-que WMI ne prend en compte QUE les racines de volume type c: d: e: etc... !

        }

        /// <summary>
        /// Only strings longer than two characters that begin with a letter and a colon are looked
        /// up. Anything else, or a nonzero result from the lookup, returns the input unchanged.
        /// </summary>
        private static string GetUNCPath(string originalPath)
        {
            StringBuilder sb = new StringBuilder(512);
            int size = sb.Capacity;

            // look for the {LETTER}: combination ...
            if (originalPath.Length > 2 && originalPath[1] == ':')
            {
                // Drive char
                char driveLetter = originalPath[0];

                if ((driveLetter >= 'a' && driveLetter <= 'z') || (driveLetter >= 'A' && driveLetter <= 'Z'))
                {
                    // obtain the UNC path for this mapped drive ...

                    int error = WNetGetConnection(originalPath.Substring(0, 2), sb, ref size);

                    // On success the part of the path after the drive root is appended to the
                    // share name, e.g. Z:\a\b with Z: mapped to \\srv\s gives \\srv\s\a\b.
                    if (error == 0)
                    {
                        string pathRoot = Path.GetPathRoot(originalPath);

                        string networkShare = Path.GetFullPath(originalPath).Substring(pathRoot.Length);

                        return Path.Combine(sb.ToString().TrimEnd(), networkShare);
                    }

                }
            }
            return originalPath;
        }

        /// <summary>
        /// Utiliser cette fonction pour obtenir le nom.
        /// </summary>
        private static string GetVolumeName(string MountPoint)
        {
            // 100 characters is enough for a volume GUID path, which is 49 characters including
            // its trailing backslash.
            StringBuilder sbName = new StringBuilder(100);
            if (!GetVolumeNameForVolumeMountPoint(MountPoint, sbName, (uint)sbName.Capacity))
            {
                // Turns the last Win32 error into an exception, so a caller gets either a name or
                // an exception.
                Marshal.ThrowExceptionForHR(Marshal.GetHRForLastWin32Error());
            }

            return sbName.ToString();
        }


        /// <summary>
        /// Utiliser cette fonction pour obtenir le numéro de volume.
        /// A utiliser après GetVolumeName
        /// </summary>
        private static uint GetVolumeSerial(string MountPoint)
        {
            // The outputs start at zero and only VolumeSerialNo is returned; a failed call throws
            // instead of returning zero.
            uint VolumeSerialNo = 0;
            uint MaximumComponentLength = 0;
            StringBuilder VolumeName = new StringBuilder(256);
            uint FileSystemFlags = 0;
            StringBuilder FileSystemName = new StringBuilder(256);
            if (!GetVolumeInformation(MountPoint, VolumeName, (uint)VolumeName.Capacity, ref VolumeSerialNo, ref MaximumComponentLength, ref FileSystemFlags, FileSystemName, (uint)FileSystemName.Capacity))
            {
                Marshal.ThrowExceptionForHR(Marshal.GetHRForLastWin32Error());
            }
            return VolumeSerialNo;
        }

        /// <summary>
        /// Fills VolumeName from the logical disk, VolumeDescription from its partition, and
        /// InterfaceType, PnpID and DiskName from the physical drive.
        /// </summary>
        private void GetExtendedData(string RootPath)
        {
            string Id = "" ;

            // Any root longer than three characters, e.g. C:\Data\ or \\srv\s\, returns before the
            // query and leaves the properties unset.
            if (RootPath.Length > 3)
                return;

            if (RootPath.EndsWith("\\") == true)
                Id = RootPath.Remove(2);

            ConnectionOptions oConn = new ConnectionOptions();
            oConn.EnablePrivileges = true;
            ManagementScope oMs = new ManagementScope(@"root\CIMV2", oConn);
            // Cuts C:\ to C: above, then escapes backslashes and quotes for the WQL literal, which
            // gives DeviceID = 'C:'.
            ObjectQuery oQuery = new ObjectQuery("SELECT * FROM Win32_LogicalDisk WHERE DeviceID = '" + Id.Replace("\\", "\\\\").Replace("'", "\\'") + "'");

            using (ManagementObjectSearcher oSearcher = new ManagementObjectSearcher(oMs, oQuery))
            {
                using (ManagementObjectCollection oReturnCollection = oSearcher.Get())
                {
                    // Each level breaks after its first item, so only the first logical disk, its
                    // first partition and that partition's first drive are read.
                    foreach (ManagementObject oReturn in oReturnCollection)
                    {
                        VolumeName = (string)oReturn.Properties["VolumeName"].Value;

                        // A disk with no related partition leaves VolumeDescription,
                        // InterfaceType, PnpID and DiskName unchanged.
                        using (ManagementObjectCollection partitionCollection = oReturn.GetRelated("Win32_DiskPartition"))
                        {
                            foreach (ManagementObject partition in partitionCollection)
                            {
                                VolumeDescription = (string)partition.Properties["Description"].Value;

                                using (ManagementObjectCollection diskCollection = partition.GetRelated("Win32_Diskdrive"))
                                {
                                    foreach (ManagementObject drive in diskCollection)
                                    {
                                        InterfaceType = (string)drive.Properties["InterfaceType"].Value;
                                        PnpID = (string)drive.Properties["PNPDeviceID"].Value;
                                        DiskName = (string)drive.Properties["Name"].Value;
                                        break;
                                    }
                                }

                                break;
                            }
                        }

                        break;




                    }
                }
            }
        }



    }
}
