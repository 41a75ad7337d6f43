/*
 * A volume on a machine: mount point, root folder, string identifier and serial, and a fixed flag.
 */
namespace ObraTec.BackupManagement
{
    public interface IVolume
    {
        ulong Id { get; set; }
        bool Fixed { get; set; }
        IMachine Machine { get; set; }
        string MountPoint { get; set; }
        IFolder RootFolder { get; set; }
        string VolumeID { get; set; }
        string VolumeSN { get; set; }
    }
}
