/*
 * Describes one backup as a record: its time, identifiers, type code, target volume, archive name
 * and description.
 */
using System;

namespace ObraTec.BackupManagement 
{
    public interface IBackup
    {
        ulong Id { get; set; }
        DateTime BackupDateTime { get; set; }
        string GUID { get; set; }
        int Type { get; set; }
        IVolume TargetVolume { get; set; }
        string ArchiveName { get; set; }
        string Description { get; set; }
    }
}
