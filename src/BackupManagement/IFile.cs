/*
 * A saved file item with its extension, full path and last backed-up version.
 */
namespace ObraTec.BackupManagement
{
    public interface IFile : ISavedItem
    {
        string Extension { get; set; }
        IFileVersion LastBackupedVersion { get; set; }

        string FileFullPath { get; }

        uint NumVersionID { get; set; }
    }
}
