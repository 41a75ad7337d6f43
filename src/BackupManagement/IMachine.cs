/*
 * A machine identified by a numeric Id and a name.
 */
namespace ObraTec.BackupManagement
{
    public interface IMachine
    {
        ulong Id { get; set; }
        string Name { get; set; }
    }
}
