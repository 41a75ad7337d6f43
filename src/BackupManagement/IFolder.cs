/*
 * A container saved item that also carries a settable full path.
 */
namespace ObraTec.BackupManagement
{
    public interface IFolder : IContainer
    {
        string FullPath { get; set; }
    }
}
