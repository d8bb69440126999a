using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Xml;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using DorraLor.Filter;
using DorraLor.Core;
using DorraLor.Core.Configuration;
using DorraLor.Core.Mscc;
using DorraLor.Core.FPPro;
using DorraLor.Core.Device.AladdinHardLock;
using DorraLor.DLKitServer;
using DorraLor.DLKitServer.Data; 
 
namespace DorraLor.DLKData {
	/// <summary>
	/// DLKit Data Source
	/// </summary>
	public abstract class DLKitDataSource : IDisposable { 
		/// <summary>
		/// Xml urn prefix
		/// </summary>
		public const string XmlUrnPrefix = "dlk";
		/// <summary>
		/// Xml urn
		/// </summary>
		public const string XmlUrn = "urn:schemas-dorralor-com:xml-dlkdata-V2_0"; 
		/// <summary>
		/// Xml urns
		/// </summary>
		public static readonly string[] XmlUrns = new string[] {
			"urn:schemas-dorralor-com:xml-dlkdata-V1_0",        
			XmlUrn
		}; 
 
		/// <summary>
		/// Create data manager instance
		/// </summary>
		/// <param name="configuration">Data manager configuration</param>
		/// <param name="test">Indicate whether perform job scheduler test or not</param>
		/// <param name="fpProversion">FP Pro version</param>
		/// <returns>Return data manager instance</returns>
		public static DLKitDataSource Create(DLKitDataConfiguration configuration, bool test, FPProVersion fpProversion) { 
			// A null configuration is reported as a JobException and not as an
			// ArgumentNullException, so callers that catch JobException also handle this case.
			if (configuration == null) 
				throw new JobException(JobError.BadConfiguration); 

			// This field is static, so every instance shares it, and each call to Create
			// overwrites it; the last data source created sets the FP Pro version for all of them.
			_fpProVersion = fpProversion;
			 
			// Create a data source base on the configuration type changing
			DLKitDataSource dataStorage;
			// The data source type comes from DataSource.Manager, but the settings passed to the
			// constructor come from DataManager. The FP Pro manager takes no settings at all.
			switch (configuration.DataSource.Manager) { 
				case JobDataManagerType.MSADB: 
					dataStorage = new MSADBDataManager(configuration.DataManager); 
					break; 
				case JobDataManagerType.FPPRO: 
					dataStorage = new FPProDataManager(); 
					break; 
				case JobDataManagerType.XML: 
					dataStorage = new XMLDataManager(configuration.DataManager); 
					break; 
				// The default label shares a body with Unknown, so any value not listed here,
				// including a member added later, throws UndefinedProvider.
				default: 
				case JobDataManagerType.Unknown: 
					throw new JobException(JobError.UndefinedProvider); 
			} 

			// The configuration is set after construction but before TestVersion, so an override
			// of TestVersion can read Configuration. Constructors cannot read it, because it is
			// still null while they run.
			dataStorage._configuration = configuration;
 
			// TestVersion runs before the server proxy is set up, so a version check has no server
			// available.
			if (test) 
				dataStorage.TestVersion(); 

			// Get the data server, if any...
			IDLKitDataServerConfiguration server = dataStorage.Configuration.DataSource.DataServer; 
			// The server settings object is dereferenced with no null check. When Enabled is
			// false, _server stays null and all the server stock calls below do nothing.
			if (server.Enabled) { 
				// Get or create client channel...
				IChannel channel = DLKitBaseServer.CreateClientChannel(); 
				// The client channel is registered only once per process. Registering a second
				// channel under the same name makes the remoting runtime throw, so later calls to
				// Create reuse the channel already registered.
				if (ChannelServices.GetChannel(channel.ChannelName) == null) 
					ChannelServices.RegisterChannel(channel, DLKitBaseServer.EnsureChannelSecurity); 

				dataStorage._serverUri = DLKitBaseServer.BuildServerUri(server.Host, server.Port);
				// Activator.GetObject only builds a proxy and does not contact the server. An
				// unreachable host shows up on the first call, such as Test or the stock loads,
				// not here.
				dataStorage._server = (IDLKitServer)Activator.GetObject(typeof(IDLKitServer), dataStorage.ServerUri); 
			}
			 
			return dataStorage; 
		} 
		/// <summary>
		/// Create data manager instance
		/// </summary>
		/// <param name="configuration">Data manager configuration</param>
		/// <param name="fpProVersion">FP Pro version</param>
		/// <returns>Return data manager instance</returns>
		public static DLKitDataSource Create(DLKitDataConfiguration configuration, FPProVersion fpProVersion) {
			// This overload never runs the version test.
			return Create(configuration, false, fpProVersion);
		}
		/// <summary>
		/// Load language
		/// </summary>
		/// <param name="language">Language to load</param>
		public static void LoadLanguage(string language) { 
			Translator.Load(language); 
		}
		/// <summary>
		/// Load default language
		/// </summary>
		public static void LoadLanguage() { 
			Translator.Load(); 
		}
		/// <summary>
		/// Verify the urn
		/// </summary>
		/// <param name="urn">Urn to verify</param>
		/// <returns>Return if urn is valid</returns>
		public static bool IsXmlUrnValid(string urn) { 
			// The comparison is exact and case-sensitive. Both the V1 and the V2 URN are accepted,
			// so files written against the older schema still validate.
			foreach (string u in XmlUrns) 
				if (u == urn) 
					return true; 
			return false; 
		} 
 
		/// <summary>
		/// Gets the configuration
		/// </summary>
		public DLKitDataConfiguration Configuration {
			get {
				return _configuration;
			}
		}
		/// <summary>
		/// Gets the section folder root
		/// </summary>
		public string SectionRoot {
			get { return _configuration.DataSource.SectionRoot; }
		}
		/// <summary>
		/// Gets the image folder root
		/// </summary>
		public string ImageRoot {
			get { return _configuration.DataSource.ImageRoot; }
		}
		/// <summary>
		/// Gets the dxf folder root
		/// </summary>
		public string DxfRoot {
			get { return _configuration.DataSource.DxfRoot; }
		}
		/// <summary>
		/// Gets the document folder root
		/// </summary>
		public string DocumentRoot {
			get { return _configuration.DataSource.DocumentRoot; }
		}
		/// <summary>
		/// Gets the quality folder root
		/// </summary>
		public string QualityRoot {
			get { return _configuration.DataSource.QualityRoot; }
		}
		/// <summary>
		/// Gets the server uri
		/// </summary>
		public string ServerUri {
			get { return _serverUri; }
		}
		/// <summary>
		/// Gets the FP Pro version
		/// </summary>
		public static FPProVersion FpProVersion {
			get { return _fpProVersion; }
		}
		/// <summary>
		/// Get event manager
		/// </summary>
		public JobEventManager EventManager {
			get { return _eventManager; }
		}

		/// <summary>
		/// Build job quality production mapper (using params)
		/// </summary>
		/// <param name="plansToAdd">Plans to add</param>
		/// <param name="phasesToAdd">Phases to add</param>
		/// <param name="checksToAdd">Checks to add</param>
		/// <param name="phasesToSkip">Phases to skip</param>
		/// <param name="checksToSkip">Checks to skip</param>
		/// <returns>Return JobQualityProductionMapper instance</returns>
		internal JobQualityProductionMapper BuildJobQualityProductionMapper(StringCollection plansToAdd, StringCollection phasesToAdd, StringCollection checksToAdd, 
																			StringCollection phasesToSkip, StringCollection checksToSkip) {
			// A null collection passed on means "none" for that category.
			return CreateJobQualityProductionMapper(plansToAdd, phasesToAdd, checksToAdd, 
													phasesToSkip, checksToSkip);
		}
		/// <summary>
		/// Build job quality production mapper
		/// </summary>
		/// <param name="plans">Plans</param>
		/// <param name="phasesToSkip">Phases to skip</param>
		/// <param name="checksToSkip">Checks to skip</param>
		/// <returns>Return JobQualityProductionMapper instance</returns>
		internal JobQualityProductionMapper BuildJobQualityProductionMapper(StringCollection plans, 
																			StringCollection phasesToSkip, StringCollection checksToSkip) {
			// Only plans are given here. Phases and checks come from those plans, minus the ones
			// listed to skip.
			return CreateJobQualityProductionMapper(plans, null, null, 
													phasesToSkip, checksToSkip);
		}
		/// <summary>
		/// Build job quality production mapper
		/// </summary>
		/// <param name="plans">Plans</param>
		/// <returns>Return JobQualityProductionMapper instance</returns>
		internal JobQualityProductionMapper BuildJobQualityProductionMapper(StringCollection plans) {
			return CreateJobQualityProductionMapper(plans, null, null, 
													null, null);
		}
		/// <summary>
		/// Build job quality production mapper
		/// </summary>
		/// <param name="phases">Phases</param>
		/// <param name="checks">Checks</param>
		/// <returns>Return JobQualityProductionMapper instance</returns>
		internal JobQualityProductionMapper BuildJobQualityProductionMapper(StringCollection phases, StringCollection checks) {
			// With no plans given, only the listed phases and checks are mapped.
			return CreateJobQualityProductionMapper(null, phases, checks, 
													null, null);
		}
		/// <summary>
		/// Build job quality production mapper
		/// </summary>
		/// <returns>Return JobQualityProductionMapper instance</returns>
		internal JobQualityProductionMapper BuildJobQualityProductionMapper() { 
			// Only plans whose Option has the Default bit set are mapped. The other option bits do
			// not affect the choice.
			JobQualityProductionPlanCollection plans = GetJobQualityPlan(); 
			StringCollection plansToAdd = new StringCollection(); 
			foreach (IJobQualityProductionPlan p in plans) 
				if (Convert.ToBoolean(p.Option & JobQualityPlanOption.Default)) 
					plansToAdd.Add(p.Name);
			return CreateJobQualityProductionMapper(plansToAdd, null, null, 
													null, null);
		}

		/// <summary>
		/// A plan is picked when any one of its series names equals any of the given series names,
		/// compared by exact, case-sensitive string equality. Plans with no series are never picked
		/// here. For example, given series "A" and "C", a plan with series {"B","C"} is picked and
		/// a plan with {"B"} is not.
		/// </summary>
		internal JobQualityProductionMapper BuildJobQualityProductionMapper(List<string> serieCommesseCorrenti) {
			JobQualityProductionPlanCollection plans = GetJobQualityPlan();
			StringCollection plansToAdd = new StringCollection();
			Boolean trovata = false;
			foreach (IJobQualityProductionPlan p in plans)
			{
				// The flag is reset for each plan so that a match on one plan does not carry over
				// to the next.
				trovata = false;
				JobQualityProductionProfileserieCollection col = p.Series;
				if (col.Count > 0)
				{
					foreach (JobQualityProductionProfileserie o in col)
					{
						foreach (string s in serieCommesseCorrenti)
						{
							if (o.Name.Equals(s))
							{
								trovata = true;
							}
						}
					}
				}
				if(trovata)
					plansToAdd.Add(p.Name);
			}
			// When no plan matches any of the given series, this falls back to the plans flagged
			// as default. An empty series list therefore gives the same mapper as the
			// parameterless overload.
			if (plansToAdd.Count > 0)
			{
				return CreateJobQualityProductionMapper(plansToAdd, null, null,
													null, null);
			}
			else
			{
				return BuildJobQualityProductionMapper();
			}
		}
		/// <summary>
		/// Build job quality production mapper
		/// </summary>
		/// <returns>Return JobQualityProductionMapper instance</returns>
		internal JobQualityProductionMapper CreateJobQualityProductionMapper() {
			// The mapper is built with a null second argument.
			return new JobQualityProductionMapper(this, null); 
		}

		/// <summary>
		/// Test server connection
		/// </summary>
		public void TestServerConnection() { 
			// With no server configured, this returns without any check. Any failure, including a
			// false reply, reaches the caller as a JobException with the ServerOperationFailed
			// error, wrapping an ApplicationException.
			try { 
				if (_server != null) { 
					bool test = true; 
					try { 
						// Test server connection
						test = _server.Test(); 
					} catch (Exception e) { 
						// The remoting error is kept as the inner exception, so the real cause
						// survives the two layers of wrapping.
						throw new ApplicationException(Translator.TranslateExceptionOnTestServerConnectionFailed(_serverUri), e);
					} 
					if (!test) 
						throw new ApplicationException(Translator.TranslateExceptionOnTestServerConnectionFailed(_serverUri));
				} 
			} catch (Exception err) { 
				throw new JobException(JobError.ServerOperationFailed, err); 
			} 
		} 
 
		/// <summary>
		/// Call this method to store in DataSource a job. This method does not modify the current job, but duplicate it with name jobName. For example, with this method is possible to store an opened xml job in a ms access database. The name of the new job is jobName. It is possible to store the job dxf with a different path, is enought to change the new job image root.  
		/// </summary>
		/// <param name="dataStorage">Data source where store the job</param>
		/// <param name="jobName">Job name</param>
		/// <returns>Return true if the operation complete successfully</returns>
		/// <remarks>
		/// The method <see ref="SaveJobWithName(DLKitDataSource, string, JobImportType, FPProVersion)"/> allow to store this kind of source file.
		/// </remarks>
		public bool SaveJobWithName(DLKitDataSource dataStorage, string jobName) { 
			// This uses the Assembly import type and the static FP Pro version set by the last
			// call to Create.
			return SaveJobWithName(dataStorage, jobName, 
				JobImportType.Assembly, FpProVersion);
		}
		/// <summary>
		/// Call this method to delete in DataSource a job.
		/// </summary>
		/// <param name="name">Name of the job</param>
		/// <remarks>
		/// The method <see ref="DeleteJobWithName(string, bool)"/> allow delete also the job's quality
		/// </remarks>
		public void DeleteJobWithName(string name) {
			// Passing false keeps the job's quality data. Only the overload with full set to true
			// also deletes the quality mapping.
			DeleteJobWithName(name, false);
		}
		/// <summary>
		/// Call this method to delete in DataSource a job.
		/// </summary>
		/// <param name="code">Code of the job</param>
		/// <remarks>
		/// The method <see ref="DeleteJobWithCode(string, bool)"/> allow delete also the job's quality
		/// </remarks>
		public void DeleteJobWithCode(string code) {
			// Passing false keeps the job's quality data, as with deleting by name.
			DeleteJobWithCode(code, false);
		}
		/// <summary>
		/// Execute job quality default mapping
		/// </summary>
		/// <param name="collection">The job collection</param>
		public void ExecuteJobQualityDefaultMapping(IEnumerable<IJobProduction> collection) {
 
			JobProductionItemInfoCollection items = new JobProductionItemInfoCollection();
			List<string> serieCommesseCorrenti = new List<string>();
			// Prepare the list of all the named
			foreach (IJobProduction j in collection) {
				items.Items.AddRange(j.GetItems());

				// Series are always read from the FP Pro store, whatever manager is configured for
				// this data source. The same series name can be added more than once when jobs
				// share series, which does not change which plans match.
				FPProDataManager fppro = new FPProDataManager();
				serieCommesseCorrenti.AddRange(fppro.GetFPProSerieStruttureCommessa(j.Name));

			}
 
			// Build the mapper
			JobQualityProductionMapper mapper = BuildJobQualityProductionMapper(serieCommesseCorrenti);
 
			// Map the named
			mapper.Map(collection, items); 
 
			// Save the mapping
			mapper.Save(); 
		} 

		public FPProJobItemData[] getStruttureCommessaFppro(string NomeCommessa) {
			// The FP Pro store is read directly, whatever manager is configured.
			FPProDataManager fppro = new FPProDataManager();
			return fppro.GetFPProJobItemsData(NomeCommessa);
		}

		/// <summary>
		/// Create new JobQuality check set for jobItemInfo
		/// </summary>
		/// <param name="jobItemInfo">jobItemInfo</param>
		/// <param name="phase">Quality phase</param>
		/// <returns>Return JobQuality check set instance</returns>
		public IJobQualityProductionCheckSet CreateJobQualityCheckSet(IJobProductionItemInfo jobItemInfo, IJobQualityPhase phase) {
			// The job is taken from the item's Parent, so an item with no parent passes a null
			// job.
			return CreateJobQualityCheckSet(jobItemInfo.Parent, jobItemInfo, phase, false);
		}
		/// <summary>
		/// Create new JobQuality check set for job
		/// </summary>
		/// <param name="job">Job</param>
		/// <param name="phase">Quality phase</param>
		/// <returns>Return JobQuality check set instance</returns>
		public IJobQualityProductionCheckSet CreateJobQualityCheckSet(IJobProduction job, IJobQualityPhase phase) {
			// A null item means the check set belongs to the job as a whole.
			return CreateJobQualityCheckSet(job, null, phase, false);
		}
		/// <summary>
		/// Load JobQuality check set for jobItemInfo
		/// </summary>
		/// <param name="jobItemInfo">jobItemInfo</param>
		/// <param name="phase">Quality phase</param>
		/// <returns>Return JobQuality check set instance</returns>
		public IJobQualityProductionCheckSet LoadJobQualityCheckSet(IJobProductionItemInfo jobItemInfo, IJobQualityPhase phase) {
			// Load differs from Create only in the last argument, which asks for uncompleted
			// checks to be loaded.
			return CreateJobQualityCheckSet(jobItemInfo.Parent, jobItemInfo, phase, true);
		}
		/// <summary>
		/// Load JobQuality check set for job
		/// </summary>
		/// <param name="job">Job</param>
		/// <param name="phase">Quality phase</param>
		/// <returns>Return JobQuality check set instance</returns>
		public IJobQualityProductionCheckSet LoadJobQualityCheckSet(IJobProduction job, IJobQualityPhase phase) {
			return CreateJobQualityCheckSet(job, null, phase, true);
		}

		/// <summary>
		/// Get JobQualityPhase
		/// </summary>
		/// <param name="type">Phase type</param>
		/// <param name="names">Names collection</param>
		/// <returns>Return JobQualityPhase collection</returns> 
		public JobQualityProductionPhaseCollection GetJobQualityPhase(JobQualityPhaseType type, IEnumerable<string> names) {
			JobQualityProductionPhaseCollection list = new JobQualityProductionPhaseCollection(); 
			// The whole phase list is loaded once and then filtered in memory, and not queried
			// once for each name.
			JobQualityProductionPhaseCollection source = GetJobQualityPhase(); 
			foreach (string i in names) {
				// Names are looked up in the full phase list. A name with no matching phase is
				// skipped without an error, and the result keeps the order of names. A duplicate
				// name adds the same phase twice.
				IJobQualityProductionPhase n = source[i]; 
				if (n != null) {
					// The None type acts as a wildcard and keeps phases of every type.
					if ((type == JobQualityPhaseType.None) || (type == n.Type))
						list.Items.Add(n); 
				}
			} 
			return list; 
		} 
		/// <summary>
		/// Get JobQualityPhase
		/// </summary>
		/// <param name="names">Names collection</param>
		/// <returns>Return JobQualityPhase collection</returns> 
		public JobQualityProductionPhaseCollection GetJobQualityPhase(IEnumerable<string> names) { 
			return GetJobQualityPhase(JobQualityPhaseType.None, names); 
		} 
 
		/// <summary>
		/// Close the data source
		/// </summary>
		public virtual void Close() { 
		} 
		/// <summary>
		/// Upgrade the data source
		/// </summary>
		/// <exception cref="Exception">Exception</exception>
		public virtual void Upgrade() { 
			// The base class throws, so only subclasses that override this support upgrading.
			throw new System.Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Get the data source version already loaded
		/// </summary>
		/// <returns>Return the data source version already loaded</returns>
		public virtual Version GetVersion() { 
			// The base version is the version of this assembly, not of any stored data. Subclasses
			// override this to report the version of their store.
			return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version; 
		} 
		/// <summary>
		/// Test the data source version
		/// </summary>
		public virtual void TestVersion() { 
		} 
 
		/// <summary>
		/// Gets a job type with a given code
		/// </summary>
		/// <param name="code">Job code</param>
		/// <returns>Return the job type where job code is equal to jobCode. If the job does not exists this method return \a 0.</returns>
		/// <exception cref="Exception">Exception</exception>
		public virtual JobType GetJobType(string code) { 
			// Operations in the base class that throw are the ones each storage back end must
			// override if it supports them. A back end that does not override one keeps the
			// exception.
			throw new Exception("The method or operation is not implemented."); 
		} 
 
		/// <summary>
		/// Gets a value indicating whether exists job with name
		/// </summary>
		/// <param name="name">Job name</param>
		/// <returns>Return \a true if the job exists</returns>
		/// <exception cref="Exception">Exception</exception>
		public virtual bool ExistsJobWithName(string name) { 
			throw new Exception("The method or operation is not implemented."); 
		} 

		/// <summary>
		/// Retrieve the jobs in the current data source
		/// </summary>
		/// <param name="fpProVersion">FP Pro version</param> 
		/// <returns>Return a <see ref="JobProductionCollection"/> containing the job in the data source </returns> 
		/// <exception cref="Exception">Exception</exception>
		public virtual JobProductionCollection GetJobs(FPProVersion fpProVersion) {
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Retrieve the jobs in the current data source with the given status
		/// </summary>
		/// <param name="status">Status of the job to retrieve</param>
		/// <param name="fpProVersion">FP Pro version</param> 
		/// <returns>Return a <see ref="JobCollection"/> containing the job in the data source, that have status equal to the parameter <code>status</code></returns> 
		/// <exception cref="Exception">Exception</exception>
		public virtual JobCollection GetJobs(JobStatus status, FPProVersion fpProVersion) {
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Gets a job with a given name
		/// </summary>
		/// <param name="name">Job name</param>
		/// <returns>Return the job where job name is equal to jobName. If the job does not exists this method return \a null.</returns>
		/// <exception cref="Exception">Exception</exception>
		public virtual IJobProduction GetJobWithName(string name) { 
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Gets a job with a given code
		/// </summary>
		/// <param name="code">Job code</param>
		/// <returns>Return the job where job code is equal to jobCode. If the job does not exists this method return \a null.</returns>
		/// <exception cref="Exception">Exception</exception>
		public virtual IJobProduction GetJobWithCode(string code) { 
			throw new Exception("The method or operation is not implemented."); 
		}
		/// <summary>
		/// Gets a job with a given code
		/// </summary>
		/// <param name="code">Job code</param>
		/// <returns>Return the job where job code is equal to jobCode. If the job does not exists this method return \a null.</returns>
		/// <exception cref="Exception">Exception</exception>
		public virtual IJobProduction GetJobByCode(string code) {
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Gets the job items from FPPro data source
		/// </summary>
		/// <param name="jobName">Job name</param>
		/// <returns>Return the items of the job with the given name.</returns>
		/// <exception cref="Exception">Exception</exception>
		public virtual FPProJobItemData[] GetFPProJobItemsData(string jobName) {
			throw new Exception("The method or operation is not implemented."); 
		}
		/// <summary>
		/// Gets a job item with a given code
		/// </summary>
		/// <param name="code">Job item code</param>
		/// <returns>Return the job item where item code is equal to itemCode. If the item does not exists this method return \a null.</returns>
		/// <exception cref="Exception">Exception</exception>
		public virtual IJobProductionItemInfo GetJobItemInfoByCode(string code) { 
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Gets a job item with a given code
		/// </summary>
		/// <param name="code">Job item code</param>
		/// <returns>Return the job item where item code is equal to itemCode. If the item does not exists this method return \a null.</returns>
		/// <exception cref="Exception">Exception</exception>
		public virtual IJobProductionItem GetJobItemByCode(string code) { 
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Return a list of job fitting categories with a given type
		/// </summary>
		/// <param name="type">Job fitting category type</param>
		/// <returns>Return a list of job category name with given type. If none category exists return \a empty values collection</returns>
		/// <exception cref="Exception">Exception</exception>
		public virtual string[] GetJobItemFittingCategoryWithType(JobFittingCategoryType type) { 
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Call this method to store in DataSource a job. This method does not modify the current job, but duplicate it with name jobName. For example, with this method is possible to store an opened xml job in a ms access database. The name of the new job is jobName. It is possible to store the job dxf with a different path, is enought to change the new job image root.  
		/// </summary>
		/// <param name="dataStorage">Data source where store the job</param>
		/// <param name="jobName">Job name</param>
		/// <param name="importType">Import type of the job</param>
		/// <param name="fpProVersion">FP Pro version</param>
		/// <returns>Return true if the operation complete successfully</returns>
		/// <exception cref="Exception">Exception</exception>
		/// <remarks>
		/// The method <see ref="SaveJobWithName(DLKitDataSource, string)"/> allow to store this kind of source file.
		/// </remarks>
		public virtual bool SaveJobWithName(DLKitDataSource dataStorage, string jobName, JobImportType importType, FPProVersion fpProVersion) { 
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Call this method to delete in DataSource a job.
		/// </summary>
		/// <param name="name">Name of the job</param>
		/// <param name="full">Specify the job quality delete policy: set to \a true if the associated job quality must be deleted</param>
		/// <exception cref="Exception">Exception</exception>
		public virtual void DeleteJobWithName(string name, bool full) {
			throw new Exception("The method or operation is not implemented."); 
		}

		/// <summary>
		/// Call this method to delete in DataSource a job.
		/// </summary>
		/// <param name="code">Code of the job</param>
		/// <param name="full">Specify the job quality delete policy: set to \a true if the associated job quality must be deleted</param>
		/// <exception cref="Exception">Exception</exception>
		public virtual void DeleteJobWithCode(string code, bool full) {
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Save a job fitting category
		/// </summary>
		/// <param name="dataStorage">Data source</param>
		/// <param name="jobFittingCategoryListName">Job fitting category full path name</param>
		/// <exception cref="Exception">Exception</exception>
		public virtual void SaveJobFittingCategory(DLKitDataSource dataStorage, string jobFittingCategoryListName) { 
			throw new Exception("The method or operation is not implemented."); 
		} 
 
		/// <summary>
		/// Create new JobQuality account
		/// </summary>
		/// <returns>Return JobQualityAccount instance</returns>
		/// <exception cref="Exception">Exception</exception>
		public virtual IJobQualityProductionAccount CreateJobQualityAccount() {
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Get JobQualityAccounts
		/// </summary>
		/// <returns>Return JobQualityAccount collection</returns>
		/// <exception cref="Exception">Exception</exception>
		public virtual JobQualityProductionAccountCollection GetJobQualityAccount() {
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Get JobQualityAccount by iButton number
		/// </summary>
		/// <param name="iButton">iButton number</param>
		/// <returns>Return JobQualityAccount instance</returns>
		/// <exception cref="Exception">Exception</exception>
		public virtual IJobQualityProductionAccount GetJobQualityAccountWithIButton(string iButton) {
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Get JobQualityAccount by name
		/// </summary>
		/// <param name="name">Name of the account</param>
		/// <returns>Return JobQualityAccount instance</returns>
		/// <exception cref="Exception">Exception</exception>
		public virtual IJobQualityProductionAccount GetJobQualityAccountWithName(string name) {
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Save JobQualityAccounts
		/// </summary>
		/// <param name="accountCollection">Account collection</param>
		/// <exception cref="Exception">Exception</exception>
		public virtual void SaveJobQualityAccount(IEnumerable<IJobQualityProductionAccount> accountCollection) { 
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Delete JobQualityAccounts
		/// </summary>
		/// <param name="accountCollection">Account collection</param>
		/// <remarks>Quality account is identified by name</remarks>
		/// <exception cref="Exception">Exception</exception>
		public virtual void DeleteJobQualityAccount(IEnumerable<IJobQualityProductionAccount> accountCollection) { 
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Delete JobQualityAccount
		/// </summary>
		/// <exception cref="Exception">Exception</exception>
		public virtual void DeleteJobQualityAccount() { 
			throw new Exception("The method or operation is not implemented."); 
		} 

		/// <summary>
		/// Create new JobQuality plan
		/// </summary>
		/// <returns>Return JobQualityPlan instance</returns>
		/// <exception cref="Exception">Exception</exception>
		public virtual IJobQualityProductionPlan CreateJobQualityPlan() {
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Get JobQualityPlans
		/// </summary>
		/// <returns>Return JobQualityPlan collection</returns>
		/// <exception cref="Exception">Exception</exception>
		public virtual JobQualityProductionPlanCollection GetJobQualityPlan() {
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Get JobQualityPlan by name
		/// </summary>
		/// <param name="name">Name of the Plan</param>
		/// <returns>Return JobQualityPlan instance</returns>
		/// <exception cref="Exception">Exception</exception>
		public virtual IJobQualityProductionPlan GetJobQualityPlan(string name) {
			throw new Exception("The method or operation is not implemented."); 
		}
                /// <summary>
                /// Get JobQualityPlan by serie
                /// </summary>
                /// <param name="serie">Serie of the job</param>
                /// <returns>Return JobQualityPlan collection</returns>
                /// <exception cref="Exception">Exception</exception>
        public virtual JobQualityProductionPlanCollection SelectJobQualityPlanFromSerie(string serie) {
            throw new Exception("The method or operation is not implemented.");
        }

		/// <summary>
		/// Save JobQualityPlans
		/// </summary>
		/// <param name="planCollection">Plan collection</param>
		/// <exception cref="Exception">Exception</exception>
		public virtual void SaveJobQualityPlan(IEnumerable<IJobQualityProductionPlan> planCollection) { 
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Delete JobQualityPlans
		/// </summary>
		/// <param name="planCollection">Plan collection</param>
		/// <remarks>Quality plan is identified by name</remarks>
		/// <exception cref="Exception">Exception</exception>
		public virtual void DeleteJobQualityPlan(IEnumerable<IJobQualityProductionPlan> planCollection) { 
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Delete JobQualityPlan
		/// </summary>
		/// <exception cref="Exception">Exception</exception>
		public virtual void DeleteJobQualityPlan() { 
			throw new Exception("The method or operation is not implemented."); 
		} 
 

		/// <summary>
		/// Create new JobQuality phase
		/// </summary>
		/// <returns>Return JobQualityPhase instance</returns>
		/// <exception cref="Exception">Exception</exception>
		public virtual IJobQualityProductionPhase CreateJobQualityPhase() {
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Get JobQualityPhases
		/// </summary>
		/// <returns>Return JobQualityPhase collection</returns>
		/// <exception cref="Exception">Exception</exception>
		public virtual JobQualityProductionPhaseCollection GetJobQualityPhase() {
			throw new Exception("The method or operation is not implemented."); 
		}
		/// <summary>
		/// Get JobQualityExpPFCs
		/// </summary>
		/// <returns>Return JobQualityExpPFCs collection</returns>
		/// <exception cref="Exception">Exception</exception>
		public virtual JobQualityExpPFCCollection GetJobQualityPFC()
		{
			throw new Exception("The method or operation is not implemented.");
		}
		/// <summary>
		/// Get JobQualityExpPhaseByPFC
		/// </summary>
		/// <returns>Return JobQualityExpPhaseByPFC collection</returns>
		/// <exception cref="Exception">Exception</exception>
		public virtual JobQualityExpPhaseByPFCCollection GetJobQualityPhaseByPFC(int idPFC)
		{
			throw new Exception("The method or operation is not implemented.");
		}
		/// <summary>
		/// Get JobQualityCheckByPhaseCollection
		/// </summary>
		/// <returns>Return JobQualityExpCheckByPhaseCollection collection</returns>
		/// <exception cref="Exception">Exception</exception>
		public virtual JobQualityExpCheckByPhaseCollection GetJobQualityCheckByPhase(int idFase)
		{
			throw new Exception("The method or operation is not implemented.");
		}
		/// <summary>
		/// Get JobQualityExpNcByCheckCollection
		/// </summary>
		/// <returns>Return JobQualityExpNcByCheckCollection collection</returns>
		/// <exception cref="Exception">Exception</exception>
		public virtual JobQualityExpNcByCheckCollection GetJobQualityExpNcByCheck(int idControllo)
		{
			throw new Exception("The method or operation is not implemented.");
		}
		/// <summary>
		/// Get JobQualityPhase by name
		/// </summary>
		/// <param name="name">Name of the Phase</param>
		/// <returns>Return JobQualityPhase instance</returns>
		/// <exception cref="Exception">Exception</exception>
		public virtual IJobQualityProductionPhase GetJobQualityPhase(string name) {
			throw new Exception("The method or operation is not implemented."); 
		}
		/// <summary>
		/// Save JobQualityPhases
		/// </summary>
		/// <param name="phaseCollection">Phase collection</param>
		/// <exception cref="Exception">Exception</exception>
		public virtual void SaveJobQualityPhase(IEnumerable<IJobQualityProductionPhase> phaseCollection) { 
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Delete JobQualityPhases
		/// </summary>
		/// <param name="phaseCollection">Phase collection</param>
		/// <remarks>Quality phase is identified by name</remarks>
		/// <exception cref="Exception">Exception</exception>
		public virtual void DeleteJobQualityPhase(IEnumerable<IJobQualityProductionPhase> phaseCollection) { 
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Delete JobQualityPhase
		/// </summary>
		/// <exception cref="Exception">Exception</exception>
		public virtual void DeleteJobQualityPhase() { 
			throw new Exception("The method or operation is not implemented."); 
		} 
 
		/// <summary>
		/// Create new JobQuality feature
		/// </summary>
		/// <returns>Return JobQualityFeature instance</returns>
		/// <exception cref="Exception">Exception</exception>
		public virtual IJobQualityProductionFeature CreateJobQualityFeature() {
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Get JobQualityFeatures
		/// </summary>
		/// <returns>Return JobQualityFeature collection</returns>
		/// <exception cref="Exception">Exception</exception>
		public virtual JobQualityProductionFeatureCollection GetJobQualityFeature() {
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Save JobQualityFeatures
		/// </summary>
		/// <param name="featureCollection">Feature collection</param>
		/// <exception cref="Exception">Exception</exception>
		public virtual void SaveJobQualityFeature(IEnumerable<IJobQualityProductionFeature> featureCollection) { 
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Delete JobQualityFeature
		/// </summary>
		/// <param name="featureCollection">Feature collection</param>
		/// <remarks>Quality feature is identified by name</remarks>
		/// <exception cref="Exception">Exception</exception>
		public virtual void DeleteJobQualityFeature(IEnumerable<IJobQualityProductionFeature> featureCollection) { 
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Delete JobQualityFeature
		/// </summary>
		/// <exception cref="Exception">Exception</exception>
		public virtual void DeleteJobQualityFeature() { 
			throw new Exception("The method or operation is not implemented."); 
		} 
 
		/// <summary>
		/// Create new JobQuality Acceptance
		/// </summary>
		/// <returns>Return JobQualityAcceptance instance</returns>
		/// <exception cref="Exception">Exception</exception>
		public virtual IJobQualityProductionAcceptance CreateJobQualityAcceptance() {
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Get JobQualityAcceptances
		/// </summary>
		/// <returns>Return JobQualityAcceptance collection</returns>
		/// <exception cref="Exception">Exception</exception>
		public virtual JobQualityProductionAcceptanceCollection GetJobQualityAcceptance() {
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Save JobQualityAcceptances
		/// </summary>
		/// <param name="acceptanceCollection">Acceptance collection</param>
		/// <exception cref="Exception">Exception</exception>
		public virtual void SaveJobQualityAcceptance(IEnumerable<IJobQualityProductionAcceptance> acceptanceCollection) { 
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Delete JobQualityAcceptance
		/// </summary>
		/// <param name="acceptanceCollection">Acceptance collection</param>
		/// <remarks>Quality acceptance is identified by name</remarks>
		/// <exception cref="Exception">Exception</exception>
		public virtual void DeleteJobQualityAcceptance(IEnumerable<IJobQualityProductionAcceptance> acceptanceCollection) { 
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Delete JobQualityAcceptance
		/// </summary>
		/// <exception cref="Exception">Exception</exception>
		public virtual void DeleteJobQualityAcceptance() { 
			throw new Exception("The method or operation is not implemented."); 
		} 
 
		/// <summary>
		/// Create new JobQuality document
		/// </summary>
		/// <returns>Return JobQualityDocument instance</returns>
		/// <exception cref="Exception">Exception</exception>
		public virtual IJobQualityProductionDocument CreateJobQualityDocument() {
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Get JobQualityDocuments
		/// </summary>
		/// <returns>Return JobQualityDocument collection</returns>
		/// <exception cref="Exception">Exception</exception>
		public virtual JobQualityProductionDocumentCollection GetJobQualityDocument() {
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Save JobQualityDocuments
		/// </summary>
		/// <param name="documentCollection">Document collection</param>
		/// <exception cref="Exception">Exception</exception>
		public virtual void SaveJobQualityDocument(IEnumerable<IJobQualityProductionDocument> documentCollection) { 
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Delete JobQualityDocument
		/// </summary>
		/// <param name="documentCollection">Document collection</param>
		/// <remarks>Quality document is identified by name</remarks>
		/// <exception cref="Exception">Exception</exception>
		public virtual void DeleteJobQualityDocument(IEnumerable<IJobQualityProductionDocument> documentCollection) { 
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Delete JobQualityDocument
		/// </summary>
		/// <exception cref="Exception">Exception</exception>
		public virtual void DeleteJobQualityDocument() { 
			throw new Exception("The method or operation is not implemented."); 
		} 
 
		/// <summary>
		/// Create new JobQuality utensil
		/// </summary>
		/// <returns>Return JobQualityUtensil instance</returns>
		/// <exception cref="Exception">Exception</exception>
		public virtual IJobQualityProductionUtensil CreateJobQualityUtensil() {
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Get JobQualityUtensils
		/// </summary>
		/// <returns>Return JobQualityUtensil collection</returns>
		/// <exception cref="Exception">Exception</exception>
		public virtual JobQualityProductionUtensilCollection GetJobQualityUtensil() {
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Save JobQualityUtensils
		/// </summary>
		/// <param name="utensilCollection">Utensil collection</param>
		/// <exception cref="Exception">Exception</exception>
		public virtual void SaveJobQualityUtensil(IEnumerable<IJobQualityProductionUtensil> utensilCollection) { 
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Delete JobQualityUtensil
		/// </summary>
		/// <param name="utensilCollection">Utensil collection</param>
		/// <remarks>Quality utensils is identified by name</remarks>
		/// <exception cref="Exception">Exception</exception>
		public virtual void DeleteJobQualityUtensil(IEnumerable<IJobQualityProductionUtensil> utensilCollection) { 
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Delete JobQualityUtensil
		/// </summary>
		/// <exception cref="Exception">Exception</exception>
		public virtual void DeleteJobQualityUtensil() { 
			throw new Exception("The method or operation is not implemented."); 
		} 
 
		/// <summary>
		/// Create new JobQuality sampling
		/// </summary>
		/// <returns>Return JobQualitySampling instance</returns>
		/// <exception cref="Exception">Exception</exception>
		public virtual IJobQualityProductionSampling CreateJobQualitySampling() {
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Get JobQualitySamplings
		/// </summary>
		/// <returns>Return JobQualitySampling collection</returns>
		/// <exception cref="Exception">Exception</exception>
		public virtual JobQualityProductionSamplingCollection GetJobQualitySampling() {
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Save JobQualitySamplings
		/// </summary>
		/// <param name="samplingCollection">Sampling collection</param>
		/// <exception cref="Exception">Exception</exception>
		public virtual void SaveJobQualitySampling(IEnumerable<IJobQualityProductionSampling> samplingCollection) { 
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Delete JobQualitySampling
		/// </summary>
		/// <param name="samplingCollection">Sampling collection</param>
		/// <remarks>Quality sampling is identified by name</remarks>
		/// <exception cref="Exception">Exception</exception>
		public virtual void DeleteJobQualitySampling(IEnumerable<IJobQualityProductionSampling> samplingCollection) { 
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Delete JobQualitySampling
		/// </summary>
		/// <exception cref="Exception">Exception</exception>
		public virtual void DeleteJobQualitySampling() { 
			throw new Exception("The method or operation is not implemented."); 
		} 
 
		/// <summary>
		/// Create new JobQuality check
		/// </summary>
		/// <returns>Return JobQualityCheck instance</returns>
		/// <exception cref="Exception">Exception</exception>
		public virtual IJobQualityProductionCheck CreateJobQualityCheck() {
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Get JobQualityChecks
		/// </summary>
		/// <returns>Return JobQualityCheck collection</returns>
		/// <exception cref="Exception">Exception</exception>
		public virtual JobQualityProductionCheckCollection GetJobQualityCheck() {
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Save JobQualityChecks
		/// </summary>
		/// <param name="checkCollection">Check collection</param>
		/// <exception cref="Exception">Exception</exception>
		public virtual void SaveJobQualityCheck(IEnumerable<IJobQualityProductionCheck> checkCollection) { 
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Delete JobQualityCheck
		/// </summary>
		/// <param name="checkCollection">Check collection</param>
		/// <remarks>Quality check is identified by name</remarks>
		/// <exception cref="Exception">Exception</exception>
		public virtual void DeleteJobQualityCheck(IEnumerable<IJobQualityProductionCheck> checkCollection) { 
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Delete JobQualityCheck
		/// </summary>
		/// <exception cref="Exception">Exception</exception>
		public virtual void DeleteJobQualityCheck() { 
			throw new Exception("The method or operation is not implemented."); 
		} 
 
		/// <summary>
		/// Create new JobQuality nonconformity
		/// </summary>
		/// <returns>Return JobQualityNonconformity instance</returns>
		/// <exception cref="Exception">Exception</exception>
		public virtual IJobQualityProductionNonconformity CreateJobQualityNonconformity() {
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Get JobQualityNonconformities
		/// </summary>
		/// <returns>Return JobQualityNonconformity collection</returns>
		/// <exception cref="Exception">Exception</exception>
		public virtual JobQualityProductionNonconformityCollection GetJobQualityNonconformity() {
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Save JobQualityNonconformities
		/// </summary>
		/// <param name="nonconformityCollection">Nonconformity collection</param>
		/// <exception cref="Exception">Exception</exception>
		public virtual void SaveJobQualityNonconformity(IEnumerable<IJobQualityProductionNonconformity> nonconformityCollection) { 
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Delete JobQualityNonconformity
		/// </summary>
		/// <param name="nonconformityCollection">Nonconformity collection</param>
		/// <remarks>Quality nonconformity is identified by name</remarks>
		/// <exception cref="Exception">Exception</exception>
		public virtual void DeleteJobQualityNonconformity(IEnumerable<IJobQualityProductionNonconformity> nonconformityCollection) { 
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Delete JobQualityNonconformity
		/// </summary>
		/// <exception cref="Exception">Exception</exception>
		public virtual void DeleteJobQualityNonconformity() { 
			throw new Exception("The method or operation is not implemented."); 
		} 

		/// <summary>
		/// Create new JobQuality solution
		/// </summary>
		/// <returns>Return JobQualitySolution instance</returns>
		/// <exception cref="Exception">Exception</exception>
		public virtual IJobQualityProductionNonconformitySolution CreateJobQualityNonconformitySolution() {
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Get JobQualitySolutions
		/// </summary>
		/// <returns>Return JobQualitySolution collection</returns>
		/// <exception cref="Exception">Exception</exception>
		public virtual JobQualityProductionNonconformitySolutionCollection GetJobQualityNonconformitySolution() {
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Save JobQualityNonconformity's solutions
		/// </summary>
		/// <param name="solutionCollection">Solution collection</param>
		/// <exception cref="Exception">Exception</exception>
		public virtual void SaveJobQualityNonconformitySolution(IEnumerable<IJobQualityProductionNonconformitySolution> solutionCollection) { 
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Delete JobQualityNonconformitySolution
		/// </summary>
		/// <param name="solutionCollection">Solution collection</param>
		/// <remarks>Quality solution is identified by name</remarks>
		/// <exception cref="Exception">Exception</exception>
		public virtual void DeleteJobQualityNonconformitySolution(IEnumerable<IJobQualityProductionNonconformitySolution> solutionCollection) { 
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Delete JobQualityNonconformitySolution
		/// </summary>
		/// <exception cref="Exception">Exception</exception>
		public virtual void DeleteJobQualityNonconformitySolution() { 
			throw new Exception("The method or operation is not implemented."); 
		}

		/// <summary>
		/// Save job quality production mapper
		/// </summary>
		/// <param name="collection">Quality mapper collection</param>
		internal virtual void SaveJobQualityProductionMapper(JobQualityProductionMapperCheckCollection collection) {
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Create new production job quality mapper
		/// </summary>
		/// <param name="plansToAdd">Plans to add</param>
		/// <param name="phasesToAdd">Phases to add</param>
		/// <param name="checksToAdd">Checks to add</param>
		/// <param name="phasesToSkip">Phases to skip</param>
		/// <param name="checksToSkip">Checks to skip</param>
		/// <returns>Return JobQualityProductionMapper instance</returns>
		internal virtual JobQualityProductionMapper CreateJobQualityProductionMapper(StringCollection plansToAdd, StringCollection phasesToAdd, StringCollection checksToAdd, 
																					StringCollection phasesToSkip, StringCollection checksToSkip) {
			throw new Exception("The method or operation is not implemented.");
		}
		/// <summary>
		/// Create job quality check set (distinct or uncompleted)
		/// </summary>
		/// <param name="job">Job</param>
		/// <param name="jobItemInfo">jobItemInfo</param>
		/// <param name="phase">Phase to load</param>
		/// <param name="loadUncompleted">Check to load uncompleted</param>
		/// <returns>Return IJobQualityProductionCheckSet instance</returns>
		internal virtual IJobQualityProductionCheckSet CreateJobQualityCheckSet(IJobProduction job, IJobProductionItemInfo jobItemInfo, IJobQualityPhase phase, bool loadUncompleted) {
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Create session
		/// </summary>
		/// <returns>Return session instance</returns>
		internal virtual IDLKitDataSourceSession CreateSession() { 
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Save job
		/// </summary>
		/// <param name="session">Session</param>
		/// <param name="job">Job</param>
		/// <exception cref="Exception">Exception</exception>
		internal virtual void SaveJob(IDLKitDataSourceSession session, IJobProduction job) { 
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Get job with name
		/// </summary>
		/// <param name="session">Session</param>
		/// <param name="name">Job name</param>
		/// <returns>Return new JobProduction</returns>
		/// <exception cref="Exception">Exception</exception>
		internal virtual IJobProduction GetJobWithName(IDLKitDataSourceSession session, string name) { 
			throw new Exception("The method or operation is not implemented."); 
		} 
		/// <summary>
		/// Search for job name
		/// </summary>
		/// <param name="session">Session</param>
		/// <param name="name">JobName</param>
		/// <param name="job">Job</param>
		/// <returns>Return true if the job with name was found</returns>
		/// <exception cref="Exception">Exception</exception>
		internal virtual bool ExistsJobWithName(IDLKitDataSourceSession session, string name, out IJobProduction job) {
			throw new Exception("The method or operation is not implemented.");
		}
		/// <summary>
		/// Check if job is mapped on quality
		/// </summary>
		/// <param name="session">Session</param>
		/// <param name="job">Job to check for</param>
		/// <returns>Return true if the job was mapped and used on quality</returns>
		/// <exception cref="Exception">Exception</exception>
		internal virtual bool IsJobMappedOnQuality(IDLKitDataSourceSession session, IJobProduction job) {
			throw new Exception("The method or operation is not implemented.");
		}
		/// <summary>
		/// Delete job
		/// </summary>
		/// <param name="session">Session</param>
		/// <param name="job">Production job</param>
		/// <param name="deleteQuality">Set it to \em true if you need to delete map on quality too</param>
		/// <exception cref="Exception">Exception</exception>
		internal virtual void DeleteJob(IDLKitDataSourceSession session, IJobProduction job, bool deleteQuality) {
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Save attachments
		/// </summary>
		/// <param name="session">Session</param>
		/// <param name="job">Job</param>
		/// <param name="docs">Job document</param>
		/// <exception cref="Exception">Exception</exception>
		internal virtual void SaveAttachments(IDLKitDataSourceSession session, 
			IJobProduction job, string[] docs) {
			throw new Exception("The method or operation is not implemented.");
		} 
		/// <summary>
		/// Save attachments
		/// </summary>
		/// <param name="session">Session</param>
		/// <param name="jobItemInfo">jobItemInfo</param>
		/// <param name="docs">Job document</param>
		/// <exception cref="Exception">Exception</exception>
		internal virtual void SaveAttachments(IDLKitDataSourceSession session, 
			IJobProductionItemInfo jobItemInfo, string[] docs) {
			throw new Exception("The method or operation is not implemented.");
		} 
		/// <summary>
		/// Save JobItemInfo
		/// </summary>
		/// <param name="session">Session</param>
		/// <param name="jobItemInfo">JobItemInfo</param>
		/// <exception cref="Exception">Exception</exception>
		internal virtual void SaveJobItemInfo(IDLKitDataSourceSession session, 
			IJobProductionItemInfo jobItemInfo) {
			throw new Exception("The method or operation is not implemented.");
		}
		/// <summary>
		/// Save JobItemInfo
		/// </summary>
		/// <param name="session">Session</param>
		/// <param name="jobItemsInfo">JobItemInfo collection</param>
		/// <exception cref="Exception">Exception</exception>
		internal virtual void SaveJobItemInfo(IDLKitDataSourceSession session, 
			JobProductionItemInfoCollection jobItemsInfo) {
			throw new Exception("The method or operation is not implemented.");
		} 
		/// <summary>
		/// Save JobItemProfile
		/// </summary>
		/// <param name="session">Session</param>
		/// <param name="jobItemsProfiles">JobItemProfile collection</param>
		/// <exception cref="Exception">Exception</exception>
		internal virtual void SaveJobItemProfile(IDLKitDataSourceSession session, 
			JobProductionItemProfileCollection jobItemsProfiles) {
			throw new Exception("The method or operation is not implemented.");
		} 
		/// <summary>
		/// Save JobItemGlass
		/// </summary>
		/// <param name="session">Session</param>
		/// <param name="jobItemsGlasses">JobItemGlass collection</param>
		/// <exception cref="Exception">Exception</exception>
		internal virtual void SaveJobItemGlass(IDLKitDataSourceSession session, 
			JobProductionItemGlassCollection jobItemsGlasses) {
			throw new Exception("The method or operation is not implemented.");
		} 
		/// <summary>
		/// Save JobItemPanel
		/// </summary>
		/// <param name="session">Session</param>
		/// <param name="jobItemsPanels">JobItemPanel collection</param>
		/// <exception cref="Exception">Exception</exception>
		internal virtual void SaveJobItemPanel(IDLKitDataSourceSession session, 
			JobProductionItemPanelCollection jobItemsPanels) {
			throw new Exception("The method or operation is not implemented.");
		} 
		/// <summary>
		/// Save JobItemFitting
		/// </summary>
		/// <param name="session">Session</param>
		/// <param name="jobItemsFittings">JobItemFitting collection</param>
		/// <exception cref="Exception">Exception</exception>
		internal virtual void SaveJobItemFitting(IDLKitDataSourceSession session, 
			JobProductionItemFittingCollection jobItemsFittings) {
			throw new Exception("The method or operation is not implemented.");
		} 
		/// <summary>
		/// Save JobItemComponent
		/// </summary>
		/// <param name="session">Session</param>
		/// <param name="jobItemInfo">JobItemInfo</param>
		/// <param name="jobItemComponents">JobItemComponent collection</param>
		/// <exception cref="Exception">Exception</exception>
		internal virtual void SaveJobItemComponent(IDLKitDataSourceSession session, 
			IJobProductionItemInfo jobItemInfo, 
			JobProductionItemComponentCollection jobItemComponents) {
			throw new Exception("The method or operation is not implemented.");
		} 
		/// <summary>
		/// Save JobItemSection
		/// </summary>
		/// <param name="session">Session</param>
		/// <param name="jobItemsSections">JobItemSection collection</param>
		/// <exception cref="Exception">Exception</exception>
		internal virtual void SaveJobItemSection(IDLKitDataSourceSession session, 
			JobProductionItemSectionCollection jobItemsSections) {
			throw new Exception("The method or operation is not implemented.");
		} 
		/// <summary>
		/// Save JobStockProfiles
		/// </summary>
		/// <param name="session">Session</param>
		/// <param name="job">Job</param>
		/// <param name="jobStockProfiles">Job stock profile collection</param>
		/// <exception cref="Exception">Exception</exception>
		internal virtual void SaveJobStockProfile(IDLKitDataSourceSession session, 
			IJobProduction job, JobStockProductionProfileCollection jobStockProfiles) {
			throw new Exception("The method or operation is not implemented.");
		} 
		/// <summary>
		/// Save JobStockFittings
		/// </summary>
		/// <param name="session">Session</param>
		/// <param name="job">Job</param>
		/// <param name="jobStockFittings">Job stock fitting collection</param>
		/// <exception cref="Exception">Exception</exception>
		internal virtual void SaveJobStockFitting(IDLKitDataSourceSession session, 
			IJobProduction job, JobStockProductionFittingCollection jobStockFittings) {
			throw new Exception("The method or operation is not implemented.");
		} 
		/// <summary>
		/// Save JobFittingCategories
		/// </summary>
		/// <param name="session">Session</param>
		/// <param name="jobFittingCategories">Job fitting category collection</param>
		/// <exception cref="Exception">Exception</exception>
		internal virtual void SaveJobFittingCategory(IDLKitDataSourceSession session, 
			JobFittingCategoryCollection jobFittingCategories) {
			throw new Exception("The method or operation is not implemented.");
		} 
 
		/// <summary>
		/// Backup job stock
		/// </summary>
		/// <param name="session">Session</param>
		/// <param name="job">Job</param>
		internal virtual void BackupJobStock(IDLKitDataSourceSession session, IJobProduction job) {
		} 
		/// <summary>
		/// Restore job fitting stock
		/// </summary>
		/// <param name="session">Session</param>
		/// <param name="jobStockFittings">Job stock fitting collection</param>
		internal virtual void RestoreJobStockFitting(IDLKitDataSourceSession session, 
			JobStockProductionFittingCollection jobStockFittings) {
		}
		/// <summary>
		/// Restore job profile stock
		/// </summary>
		/// <param name="session">Session</param>
		/// <param name="jobStockProfiles">Job stock profile collection</param>
		internal virtual void RestoreJobStockProfile(IDLKitDataSourceSession session, 
			JobStockProductionProfileCollection jobStockProfiles) {
		} 
 
		/// <summary>
		/// Load stock profiles to server
		/// </summary>
		/// <param name="job">Job</param>
		/// <param name="profiles">Stock profiles</param>
		internal void LoadJobStockProfileOnServer(IJobProduction job, IEnumerable<IJobStockProductionProfile> profiles) { 
			if (_server != null) { 
				try { 
					ServerStockProfileCollection profs = new ServerStockProfileCollection(job, profiles); 
					// An empty collection skips the remote call. A false reply from the server
					// becomes an exception, so callers can treat a normal return as success. The
					// same rule holds for the other three stock methods below.
					if ((profs.Count > 0) && !_server.LoadStockProfiles(job.Name, profs.ToArrayData())) 
						throw new ApplicationException(Translator.TranslateExceptionOnLoadStockProfileOnServerFailed()); 
				} catch (Exception err) { 
					// Every failure, including the ApplicationException thrown just above, is
					// wrapped in a single JobException with the ServerOperationFailed error.
					throw new JobException(JobError.ServerOperationFailed, err); 
				} 
			} 
		} 
		/// <summary>
		/// Load stock fittings to server
		/// </summary>
		/// <param name="job">Job</param>
		/// <param name="fittings">Stock fittings</param>
		internal void LoadJobStockFittingOnServer(IJobProduction job, IEnumerable<IJobStockProductionFitting> fittings) { 
			if (_server != null) { 
				try { 
					ServerStockFittingCollection fits = new ServerStockFittingCollection(job, fittings); 
					// The job name identifies the stock on the server. Loading and unloading must
					// pass the same name so the server can pair them up.
					if ((fits.Count > 0) && !_server.LoadStockFittings(job.Name, fits.ToArrayData())) 
						throw new ApplicationException(Translator.TranslateExceptionOnLoadStockFittingOnServerFailed()); 
				} catch (Exception err) { 
					throw new JobException(JobError.ServerOperationFailed, err); 
				} 
			} 
		} 
		/// <summary>
		/// Unload stock profiles to server
		/// </summary>
		/// <param name="job">Job</param>
		/// <param name="profiles">Stock profiles</param>
		internal void UnloadJobStockProfileOnServer(IJobProduction job, IEnumerable<IJobStockProductionProfile> profiles) { 
			if (_server != null) { 
				try { 
					ServerStockProfileCollection profs = new ServerStockProfileCollection(job, profiles); 
					// Unloading follows the same rules as loading. Nothing is sent for an empty
					// set, and a false reply raises an error.
					if ((profs.Count > 0) && !_server.UnloadStockProfiles(job.Name, profs.ToArrayData())) 
						throw new ApplicationException(Translator.TranslateExceptionOnUnloadStockProfileOnServerFailed()); 
				} catch (Exception err) { 
					throw new JobException(JobError.ServerOperationFailed, err); 
				} 
			} 
		} 
		/// <summary>
		/// Unload stock fittings to server
		/// </summary>
		/// <param name="job">Job</param>
		/// <param name="fittings">Stock fittings</param>
		internal void UnloadJobStockFittingOnServer(IJobProduction job, IEnumerable<IJobStockProductionFitting> fittings) { 
			if (_server != null) { 
				try { 
					ServerStockFittingCollection fits = new ServerStockFittingCollection(job, fittings); 
					// Same rules as the other stock methods: an empty set is skipped and a false
					// reply fails.
					if ((fits.Count > 0) && !_server.UnloadStockFittings(job.Name, fits.ToArrayData())) 
						throw new ApplicationException(Translator.TranslateExceptionOnUnloadStockFittingOnServerFailed()); 
				} catch (Exception err) { 
					throw new JobException(JobError.ServerOperationFailed, err); 
				} 
			} 
		}

		/// <summary>
		/// Each data source has its own event manager, created with the instance. It is never null.
		/// </summary>
		private readonly JobEventManager _eventManager = new JobEventManager();
		DLKitDataConfiguration _configuration;
		private string _serverUri;
		private IDLKitServer _server;
		
		/// <summary>
		/// The constructor is protected, so instances come only from Create or from subclasses.
		/// </summary>
		protected DLKitDataSource() {
		}

		/// <summary>
		/// The version stays Uno until Create is first called.
		/// </summary>
		private static FPProVersion _fpProVersion = FPProVersion.Uno; 

		#region IDisposable Members 
 
		/// <summary>
		/// Dispose only calls Close, which does nothing in the base class. It does not unregister
		/// the remoting channel.
		/// </summary>
		public void Dispose() { 
			Close(); 
		} 
 
		#endregion 
 
	} 
}
