/*
 * Four process kinds: fitting category insert, job insert, job delete and upgrade.
 */
namespace DorraLor.DLKData
{
    public enum JobEventProcessType { InsertJobFittingCategory, InsertJob, DeleteJob, Upgrade }
}
