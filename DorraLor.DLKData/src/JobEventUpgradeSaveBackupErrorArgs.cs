/*
 * Event data for a failed backup save during an upgrade, always tagged as an Upgrade process; its
 * Cancel reads false until a handler sets it.
 */
using System;

namespace DorraLor.DLKData
{
    public class JobEventUpgradeSaveBackupErrorArgs : JobEventArgs
    {
        private readonly Exception _error;

        private bool? _cancel = null;

        public Exception Error { get { return _error; } }
        public bool Cancel { get { return _cancel ?? false; } set { _cancel = value; } }

        internal JobEventUpgradeSaveBackupErrorArgs(Exception error)
            : base(JobEventProcessType.Upgrade)
        {
            _error = error;
        }
    }
}
