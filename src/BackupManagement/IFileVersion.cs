/*
 * One stored version of a file: its backup, size and modification time, and a link back to its
 * file. BackupDateTime is the only read-only member.
 */
using System;

using ObraTec.CategoryManagement;

namespace ObraTec.BackupManagement
{
    public interface IFileVersion 
    {
        IBackup Backup { get; set; }

        DateTime BackupDateTime { get; }

        ulong Id { get; set; }

        DateTime ModificationDateTime { get; set; }

        ulong Size { get; set; }

        /// <summary>
        /// Contient l'identifiant du fichier de version.
        /// </summary>
        uint NumVersionID { get; set; } 

        IFile File { get; set; }
    }
}
