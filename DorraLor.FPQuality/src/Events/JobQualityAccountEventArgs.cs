/*
 * Five event-data classes, one per record kind: account, document, acceptance, phase and
 * nonconformity solution. Each is paired with the delegate of the same name in
 * JobQualityEventHandlers, so a handler receives its record already typed. They all follow one
 * pattern. A readonly field is set once by the constructor and read through a get-only property,
 * so no handler can swap the record that travels with the event. No argument is checked, so a null
 * record passed to a constructor reaches handlers as null.
 */
using DorraLor.DLKData;

namespace DorraLor.FPQuality.Events
{
    /// <summary>
    /// Event data for one account, document, acceptance, phase or solution; the value is fixed at
    /// construction, on the pattern of the check args.
    /// </summary>
    public class JobQualityAccountEventArgs : BaseEventArgs
    {
        /// <summary>
        /// The null initializer is always replaced by the constructor's value, and readonly stops
        /// any later assignment.
        /// </summary>
        private readonly IJobQualityProductionAccount _account = null;

        public IJobQualityProductionAccount Account
        {
            get { return _account; }
        }

        public JobQualityAccountEventArgs(IJobQualityProductionAccount account)
        {
            _account = account;
        }
    }

    /// <summary>
    /// Same shape as the account args, carrying a document record.
    /// </summary>
    public class JobQualityDocumentEventArgs : BaseEventArgs
    {
        private readonly IJobQualityProductionDocument _document = null;

        public IJobQualityProductionDocument Document
        {
            get { return _document; }
        }

        public JobQualityDocumentEventArgs(IJobQualityProductionDocument document)
        {
            _document = document;
        }
    }

    public class JobQualityAcceptanceEventArgs : BaseEventArgs
    {
        private readonly IJobQualityProductionAcceptance _acceptance = null;

        public IJobQualityProductionAcceptance Acceptance
        {
            get { return _acceptance; }
        }

        public JobQualityAcceptanceEventArgs(IJobQualityProductionAcceptance acceptance)
        {
            _acceptance = acceptance;
        }
    }

    /// <summary>
    /// Same shape, carrying a phase record.
    /// </summary>
    public class JobQualityPhaseEventArgs : BaseEventArgs
    {
        private readonly IJobQualityProductionPhase _phase = null;

        public IJobQualityProductionPhase Phase
        {
            get { return _phase; }
        }

        public JobQualityPhaseEventArgs(IJobQualityProductionPhase phase)
        {
            _phase = phase;
        }
    }

    /// <summary>
    /// Same shape, carrying a nonconformity solution record.
    /// </summary>
    public class JobQualityNonconformitySolutionEventArgs : BaseEventArgs
    {
        private readonly IJobQualityProductionNonconformitySolution _solution = null;

        public IJobQualityProductionNonconformitySolution Solution
        {
            get { return _solution; }
        }

        public JobQualityNonconformitySolutionEventArgs(IJobQualityProductionNonconformitySolution solution)
        {
            _solution = solution;
        }
    }
}
