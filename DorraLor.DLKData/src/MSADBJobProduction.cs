using System;
using System.Data.Common;
using System.Data.OleDb;

namespace DorraLor.DLKData
{
    /// <summary>
    /// The Job in production implementation for the OLE DB backend.
    /// </summary>
    ///<remarks>
    ///<para>
    ///	A Job, or an order, is a list of items that must be produced. It may or may not have a relationship with the items it must produce, maintaining
    ///	instead a list of <b>job items references</b>; for this reason, the list of Job items is not contained in the <see cref="JobProduction"/> class,
    ///	but instead a method must be called in order to retrieve the items list.
    ///</para>
    ///<para>In a normal day-working usage, beacuse many operators are accessing the application, the methods that update or change data in the database
    ///(i.e. <see cref="LoadProfiles"/>, <see cref="LoadFittings"/>, <see cref="UnloadProfiles"/>, <see cref="UnloadProfiles"/> and <see cref="Save"/>) 
    ///should be directly called without "queueing" them in the client application. The best thing to do is call directly those methods on the job instance,
    ///and wait for the return value, that effectively "qualifies" the action on the database and on the client. Normally those actions complete their execution
    ///in a few seconds, but in heavy load it may take some time. So, if you don't want to block the workers work, these methods should be called inside
    ///a thread. When the database returns the result (with a successful status or an error description), the calling thread must compare the data retrieved
    ///with that of the in-memory objects (like a loaded profiles list) and correct the eventual differences. This mechanism has been wisely set up in order to
    ///allow maximum cooperation between different applications, between same applications on more computers and also for not staying on hold while waiting
    ///for IO operations on the database.
    ///</para>
    ///<para>
    ///The code below fetches the first Job from the database, prints the list of Job items on screen, and also the quantity of profiles unloaded.
    ///</para>
    /// <para><code>
    ///using System;
    ///using System.Threading;
    /// 
    ///class Program
    ///{
    ///		static void Main(string[] args)
    ///		{
    ///			JobProductionFilter jobFilter = new JobProductionFilter();
    ///			// The job to load
    ///          jobFilter.Code = "ADMIN";
    ///
    ///			// The filter to be passed to the GetProductions method must be prepared
    ///			// before the method is called. It may be modified later.
    ///			dataSource.PrepareGetProductionsFilter(jobFilter);
    ///
    ///			// does not wait for the result
    ///			dataSource.GetProductionsFirstAsync();
    ///			// wait for job list request completion
    ///			while (!dataSource.GetProductionsFirstAsyncCompleted())
    ///			{
    ///				Thread.Sleep(500);  // wait other 500ms and re-check
    ///				// ... eventually doing other stuffs...
    ///			}
    ///			// The job exists in database?
    ///			if (jobFilter.ItemCount==0)
    ///			{
    ///				Console.WriteLine("No jobs to process...");
    ///				return;
    ///			}
    ///
    ///			// Retrieve list of items loaded and unloaded inside the specified job
    ///			dataSource.GetJobItemListAsync(jobFilter.Items[0]); // The first job of those fetched
    ///			while (!dataSource.GetJobItemListAsyncCompleted())
    ///			{
    ///				Thread.Sleep(500);  // wait other 500ms and re-check
    ///				// ... eventually doing other stuffs...
    ///			}
    ///
    ///			// Show the content of the job (the exploded items if the job itself contains
    ///			// Item kits)
    ///			foreach (var item in jobFilter.Items[0].ExplodedItems)
    ///				Console.WriteLine(item.ItemCode + " - " + item.ItemDescription);
    ///
    ///			// Show the data of the first profiles loaded to this job
    ///			foreach (var item in jobFilter.Items[0].GetProfiles().Items)
    ///				Console.WriteLine(item.Item.ItemCode + ": QtyUnloaded=" + item.QuantityUnloaded);
    ///
    ///			Console.Write("Press any key to continue . . . ");
    ///			Console.ReadKey(true);
    ///		}
    /// }
    /// </code></para>
    ///</remarks>
    /// <example>
    /// <code>
    /// using System;
    /// using System.Collections.Generic;
    /// using System.Threading;
    /// using DorraLor.DLKData;
    ///
    /// public class Program
    /// {
    /// 	public static void Main(string[] args)
    /// 	{
    /// 		JobProductionFilter jobFilter = new JobProductionFilter();
    /// 		jobFilter.StatusFilter = (JobStatus)(JobStatus.New | JobStatus.Production | JobStatus.Unloading);		// The job must have these properties
    /// 		// The filter to be passed to the GetProductions method must be prepared before the method is called. It may be modified later.
    /// 		dataSource.PrepareGetProductionsFilter(jobFilter);
    /// 
    /// 		// does not wait for the result
    /// 		dataSource.GetProductionsFirstAsync();
    /// 
    /// 		Console.WriteLine("Press any key to cancel . . . ");
    /// 		while (!dataSource.DataRequester.GetProductionsFirstAsyncCompleted())	// wait job list request completion
    /// 		{
    /// 			if(Console.KeyAvailable)
    /// 			{
    /// 				Console.ReadKey(true);
    /// 				dataSource.GetProductionsFirstAbort();
    /// 				break;
    /// 			}
    /// 		}
    /// 	}
    /// }
    /// </code>
    /// </example>
    internal class MSADBJobProduction : JobProduction
	{
		private MSADBDataManager _dataSource;
        private JobStockProductionProfileCollection _profiles;
        private JobStockProductionFittingCollection _fittings;

		/// <summary>
		/// Gets the underlying <b>DataSource</b>
		/// </summary>
		private MSADBDataManager Manager
		{
			get
			{
				// Every database-backed member goes through this getter, so an object built
				// without a data source fails here with UndefinedProvider before any session is
				// opened.
				if (_dataSource==null)
					throw new JobException(JobError.UndefinedProvider);
				return _dataSource;
			}	
		}

		/// <summary>
		/// Internal use. Sets the underlying <see cref="MSADBDataManager"/> to be used internally by this <see cref="JobProduction"/>. This "property" is not visible
		/// to the public code, who should use this object with the public interfaces.
		/// </summary>
		internal MSADBDataManager DataSource
		{
			get { return _dataSource; }
			set
			{
				// Configuration follows the data source. Assigning null clears it, so a detached
				// object holds no stale configuration.
				_dataSource = value;
				if (_dataSource==null)
					Configuration = null;
				else
					Configuration = _dataSource.Configuration.DataSource;
			}
		}

        public MSADBJobProduction()
            : this(null, null)
        {

        }

        internal MSADBJobProduction(MSADBDataManager dataSource)
            : this(dataSource, null)
        {
            
        }

        internal MSADBJobProduction(MSADBDataManager dataSource, OleDbDataReader reader)
        {
            DataSource = dataSource;
            if (reader != null)
            {
                // These casts assume none of these columns are DBNull. A null value makes the cast
                // throw InvalidCastException.
                Code = (string)reader["Codice"];
                Name = (string)reader["Nome"];
                FullCode = (string)reader["CodiceEsteso"];
                Description = (string)reader["Descrizione"];
                Customer = (string)reader["Cliente"];
                Site = (string)reader["Cantiere"];
                StockQuantity = (int)reader["Magazzino"];
                StockQuantityUnloaded = (int)reader["MagazzinoParziale"];
                StockQuantityCompleted = (int)reader["MagazzinoTotale"];
                Status = (JobStatus)reader["Stato"];

                // Start Production date must be set preset to a valid date
                // DBNull and any non-DateTime value both fall back to 1 January 2000, so
                // StartProductionDate is never left at the DateTime default.
                object date = reader["DataInizioProduzione"];
                if (date != null && date.GetType() == typeof(DateTime))
                    StartProductionDate = (DateTime)date;
                else
                    StartProductionDate = new DateTime(2000, 1, 1);

                // The end date uses the same fallback as the start date, so an order that has not
                // finished reads as 1 January 2000.
                date = reader["DataFineProduzione"];
                if (date != null && date.GetType() == typeof(DateTime))
                    EndProductionDate = (DateTime)date;
                else
                    EndProductionDate = new DateTime(2000, 1, 1);
            }
        }

        private JobStockProductionFittingCollection MoveFittings(JobStockOperationType operation, JobStockProductionFittingCollection fittings)
        {

            // The return collection
            JobStockProductionFittingCollection result = new JobStockProductionFittingCollection();
            // These data will be updated only if all the database operations complete with no error
            int stockUnloaded = StockQuantityUnloaded;
            int stockComplete = StockQuantityCompleted;

            // The session is opened with a transaction so every quantity update, the server-side
            // completion and the recount below commit or roll back together. Shared job rows stay
            // locked against other operators until Close(true) commits.
            using (MSADBDataManagerSession session = Manager.OpenSession(true))
            {
                // Doing this within a transaction, the data loaded to the same job cannot be concurrently modified
                // by someone else while this transaction waits to complete

                foreach (IJobStockProductionFitting fitting in fittings)
                {
                    // Entries that are not of this backend's type, belong to another job, or have
                    // nothing to move are skipped silently and never appear in the returned
                    // collection. A zero or negative QuantityToMove is therefore a no-op, not an
                    // error.
                    MSADBJobStockProductionFitting fittingUnloaded = fitting as MSADBJobStockProductionFitting;
                    if (fittingUnloaded != null && (fittingUnloaded.Parent == this) && (fittingUnloaded.QuantityToMove > 0))
                    {
                        // calculate new values
                        double newQuantity = 0;
                        switch (operation)
                        {
                            case JobStockOperationType.Load:
                                // Load moves stock onto the job, so the job's unloaded quantity
                                // drops. For example, 10.5 unloaded with 2.5 to move gives 8.5.
                                // Nothing here stops the result going below zero.
                                newQuantity = fittingUnloaded.QuantityUnloaded - fittingUnloaded.QuantityToMove;
                                break;
                            case JobStockOperationType.Unload:
                                newQuantity = fittingUnloaded.QuantityUnloaded + fittingUnloaded.QuantityToMove;
                                break;
                        }
                        // Only entries whose database update reports success are collected. The
                        // server-side completion, the recount and the in-memory update below all
                        // act on this subset, not on the input list.
                        if (Manager.UpdateJobStockFittingQuantityUnloaded(session, fittingUnloaded, newQuantity))
                            result.Items.Add(fittingUnloaded);
                    }
                }

                // With no successful update, the server call, the recount and the status write are
                // all skipped, and the cached stock counters keep their earlier values.
                if (result.Count > 0)
                {
                    // if at least one UPDATE has success, call procedures that complete the remote operations and also 
                    // count the unloaded
                    switch (operation)
                    {
                        case JobStockOperationType.Load:
                            // This call takes no session argument, so it does not visibly join the
                            // transaction opened above. Keep it before the recount, because the
                            // counts must reflect whatever it completes.
                            Manager.LoadJobStockFittingOnServer(this, result);
                            break;
                        case JobStockOperationType.Unload:
                            Manager.UnloadJobStockFittingOnServer(this, result);
                            break;
                    }

                    // because some actions could had been completed, then I have to recount and update job complete insertions
                    stockUnloaded = Manager.CountJobStockUnloaded(session, this);
                    stockComplete = Manager.CountJobStockUnloadedComplete(session, this);
                    Manager.UpdateJobStockStatus(session, this, stockUnloaded, stockComplete);
                }

                // If nothing has been done, I can commit anyway (is the best because in any case every DB operation will be rolled back (if error has
                // occurred) and nothing would change in DB; if any operation has success, committing will mantain all changes)
                session.Close(true);
            }


            // The in-memory counters are changed only after the session has closed without
            // throwing. An exception inside the using block leaves this object as it was before
            // the call.
            StockQuantityUnloaded = stockUnloaded;
            StockQuantityCompleted = stockComplete;
            // The cast is valid because result only ever holds entries that passed the type test
            // above.
            foreach (MSADBJobStockProductionFitting movedFitting in result)
            {
                // Updates fitting values
                switch (operation)
                {
                    case JobStockOperationType.Load:
                        // This repeats the quantity arithmetic already written to the database, so
                        // the object matches the stored row. It must read QuantityToMove before
                        // the reset two lines down.
                        movedFitting.QuantityUnloaded -= (movedFitting.QuantityToMove);
                        break;
                    case JobStockOperationType.Unload:
                        movedFitting.QuantityUnloaded += (movedFitting.QuantityToMove);
                        break;
                }

                // Resetting to zero makes a repeated call with the same collection skip these
                // entries, because the filter requires QuantityToMove > 0.
                movedFitting.QuantityToMove = 0d;
            }

            return result;
            
        }
		/// <summary>
		/// This is the integer counterpart of MoveFittings and follows the same steps: one
		/// transaction, database updates per entry, server completion, recount, then the in-memory
		/// update. Keep the two methods in step when changing either one.
		/// </summary>
		private JobStockProductionProfileCollection MoveProfiles(JobStockOperationType operation, JobStockProductionProfileCollection profiles)
		{

			// The return collection
			JobStockProductionProfileCollection result = new JobStockProductionProfileCollection();
			// These data will be updated only if all the database operations complete with no error
			int stockUnloaded = StockQuantityUnloaded;
			int stockComplete = StockQuantityCompleted;

			using (MSADBDataManagerSession session = Manager.OpenSession(true)) 
			{
				// Doing this within a transaction, the data loaded to the same job cannot be concurrently modified
				// by someone else while this transaction waits to complete

				foreach (IJobStockProductionProfile profile in profiles) 
				{
					MSADBJobStockProductionProfile profileUnloaded = profile as MSADBJobStockProductionProfile;
					// Entries of another type, belonging to another job, or with a non-positive
					// QuantityToMove are skipped and left untouched.
					if (profileUnloaded != null && (profileUnloaded.Parent == this) && (profileUnloaded.QuantityToMove > 0)) 
					{
						// calculate new values
						int newQuantity = 0;
						switch (operation) 
						{
							case JobStockOperationType.Load:
								// Profiles are counted in whole units. For example, 12 unloaded
								// and loading 5 gives 7.
								newQuantity = profileUnloaded.QuantityUnloaded - profileUnloaded.QuantityToMove;
								break;
							case JobStockOperationType.Unload:
								newQuantity = profileUnloaded.QuantityUnloaded + profileUnloaded.QuantityToMove;
								break;
						}
						
						// An entry is returned only if its row update succeeds. Entries that fail
						// stay unchanged in memory, including their QuantityToMove.
						if (Manager.UpdateJobStockProfileQuantityUnloaded(session, profileUnloaded, newQuantity))
							result.Items.Add(profileUnloaded);
					}
				}

                // The recount and the job status write happen only when at least one profile
                // actually moved.
                if (result.Count > 0)
                {
                    // if at least one UPDATE has succeeded, call procedures that complete the remote operations and also 
                    // count the unloaded
                    switch (operation)
                    {
                        case JobStockOperationType.Load:
                            // Like the fittings path, this server call receives no session. It
                            // runs before the recount so the counts include its effects.
                            Manager.LoadJobStockProfileOnServer(this, result);
                            break;
                        case JobStockOperationType.Unload:
                            Manager.UnloadJobStockProfileOnServer(this, result);
                            break;
                    }

                    // because some actions could had been completed, then I have to recount and update job complete insertions
                    stockUnloaded = Manager.CountJobStockUnloaded(session, this);
                    stockComplete = Manager.CountJobStockUnloadedComplete(session, this);
                    Manager.UpdateJobStockStatus(session, this, stockUnloaded, stockComplete);
                }

                // If nothing has been done, I can commit anyway (is the best because in any case every DB operation will be rolled back (if error has
                // occurred) and nothing would change in DB; if any operation has success, committing will mantain all changes)
                session.Close(true);
            }

            // These assignments run only after a successful commit, so a failure leaves the cached
            // counters unchanged.
            StockQuantityUnloaded = stockUnloaded;
            StockQuantityCompleted = stockComplete;
			foreach(MSADBJobStockProductionProfile movedProfile in result) 
			{
				// Updates profile values
				switch (operation) 
				{
					case JobStockOperationType.Load:
						movedProfile.QuantityUnloaded -= (movedProfile.QuantityToMove);
						break;
					case JobStockOperationType.Unload:
						movedProfile.QuantityUnloaded += (movedProfile.QuantityToMove);
						break;
				}
				// After the reset, passing the same collection again moves nothing further.
				movedProfile.QuantityToMove = 0;
			}

			return result;
		}

		/// <summary>
		/// Gets a <see cref="String"/> array that contains a list of all the technical docs available for this dfile (building plans, data sheet, etc.)
		/// </summary>
		///<remarks>
		///If no doc has been found, the array has length 0.
		///</remarks>
		///<exception cref="JobException">An error of some type occurred (i.e. <see cref="DorraLor.DLKData.JobError.ConnectionError"/> when the internal connection
		///couldn't be established; <see cref="DorraLor.DLKData.JobError.UndefinedConfiguration"/> if no <see cref="DataConfiguration"/> was set, etc.).</exception>
		public override string[] Docs
		{
			get 
			{
				using (MSADBDataManagerSession session = Manager.OpenSession())
				{
					return Manager.SelectDoc(session, new string[]{Code});
				}
			}
		}

		/// <summary>
		/// Gets the number of the technical docs available for this file (building plans, data sheet, etc.) without retrieving the complete list.
		/// </summary>
		///<exception cref="JobException">An error of some type occurred (i.e. <see cref="DorraLor.DLKData.JobError.ConnectionError"/> when the internal connection
		///couldn't be established; <see cref="DorraLor.DLKData.JobError.UndefinedConfiguration"/> if no <see cref="DataConfiguration"/> was set, etc.).</exception>
		public override int DocsCount
		{
			get 
			{
				using (MSADBDataManagerSession session = Manager.OpenSession())
				{
					return Manager.CountDoc(session, new string[]{Code});
				}
			}
		}

		///<summary>
		///Retrieves the all the items inside the actual job, with the information about the production operation that has been performed (quantities)
		///</summary>
		///<remarks>
		///<para>
		///Calling this method within a <i>for</i> or <i>foreach</i> cycle can bog performance. Make sure which is the right time for calling it. It
		///is an expensive method, because retrieves the query list for the job items, performing the "explosion" operation inside the kits.
		///</para>
		///</remarks>
		///<exception cref="JobException">An error of some type occurred (i.e. <see cref="DorraLor.DLKData.JobError.ConnectionError"/> when the internal connection
		///couldn't be established; <see cref="DorraLor.DLKData.JobError.UndefinedConfiguration"/> if no <see cref="DataConfiguration"/> was set, etc.).</exception>
		public override JobProductionItemInfoCollection GetItems()
		{
            using (MSADBDataManagerSession session = Manager.OpenSession())
            {
                return Manager.SelectJobItemInfo(session, this);
            }
		}

		/// <summary>
		/// Retrieves a job item with the specified code inside the actual job, with the information about the production operation that has been performed (quantities)
		/// </summary>
		///<remarks>
		///<para>
		///It is an expensive method, because retrieves the query list for the job items, performing the "explosion" operation inside the kits.
		///</para>
		///</remarks>
		///<exception cref="JobException">An error of some type occurred (i.e. <see cref="DorraLor.DLKData.JobError.ConnectionError"/> when the internal connection
		///couldn't be established; <see cref="DorraLor.DLKData.JobError.UndefinedConfiguration"/> if no <see cref="DataConfiguration"/> was set, etc.).</exception>
		public override IJobProductionItemInfo GetItem(string code)
		{
            using (MSADBDataManagerSession session = Manager.OpenSession())
            {
                return Manager.SelectJobItemInfo(session, this, code);
            }

		}

        ///<summary>
        ///Retrieves the all the fittings inside the actual job, both loaded and unloaded.
        ///</summary>
        ///<exception cref="JobException">An error of some type occurred (i.e. <see cref="DorraLor.DLKData.JobError.ConnectionError"/> when the internal connection
        ///couldn't be established; <see cref="DorraLor.DLKData.JobError.UndefinedConfiguration"/> if no <see cref="DataConfiguration"/> was set, etc.).</exception>
        public override JobStockProductionFittingCollection GetFittings()
        {
            // The first call loads and caches the list. Later calls return that same collection
            // without going back to the database, even after LoadFittings or UnloadFittings, which
            // update the cached entries themselves.
            if (_fittings == null)
            {
                using (MSADBDataManagerSession session = Manager.OpenSession())
                {
                    _fittings = Manager.SelectJobStockFitting(session, this);
                }
            }
            return _fittings;
        }

		///<summary>
		///Retrieves the all the profiles inside the actual job, both loaded and unloaded.
		///</summary>
		///<exception cref="JobException">An error of some type occurred (i.e. <see cref="DorraLor.DLKData.JobError.ConnectionError"/> when the internal connection
		///couldn't be established; <see cref="DorraLor.DLKData.JobError.UndefinedConfiguration"/> if no <see cref="DataConfiguration"/> was set, etc.).</exception>
		public override JobStockProductionProfileCollection GetProfiles()
		{
			// The result is cached the same way as fittings. Load and unload calls update entries
			// in place, but rows changed by other clients are not seen until a new object is
			// created.
			if (_profiles==null)
			{
                using (MSADBDataManagerSession session = Manager.OpenSession())
                {
                    _profiles = Manager.SelectJobStockProfile(session, this);
                }
			}
			return _profiles;
		}

		///<summary>
		///Takes Profiles from the stock and store them on the Job itself.
		///</summary>
		///<returns>The Profiles given to this Job from the stock</returns>
		///<remarks>
		///Make sure to have called the <see cref="GetProfiles"/> before, inside a try...catch structure.
		///</remarks>
		///<exception cref="JobException">An error of some type occurred (i.e. <see cref="DorraLor.DLKData.JobError.ConnectionError"/> when the internal connection
		///couldn't be established; <see cref="DorraLor.DLKData.JobError.UndefinedConfiguration"/> if no <see cref="DataConfiguration"/> was set, etc.).
		///</exception>
		public override JobStockProductionProfileCollection LoadProfiles(JobStockProductionProfileCollection profiles)
		{
			return MoveProfiles(JobStockOperationType.Load, profiles);
		}

        ///<summary>
        ///Takes Fittings from the stock and store them on the Job itself.
        ///</summary>
        ///<returns>The Fittings given to this Job from the stock</returns>
        ///<remarks>
        ///Make sure to have called the <see cref="GetFittings"/> before, inside a try...catch structure.
        ///</remarks>
        ///<exception cref="JobException">An error of some type occurred (i.e. <see cref="DorraLor.DLKData.JobError.ConnectionError"/> when the internal connection
        ///couldn't be established; <see cref="DorraLor.DLKData.JobError.UndefinedConfiguration"/> if no <see cref="DataConfiguration"/> was set, etc.).
        ///</exception>
        public override JobStockProductionFittingCollection LoadFittings(JobStockProductionFittingCollection fittings)
        {
            return MoveFittings(JobStockOperationType.Load, fittings);
        }
        /// <summary>
		///Unloads Profiles on the actual Profiles stock.
		///</summary>
		///<returns>The Profiles given to the stock status from this Job</returns>
		///<remarks>
		/// Remember that you must pass a collection of objects that represents the quantity to unload from the job that you wish to add to the
		/// stock, and not a collection of the new quantitites that should remain on the job.
		/// If you have a stock profile and a job profile and you want to unload all job profile quantity, you must pass a stock profile created
		/// this way
		/// <code>
		/// JobStockProductionProfile unloadedProfile=new JobStockProductionProfile(job.Profiles.Items[0].Item, job.Profiles.Items[0].QuantityUnloaded);
		/// </code>
		/// that represents the quantity to move from the job to the stock, and not like this:
		/// <code>
		/// JobStockProductionProfile unloadedProfile=new JobStockProductionProfile(job.Profiles.Items[0].Item, 0);
		/// </code>
		/// Using this last technique, the stock would not increase its own profile quantity.
		///</remarks>
		///<exception cref="JobException">An error of some type occurred (i.e. <see cref="DorraLor.DLKData.JobError.ConnectionError"/> when the internal connection
		///couldn't be established; <see cref="DorraLor.DLKData.JobError.UndefinedConfiguration"/> if no <see cref="DataConfiguration"/> was set, etc.).
		///</exception>
		public override JobStockProductionProfileCollection UnloadProfiles(JobStockProductionProfileCollection profiles)
		{
			return MoveProfiles(JobStockOperationType.Unload, profiles);
		}

        ///<summary>
        ///Unloads Fittings on the actual Fittings stock.
        ///</summary>
        ///<returns>The Fittings given to the stock status from this Job</returns>
        ///<remarks>
        /// Remember that you must pass a collection of objects that represents the quantity to unload from the job that you wish to add to the
        /// stock, and not a collection of the new quantitites that should remain on the job.
        /// If you have a stock fitting and a job fitting and you want to unload all job fitting quantity, you must pass a stock fitting created
        /// this way
        /// <code>
        /// JobStockProductionFitting unloadedFitting=new JobStockProductionFitting(job.Fittings.Items[0].Item, job.Fittings.Items[0].QuantityUnloaded);
        /// </code>
        /// that represents the quantity to move from the job to the stock, and not like this:
        /// <code>
        /// JobStockProductionFitting unloadedFitting=new JobStockProductionFitting(job.Fittings.Items[0].Item, 0);
        /// </code>
        /// Using this last technique, the stock would not increase its own fitting quantity.
        ///</remarks>
        ///<exception cref="JobException">An error of some type occurred (i.e. <see cref="DorraLor.DLKData.JobError.ConnectionError"/> when the internal connection
        ///couldn't be established; <see cref="DorraLor.DLKData.JobError.UndefinedConfiguration"/> if no <see cref="DataConfiguration"/> was set, etc.).
        ///</exception>
        public override JobStockProductionFittingCollection UnloadFittings(JobStockProductionFittingCollection fittings)
        {
            return MoveFittings(JobStockOperationType.Unload, fittings);
        }

		/// <summary>
		/// Saves the data in the table.
		/// </summary>
		///<exception cref="JobException">An error of some type occurred (i.e. <see cref="DorraLor.DLKData.JobError.ConnectionError"/> when the internal connection
		///couldn't be established; <see cref="DorraLor.DLKData.JobError.UndefinedConfiguration"/> if no <see cref="DataConfiguration"/> was set, etc.).
		/// </exception>
		///<remarks>
		///Only the <see cref="EndProductionDate"/> property can be updated, throug this method.
		///You can't update the status of the job nor all its unloaded loaded profiles. This would not be coherent with a real job situation. So:
		///<list type="bullet">
		///<item>for changing the status of a Job, call the methods on the <see cref="DataSource"/> object</item>
		///<item>for loading or unloading profiles in bulk, call the methods on the <see cref="DataSource"/> object</item>
		/// </list>
		/// </remarks>
		public override void Save()
		{
            // This write is transactional and commits only when Close(true) is reached. An
            // exception rolls it back.
            using (MSADBDataManagerSession session = Manager.OpenSession(true))
            {
                Manager.UpdateJobEndProductionDate(session, this);
                session.Close(true);
            }
		}

		/// <summary>
		/// Gets the list of checks mapped to this job that MUST be executed, sorted by sequence number
		/// </summary>
		/// <returns>A list of checks mapped to this job; a zero-items list if nothing has been found</returns>
		public override JobQualityProductionCheckMappedCollection GetQualityCheckMapped()
		{
            using (MSADBDataManagerSession session = Manager.OpenSession())
            {
                return Manager.SelectJobQualityCheckMapped(session, this);
            }
		}

        ///<summary>
        ///Retrieves the list of all the sets of checks which have been done or are currently in execution on actual job
        ///</summary>
        ///<exception cref="JobException">An error of some type occurred (i.e. <see cref="JobError.ConnectionError"/> when the internal connection
        ///couldn't be established; <see cref="JobError.UndefinedConfiguration"/> if no <see cref="DataConfiguration"/> was set, etc.).</exception>
        public override JobQualityHistoryCheckSetCollection GetQualitySetHistory()
        {
            using (MSADBDataManagerSession session = Manager.OpenSession())
            {
                return Manager.SelectJobQualityCheckSetHistory(session, this);
            }
        }
		/// <summary>
		/// Gets the list of currently set checks mapped to the specified phase that the operator has MUST execute (productions) on this job
		/// </summary>
		/// <returns>A list of productions on this job, sorted by Mapped Sub Check; a zero-item list if no productions have been found</returns>
		public override JobQualityProductionCheckSetCollection GetQualitySet(IJobQualityPhase phase)
		{
            using (MSADBDataManagerSession session = Manager.OpenSession())
            {
                return Manager.SelectJobQualityCheckSetProduction(session, this,  phase);
            }
		}
		/// <summary>
		/// Deletes all the <see cref="JobQualityProductionCheckSet"/> from the quality repository, but keeps the mapped ones
		/// </summary>
		public override void DeleteQualityCheck()
		{
            // The session here is opened without the transactional flag that the move methods
            // pass, and it is never explicitly closed with a commit.
            using (MSADBDataManagerSession session = Manager.OpenSession())
            {
                Manager.DeleteJobQualityCheckProduction(session, this);
            }
		}

		/// <summary>
		/// Deletes all the <see cref="JobQualityProductionCheckMapped"/> from the quality repository
		/// </summary>
		public override void DeleteQualityCheckMapped()
		{
            using (MSADBDataManagerSession session = Manager.OpenSession())
            {
                Manager.DeleteJobQualityCheckMappedProduction(session, this);
            }
		}

		/// <summary>
		/// Deletes all the <see cref="JobQualityProductionCheckExec"/> related to the actual job's mapped checks from the quality repository,
		/// but does not delete set checks themselves.
		/// </summary>
		public override void DeleteQualityCheckExec()
		{
            using (MSADBDataManagerSession session = Manager.OpenSession())
            {
                Manager.DeleteJobQualityCheckExecProduction(session, this);
            }
		}
	}
}
