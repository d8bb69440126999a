/*
 * Job error codes; None is 0, so an unset value means no error.
 */
namespace DorraLor.DLKData
{
    public enum JobError { None, Unknown, CodeNotValid, JobNotFound, ItemNotFound, DataNotFound, DataNotValid, OperationForbidden, BadConfiguration, UndefinedProvider, BadProviderVersion, InsertFailed, ServerOperationFailed }
}
