/*
 * Base event data for job processes: it holds the process type and asks the translator for display
 * text each time ProcessDescription is read.
 */
using System;

namespace DorraLor.DLKData
{
    public class JobEventArgs : EventArgs
    {
        private readonly JobEventProcessType _process;

        public JobEventProcessType Process { get { return _process; } }
        public string ProcessDescription { get { return Translator.TranslateJobEventProcessType(_process); } }

        #region Constructors

        internal JobEventArgs(JobEventProcessType processType)
        {
            _process = processType;
        }

        #endregion
    }
}
