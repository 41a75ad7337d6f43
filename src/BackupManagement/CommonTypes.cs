/*
 * Declares two callback delegate types: one takes no arguments, the other receives a file id and
 * an error code.
 */
using System;

namespace ObraTec.BackupManagement
{
    public class CommonTypes
    {
        public delegate void Callback();

        public delegate void ProgressCallback(Int64 file_id , int	ErrorCode );
    }
}
