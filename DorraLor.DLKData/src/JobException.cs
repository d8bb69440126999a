/*
 * Exception that carries a JobError. Every constructor funnels into the four-argument one, which
 * uses the error's ToString text as the message when the given message is null or empty.
 */
using System;

namespace DorraLor.DLKData
{
    public class JobException : Exception
    {
        private readonly JobError _error;

        public JobError Error { get { return _error; } }

        public JobException(JobError error)
            : this(error, null, null)
        {
        }

        public JobException(JobError error, Exception innerException)
            : this(error, innerException, null)
        {
        }

        public JobException(JobError error, string message)
            : this(error, null, message)
        {
        }

        public JobException(JobError error, Exception innerException, string message)
            : base(string.IsNullOrEmpty(message) ? error.ToString() : message, innerException)
        {
            _error = error;
        }
    }
}
