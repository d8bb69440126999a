/*
 * Relays job processes from the data source to subscribers through six events. The data source
 * calls the internal On methods when a process begins, as it progresses and when it completes, and
 * at three decision points: inserting a job, exporting a job and a failed backup save during
 * upgrade. Each decision method sets its out flags to false, raises its event with a new args
 * object, then copies the handler's choices back for the caller to act on. Every raise swallows
 * any exception a handler throws, so a subscriber failure does not stop the process.
 */
using System;

namespace DorraLor.DLKData
{
    public class JobEventManager
    {

        public delegate void JobEventBeginHandler(object sender, JobEventArgs e);

        public delegate void JobEventProgressHandler(object sender, JobEventProgressArgs e);

        public delegate void JobEventCompleteHandler(object sender, JobEventCompleteArgs e);

        public delegate void JobEventInsertJobHandler(object sender, JobEventInsertJobArgs e);

        public delegate void JobEventExportJobHandler(object sender, JobEventExportJobArgs e);

        public delegate void JobEventUpgradeSaveBackupErrorHandler(object sender, JobEventUpgradeSaveBackupErrorArgs e);

        public event JobEventBeginHandler ProcessBegin;

        public event JobEventProgressHandler ProcessProgress;

        public event JobEventCompleteHandler ProcessComplete;

        public event JobEventInsertJobHandler InsertJob;

        public event JobEventExportJobHandler ExportJob;

        public event JobEventUpgradeSaveBackupErrorHandler UpgradeSaveBackupError;

        #region Constructors

        internal JobEventManager()
        {
        }

        #endregion

        internal void OnProcessBegin(DLKitDataSource sender, JobEventProcessType processType)
        {
            try
            {
                // ?.Invoke reads the event once, so a handler removed on another thread between
                // the null check and the call cannot cause a null reference.
                ProcessBegin?.Invoke(sender, new JobEventArgs(processType));
            }
            catch
            {
                // Do nothing
            }
        }

        internal void OnProcessProgress(DLKitDataSource sender, JobEventProcessType processType, double progress, JobEventType eventType, params object[] args)
        {
            try
            {
                ProcessProgress?.Invoke(sender, new JobEventProgressArgs(processType, progress, eventType, args));
            }
            catch
            {
                // Do nothing
            }
        }

        internal void OnProcessComplete(DLKitDataSource sender, JobEventProcessType processType, bool cancelled)
        {
            // A completion without an error passes a null exception to the args.
            OnProcessComplete(sender, processType, cancelled, null);
        }

        internal void OnProcessComplete(DLKitDataSource sender, JobEventProcessType processType, bool cancelled, Exception exception)
        {
            try
            {
                ProcessComplete?.Invoke(sender, new JobEventCompleteArgs(processType, cancelled, exception));
            }
            catch
            {
                // Do nothing
            }
        }

        internal void OnInsertJob(DLKitDataSource sender, IJobProduction job, bool exists, bool isQualityMapped, out bool cancel, out bool replace, out bool deleteQuality)
        {
            // Defaults mean proceed, keep the existing job and keep quality data; they stand when
            // there is no subscriber, the job is null or the handler throws before the values are
            // copied back.
            cancel = false;
            replace = false;
            deleteQuality = false;

            try
            {
                if (InsertJob != null && job != null)
                {
                    JobEventInsertJobArgs e = new JobEventInsertJobArgs(job, exists, isQualityMapped);
                    InsertJob(sender, e);

                    cancel = e.Cancel;

                    // Replace counts only when the job already exists, and DeleteQuality only when
                    // that job is replaced and has quality mapping. For example, with exists
                    // false, a Replace the handler set is ignored and replace stays false.
                    if (exists)
                    {
                        replace = e.Replace;

                        if (replace && isQualityMapped)
                            deleteQuality = e.DeleteQuality;
                    }
                }
            }
            catch
            {
                // Do nothing
            }
        }

        internal void OnExportJob(DLKitDataSource sender, IJob job, int checkNotCompliant, int checkNotVerified, out bool cancel)
        {
            // Stays false when there is no subscriber, the job is null or the handler throws.
            cancel = false;

            try
            {
                if (ExportJob != null && job != null)
                {
                    JobEventExportJobArgs e = new JobEventExportJobArgs(job, checkNotCompliant, checkNotVerified);
                    ExportJob(sender, e);

                    cancel = e.Cancel;
                }
            }
            catch
            {
                // Do nothing
            }
        }

        internal void OnUpgradeSaveBackupError(DLKitDataSource sender, Exception error, out bool cancel)
        {
            cancel = false;

            try
            {
                // Unlike the insert and export paths, no null check is made here, so a null error
                // is still raised to handlers.
                if (UpgradeSaveBackupError != null)
                {
                    JobEventUpgradeSaveBackupErrorArgs e = new JobEventUpgradeSaveBackupErrorArgs(error);
                    UpgradeSaveBackupError(sender, e);

                    cancel = e.Cancel;
                }
            }
            catch
            {
                // Do nothing
            }
        }
    }
}
