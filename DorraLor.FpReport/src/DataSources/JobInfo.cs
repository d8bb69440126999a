/*
 * Builds the header data for a report on a single job: the job's name, description, user, customer
 * and site, firm details and delivery date. The constructor first gives every field an empty or
 * minimum default. It then points QueryHandler at the configured database and reads the remaining
 * values through it. Any failure is logged and thrown again to the caller. GetJobItems separately
 * wraps each JobItemData it receives in a JobItemInfo.
 */
using System;
using System.Collections.Generic;
using DorraLor.Core.FPPro;
using DorraLor.FpPro.Dal_m;
using DorraLor.FpReport.Utilities;

namespace DorraLor.FpReport.DataSources
{
    public class JobInfo
    {
        /// <summary>
        /// Code, FullCode, Firm and Site are not filled by the constructor, so they stay empty
        /// unless an internal setter assigns them.
        /// </summary>
        private string _code;
        private string _user;
        private string _name;
        private string _fullCode;
        private string _description;
        private string _firm;
        private FirmInfoObj _firmInfoObj;
        private string _customer;
        private string _site;
        private CommessaCustomerSite _commessaCustomerSite;
        private DateTime _startProductionDate;
        private DateTime _endProductionDate;
        private DateTime _deliveryDate;

        public JobInfo(string jobName)
        {
            // Every field gets a non-null default first, so properties the constructor never
            // queries return empty strings, empty objects or DateTime.MinValue instead of null.
            _code = "";
            _user = "";
            _name = "";
            _fullCode = "";
            _description = "";
            _firm = "";
            _firmInfoObj = new FirmInfoObj();
            _customer = "";
            _site = "";
            _commessaCustomerSite = new CommessaCustomerSite();
            _startProductionDate = DateTime.MinValue.Date;
            _endProductionDate = DateTime.MinValue.Date;
            _deliveryDate = DateTime.MinValue.Date;
            try
            {

                _name = jobName;
                // The description is taken from the shared CurrentJob state, not looked up from
                // jobName, so it is only correct when jobName is the current job.
                _description = CurrentJob.Description;

                // The FPPro connection string is the default; it is replaced only when the
                // configured database type is MySql.
                var provider = FPPDbConnIni.FPPro.ConnectionString;
                if (FPProIni.System.DbType == (int)FPPro.FppDBTypes.MySql)
                    provider = FPPDbConnIni.FPProMySql.ConnectionString;
                // The handler has to be initialised with the provider, database path, type and SQL
                // path before any of the Get calls below run.
                QueryHandler.InitQueryHandler(provider, FPProIni.System.MdbPath, FPProIni.System.DbType, FPProIni.System.SQLPath);
                _user = QueryHandler.GetJobUser(jobName);
                _commessaCustomerSite = QueryHandler.GetJobInfoCustomerSite(jobName);
                _firmInfoObj = QueryHandler.GetFirmInfo();
                // If the customer is "A" and the site is "B", the result is "A/B". An empty
                // customer name gives an empty string even when the site name has text.
                _customer = _commessaCustomerSite.RagioneSociale == string.Empty ? string.Empty : _commessaCustomerSite.RagioneSociale + "/" + _commessaCustomerSite.RagioneSocialeCantiere;
                _deliveryDate = QueryHandler.GetJobDeliveryDate(jobName);
            }
            catch (Exception ex)
            {
                // The inner exception's message is logged when there is one, because it usually
                // carries the database error.
                LogUtils.WriteLogException("JobInfo - " + (ex.InnerException != null ? ex.InnerException.Message : ex.Message));
                // The exception still reaches the caller, so no partly loaded JobInfo is ever
                // returned.
                throw ex;
            }
        }

        #region Proprietà

        public string Code
        {
            get { return _code; }
            internal set { _code = value; }
        }

        public string User
        {
            get { return _user; }
            internal set { _user = value; }
        }

        public string FullCode
        {
            get { return _fullCode; }
            internal set { _fullCode = value; }
        }

        public string Name
        {
            get { return _name; }
            internal set { _name = value; }
        }

        public string Description
        {
            get { return _description; }
            internal set { _description = value; }
        }

        public string FullDescription
        {
            get { return ToString(); }
        }

        /// <summary>
        /// Restituisce informazioni sul cliente per la commessa corrente.
        /// Ragione sociale del cliente e del cantiere sono separate da una barra
        /// </summary>
        public string Customer
        {
            get { return _customer; }
            internal set { _customer = value; }
        }

        public string Firm
        {
            get { return _firm; }
            internal set { _firm = value; }
        }

        public FirmInfoObj FirmInfoObj
        {
            get { return _firmInfoObj; }
            internal set { _firmInfoObj = value; }
        }

        public string Site
        {
            get { return _site; }
            internal set { _site = value; }
        }

        public CommessaCustomerSite CommessaCustomerSite
        {
            get { return _commessaCustomerSite; }
            internal set { _commessaCustomerSite = value; }
        }

        /// <summary>
        /// Restituisce la data di inzio produzione della commessa corrente.
        /// </summary>
        public DateTime StartProductionDate
        {
            // The time part is cut off on both set and get, so a value set at 14:30 reads back as
            // midnight of that day.
            get { return _startProductionDate.Date; }
            set { _startProductionDate = value.Date; }
        }

        /// <summary>
        /// Restituisce la data di consegna della commessa corrente.
        /// </summary>
        public DateTime DeliveryDate
        {
            get { return _deliveryDate.Date; }
            set { _deliveryDate = value.Date; }
        }

        /// <summary>
        /// Restituisce la data di fine produzione della commessa corrente.
        /// </summary>
        public DateTime EndProductionDate
        {
            get { return _endProductionDate.Date; }
            set { _endProductionDate = value.Date; }
        }

        #endregion

        /// <summary>
        /// Converte la lista di voci di lavorazione ricevuta in una lista di JobItemInfo
        /// </summary>
        public List<JobItemInfo> GetJobItems(List<JobItemData> jobItemList)
        {
            // The result list is created before the loop so that something can always be returned.
            List<JobItemInfo> retList = new List<JobItemInfo>();
            try
            {
                // A null list makes the loop throw. The catch then returns an empty list; a
                // failure partway returns the items converted so far.
                foreach (JobItemData job in jobItemList)
                {
                    JobItemInfo retJob = new JobItemInfo(job);
                    retList.Add(retJob);

                }
            }
            catch (Exception e)
            {
                // The error is only logged, not thrown again, so callers cannot tell a failed
                // conversion from a short input list.
                LogUtils.WriteLogException("GetJobItems - " + e.Message);
            }
            return retList;
        }
    }
}
