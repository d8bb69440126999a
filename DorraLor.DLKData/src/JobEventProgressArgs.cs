/*
 * Progress event data: it adds a progress value, an event kind and format arguments to the process
 * type. The description is built by the translator from the kind and arguments each time it is
 * read.
 */
namespace DorraLor.DLKData
{
    public class JobEventProgressArgs : JobEventArgs
    {
        private readonly double _progress;
        private readonly JobEventType _event;
        private readonly object[] _args;

        public double Progress { get { return _progress; } }
        public JobEventType Event { get { return _event; } }
        public string EventDescription { get { return Translator.TranslateJobEventType(_event, _args); } }

        #region Constructors

        internal JobEventProgressArgs(JobEventProcessType processType, double progress, JobEventType eventType, params object[] args)
            : base(processType)
        {
            _progress = progress;
            _event = eventType;
            // The array reference is stored as given, so changes the caller later makes to its
            // elements show up in EventDescription.
            _args = args;
        }

        #endregion
    }
}
