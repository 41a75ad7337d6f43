/*
 * A saved item that holds other saved items in a settable list.
 */
using System.Collections.Generic;

namespace ObraTec.BackupManagement
{
    public interface IContainer : ISavedItem
    {
        List<ISavedItem> Content { get; set; }
    }
}
