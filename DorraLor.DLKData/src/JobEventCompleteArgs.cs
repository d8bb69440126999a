/*
 * Carries the outcome of a finished job process: which process ran, whether it was cancelled and
 * any exception. All three are fixed when the internal constructor builds the args.
 */
using System;

namespace DorraLor.DLKData
{
    public class JobEventCompleteArgs : JobEventArgs
    {
        private readonly bool _cancelled;
        private readonly Exception _exception;

        public bool Cancelled { get { return _cancelled; } }
        public Exception Exception { get { return _exception; } }

        internal JobEventCompleteArgs(JobEventProcessType processType, bool cancelled, Exception exception)
            : base(processType)
        {
            _cancelled = cancelled;
            _exception = exception;
        }
    }
}
