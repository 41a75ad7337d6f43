/*
 * Declares queries over a backup index that walk from machines to volumes, from a volume to its
 * root folder, from folders to their children and from a file to its versions. It adds listings
 * for virtual folders, latest-version listings filtered by category, and searches that either
 * count or list matches for one query type.
 */
using System;
using System.Collections.Generic;
using ObraTec.CategoryManagement;

namespace ObraTec.BackupManagement
{
    public interface IBackupIndexManager : IDisposable
    {
        uint affinity { get; }
        int CountStrictSearch(BackupIndexFileSearchQuery query);
        /// <summary>
        /// Dispose(bool) is public here, alongside the parameterless Dispose inherited from
        /// IDisposable.
        /// </summary>
        void Dispose(bool disposing);
        IEnumerable<ISavedItem> GetChildren(IFolder currentItem);
        IEnumerable<ISavedItem> GetWinLibListChildren(IVirtualFolder currentItem);
        IEnumerable<IFileVersion> GetFolderContentLastVersions(IFolder currentFolder, List<CategoryFBExtension> filterByCategories);
        IEnumerable<IFileVersion> GetVirtualFolderContentLastVersions(IVirtualFolder currentFolder, List<CategoryFBExtension> filterByCategories);
        IEnumerable<IMachine> GetMachines();
        IEnumerable<IFileVersion> GetVersions(IFile currentFile, IFile fileRoot);
        IFolder GetVolumeRoot(IVolume currentVolume);
        IEnumerable<IVolume> GetVolumes();
        IEnumerable<IVolume> GetVolumes(IMachine currentMachine);
        IEnumerable<IFile> Search(BackupIndexFileSearchQuery query);
        bool IsInitComplete { get; }
    }
}
