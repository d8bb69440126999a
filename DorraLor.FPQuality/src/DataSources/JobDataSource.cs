/*
 * Wraps the job passed to the constructor and exposes its data as read-only string properties.
 * Each getter reads the wrapped job on every access, so values follow the job's current state
 * rather than a snapshot. Only StatusDescription derives new text, turning the job status into a
 * translated label.
 */
using System;

using DorraLor.DLKData;

namespace DorraLor.FPQuality.DataSources
{
    public class JobDataSource
    {
        #region Proprietà
        /// <summary>
        /// Dati origine.
        /// </summary>
        public IJob Source
        {
            get { return this._source; }
        }
        /// <summary>
        /// Codice della commessa.
        /// </summary>
        public string Code
        {
            get { return this._source.FullCode; }
        }
        /// <summary>
        /// Nome della commessa.
        /// </summary>
        public string Name
        {
            get { return this._source.Name; }
        }
        /// <summary>
        /// Descrizione della commessa.
        /// </summary>
        public string Description
        {
            get { return this._source.Description; }
        }
        /// <summary>
        /// Cliente di riferimento.
        /// </summary>
        public string Customer
        {
            get { return this._source.Customer; }
        }
        /// <summary>
        /// Sede di riferimento.
        /// </summary>
        public string Site
        {
            get { return this._source.Site; }
        }
        /// <summary>
        /// Status della commessa.
        /// </summary>
        public string StatusDescription
        {
            get
            {
                // Completed jobs get a label plus date, jobs in progress get the label alone, and
                // any other status yields an empty string.
                switch (this._source.Status)
                {
                    case JobStatus.Completed:
                        // The result is the label, a space, then the end production date in
                        // brackets, formatted by the current culture's short date pattern.
                        return string.Format("{0} [{1}]", Translator.LabelJOBCOMPLETED, this._source.EndProductionDate.ToShortDateString());
                    case JobStatus.Progress:
                        return Translator.LabelJOBPROGRESS;
                    default:
                        return string.Empty;
                }
            }
        }
        #endregion

        #region Dichiarazioni
        /// <summary>
        /// Dati origine.
        /// </summary>
        private readonly IJob _source = null;
        #endregion

        #region Costruttori
        /// <summary>
        /// The constructor stores the source without checking it, so it must not be null because
        /// every property except Source reads from it.
        /// </summary>
        public JobDataSource(IJob source)
        {
            this._source = source;
        }
        #endregion
    }
}
