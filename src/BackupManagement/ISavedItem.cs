/*
 * Base for saved files and containers: identity, names, and the machine, volume and parent folder
 * the item belongs to.
 */
namespace ObraTec.BackupManagement
{
    public interface ISavedItem
    {
        ulong Id { get; set; }

        string HashName { get; set; }

        IMachine Machine { get; set; }

        string Name { get; set; }

        IFolder ParentFolder { get; set; }

        IVolume Volume { get; set; }
    }
}
