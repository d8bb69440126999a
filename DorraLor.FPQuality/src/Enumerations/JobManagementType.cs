namespace DorraLor.FPQuality.Enumerations
{
    /// <summary>
    /// What a job tab does: import jobs from the design program, or list the jobs of the DLKit database.
    /// </summary>
    public enum JobManagementType
    {
        Import,
        List
    }
}
