/*
 * A container with a path that groups a list of real folder paths.
 */
using System.Collections.Generic;

namespace ObraTec.BackupManagement
{
    public interface IVirtualFolder : IContainer
    {
        string FullPath { get; set; }

        List<string> RealFolderList { get; set; }
    }
}
