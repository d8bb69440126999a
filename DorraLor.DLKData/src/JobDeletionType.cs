namespace DorraLor.DLKData
{
    /// <summary>
    /// How much of a job a delete removes.
    /// </summary>
    public enum JobDeletionType
    {
        /// <summary>
        /// Chooses between Replace and Full according to the job-delete setting.
        /// </summary>
        Default, // dipende da JobDeleteEnabled per decidere la JobDeletionType
        Replace, // per consentire l'aggiornamento dell'intero job, deve sostituire la stessa commessa
        /// <summary>
        /// Also removes the production cycle and quality data of the job.
        /// </summary>
        Full // cancello tutto quello che ha a che fare con la commessa compresso il ciclo produttivo e 
             // il controllo qualità
    }
}
