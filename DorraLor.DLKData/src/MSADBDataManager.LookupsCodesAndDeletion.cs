/*
 * Reads and writes job data for a production data manager, using OLE DB commands created from a
 * session and, for component geometry, per-item XML files under the configured path. Lookups read
 * a single row or every matching row, with each reader closed in a finally block. Existence checks
 * and the Try lookups swallow exceptions and fall back to false, null or placeholder objects,
 * while the quality lookups throw a JobException with DataNotFound when no row matches, except the
 * plan lookup by PK, which returns null. CheckCode rejects a new code by first looking in the
 * CODICI registry through SelectCode and then in the table for the requested type, and InsertCode
 * adds registry rows. DeleteJob either archives a production job or deletes its COMMESSE row,
 * reporting progress inside a caller-given window and removing the job folder for production jobs.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.IO;
using System.Xml;

namespace DorraLor.DLKData
{
	internal partial class MSADBDataManager : DLKitDataSource
	{
		/// <summary>
		/// Builds one fitting per ACCESSORI row whose Struttura equals the item's Code, with each
		/// constructor reading the reader at its current row; no rows gives an empty collection.
		/// </summary>
		private JobProductionItemFittingCollection SelectJobItemFitting(MSADBDataManagerSession session, MSADBJobProductionItem jobItemInfo)
		{
			// The LEFT JOIN keeps fittings whose category has no CATEGORIEACCESSORI row; for
			// those, TipoCategoria comes back as DBNull.
			using (OleDbCommand command = session.CreateCommand("SELECT ACCESSORI.*, CATEGORIEACCESSORI.Tipo AS TipoCategoria FROM ACCESSORI LEFT JOIN CATEGORIEACCESSORI ON ACCESSORI.Categoria = CATEGORIEACCESSORI.Categoria WHERE Struttura = @code;"))
			{
				command.Parameters.Add(new OleDbParameter("@code", jobItemInfo.Code));
				using (OleDbDataReader reader = command.ExecuteReader())
				{
					try
					{
						JobProductionItemFittingCollection jobFittings = new JobProductionItemFittingCollection();
						while (reader.Read())
						{
							jobFittings.Items.Add(new MSADBJobProductionItemFitting(this, jobItemInfo, reader));
						} // End While
						// The return runs inside the try, so the finally still closes the reader
						// before the collection is handed back.
						return jobFittings;
					} // End Try
					finally
					{
						reader.Close();
					} // End Finally
				} // End Using
			} // End Using
		} // End Function

		/// <summary>
		/// Reads components from XML rather than the database: the file is _configuration.Path,
		/// then the parent's Name, then the item ID padded to eight digits, so ID 42 loads
		/// 00000042.dlkxml; load and parse errors propagate to the caller.
		/// </summary>
		private JobProductionItemComponentCollection SelectJobItemComponent(MSADBJobProductionItem jobItemInfo)
		{
			System.Xml.XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.Load(Path.Combine(Path.Combine(_configuration.Path, jobItemInfo.Parent.Name), String.Format("{0:D8}.dlkxml", jobItemInfo.ID)));
			JobProductionItemComponentCollection jobItemInfoComponents = new JobProductionItemComponentCollection();
			// Only elements in the root's namespace are read below; elements in any other
			// namespace are ignored.
			string namespaceURI = xmlDoc.DocumentElement.NamespaceURI;
			// When the root is not JobItem or the namespace fails IsXmlUrnValid, the method
			// returns an empty collection instead of throwing.
			if (xmlDoc.DocumentElement.LocalName == "JobItem" && DLKitDataSource.IsXmlUrnValid(namespaceURI))
			{
				// GetElementsByTagName matches Component elements at any depth, not only direct
				// children of the root.
				foreach (XmlNode componentNode in xmlDoc.GetElementsByTagName("Component", namespaceURI))
				{
					List<string> codes = new List<string>();
					JobType type = JobType.Unknown;
					XmlNodeList pointNodes = null;
					// Walks only direct children: every Code element adds a code, while a later
					// Type or Points element overrides an earlier one.
					for (XmlNode propertyNode = componentNode.FirstChild; propertyNode != null; propertyNode = propertyNode.NextSibling)
					{
						if (propertyNode.NodeType == XmlNodeType.Element && propertyNode.NamespaceURI == namespaceURI)
						{
							switch (propertyNode.LocalName)
							{
								case "Code":
									codes.Add(propertyNode.InnerText);
									break;
								case "Type":
									// Enum.Parse is case-sensitive here and throws on a name
									// JobType does not define, which aborts the whole load.
									type = (JobType)Enum.Parse(typeof(JobType), propertyNode.InnerText);
									break;
								case "Points":
									pointNodes = propertyNode.ChildNodes;
									break;
							} // End Switch
						} // End If
					} // End For
					// Only these five types become components; a component with no Type element
					// stays Unknown and is skipped.
					if (type == JobType.Piece || type == JobType.Glass || type == JobType.Panel || type == JobType.FittingDash || type == JobType.FittingLine)
					{
						JobProductionItemComponent jobItemComponentItem = new JobProductionItemComponent();
						jobItemComponentItem.Type = type;
						jobItemComponentItem.AddCode(codes);
						JobProductionItemComponentPointCollection jobItemComponentPointCollection = new JobProductionItemComponentPointCollection();
						// Each child node of the Points element yields one point in document
						// order.
						foreach (XmlNode pointNode in pointNodes)
						{
							// ID, X and Y start at zero, so a point that lacks one of those child
							// elements keeps zero for it.
							int pointID = 0;
							double pointX = 0.0;
							double pointY = 0.0;
							for (XmlNode propertyNode = pointNode.FirstChild; propertyNode != null; propertyNode = propertyNode.NextSibling)
							{
								if (propertyNode.NamespaceURI == namespaceURI)
								{
									switch (propertyNode.LocalName)
									{
										case "ID":
											// XmlConvert uses XML number formats, independent of
											// the current culture: "1.5" parses, while "1,5"
											// throws a FormatException.
											pointID = XmlConvert.ToInt32(propertyNode.InnerText);
											break;
										case "X":
											pointX = XmlConvert.ToDouble(propertyNode.InnerText);
											break;
										case "Y":
											pointY = XmlConvert.ToDouble(propertyNode.InnerText);
											break;
									} // End Switch
								} // End If
							} // End For
							jobItemComponentPointCollection.Items.Add(new JobProductionItemComponentPoint(pointID, pointX, pointY));
						} // End For Each
						jobItemComponentItem.SetPoints(jobItemComponentPointCollection);
						jobItemInfoComponents.Items.Add(jobItemComponentItem);
					} // End If
				} // End For Each
			} // End If
			return jobItemInfoComponents;
		} // End Function

		/// <summary>
		/// Returns the job selected over every status, or a placeholder whose Status is Unknown
		/// when the code is null or empty or the lookup throws, so callers building messages always
		/// get an object.
		/// </summary>
		private MSADBJobProduction TrySelectJob(MSADBDataManagerSession session, string code)
		{
			if (!String.IsNullOrEmpty(code))
			{
				try
				{
					return SelectJobWithCode(session, code, JobStatus.All);
				} // End Try
				catch
				{
				} // End Catch
			} // End If
			// A null code becomes an empty string, so the placeholder's Code is never null.
			return new MSADBJobProduction(this) { Code = code == null ? String.Empty : code, Status = JobStatus.Unknown };
		} // End Function

		/// <summary>
		/// Same fallback pattern as TrySelectJob: any failure yields a placeholder item bound to
		/// the given job and carrying the requested code.
		/// </summary>
		private MSADBJobProductionItem TrySelectJobItemInfo(MSADBDataManagerSession session, MSADBJobProduction job, string code)
		{
			if (!String.IsNullOrEmpty(code))
			{
				try
				{
					return SelectJobItemInfo(session, job, code);
				} // End Try
				catch
				{
				} // End Catch
			} // End If
			return new MSADBJobProductionItem(this, job) { Code = code == null ? String.Empty : code };
		} // End Function

		/// <summary>
		/// Null or empty codes and any database error give false rather than an exception.
		/// </summary>
		private bool ExistsJob(MSADBDataManagerSession session, string code)
		{
			if (!String.IsNullOrEmpty(code))
			{
				try
				{
					using (OleDbCommand command = session.CreateCommand("SELECT COUNT(*) FROM COMMESSE WHERE Codice = @code;"))
					{
						command.Parameters.Add(new OleDbParameter("@code", code));
						// ExecuteScalar returns the COUNT, and Convert.ToBoolean maps 0 to false
						// and any other count to true, so 2 duplicate rows still give true.
						return Convert.ToBoolean(command.ExecuteScalar());
					} // End Using
				} // End Try
				catch
				{
				} // End Catch
			} // End If
			return false;
		} // End Function

		/// <summary>
		/// Returns the item's Commessa, an empty string when that column is null, or null when
		/// there is no row, the code is null or empty, or the query fails; callers rely on null
		/// meaning "not found".
		/// </summary>
		private string TrySelectJobCodeFromJobItemInfoCode(MSADBDataManagerSession session, string code)
		{
			if (!String.IsNullOrEmpty(code))
			{
				try
				{
					using (OleDbCommand command = session.CreateCommand("SELECT Commessa FROM STRUTTURE WHERE Codice = @code;"))
					{
						command.Parameters.Add(new OleDbParameter("@code", code));
						using (OleDbDataReader reader = command.ExecuteReader())
						{
							try
							{
								if (reader.Read())
								{
									if (reader.IsDBNull(0))
									{
										// Empty rather than null, so an item row without a job
										// still counts as existing in ExistsJobItemInfo.
										return String.Empty;
									} // End If
									return reader.GetString(0);
								} // End If
							} // End Try
							finally
							{
								reader.Close();
							} // End Finally
						} // End Using
					} // End Using
				} // End Try
				catch
				{
				} // End Catch
			} // End If
			return null;
		} // End Function

		/// <summary>
		/// The item exists whenever the lookup gives a non-null value, including the empty string
		/// from a row with a null Commessa.
		/// </summary>
		private bool ExistsJobItemInfo(MSADBDataManagerSession session, string code, out string jobCode)
		{
			jobCode = TrySelectJobCodeFromJobItemInfoCode(session, code);
			return jobCode != null;
		} // End Function

		/// <summary>
		/// True as soon as a PROFILI row matches, even when its Struttura is null; then
		/// jobItemInfoCode stays null and the chained lookup also leaves jobCode null. Exceptions
		/// give false with both outputs null.
		/// </summary>
		private bool ExistsJobItemPiece(MSADBDataManagerSession session, string code, out string jobCode, out string jobItemInfoCode)
		{
			jobCode = null;
			jobItemInfoCode = null;
			try
			{
				using (OleDbCommand command = session.CreateCommand("SELECT Struttura FROM PROFILI WHERE Codice = @code;"))
				{
					command.Parameters.Add(new OleDbParameter("@code", code));
					using (OleDbDataReader reader = command.ExecuteReader())
					{
						try
						{
							if (reader.Read())
							{
								if (!reader.IsDBNull(0))
								{
									jobItemInfoCode = reader.GetString(0);
								} // End If
								// Chains to the item table to find the owning job, and that call
								// swallows its own errors.
								jobCode = TrySelectJobCodeFromJobItemInfoCode(session, jobItemInfoCode);
								return true;
							} // End If
						} // End Try
						finally
						{
							reader.Close();
						} // End Finally
					} // End Using
				} // End Using
			} // End Try
			catch
			{
			} // End Catch
			return false;
		} // End Function

		/// <summary>
		/// Same flow as ExistsJobItemPiece, applied to VETRI.
		/// </summary>
		private bool ExistsJobItemGlass(MSADBDataManagerSession session, string code, out string jobCode, out string jobItemInfoCode)
		{
			jobCode = null;
			jobItemInfoCode = null;
			try
			{
				using (OleDbCommand command = session.CreateCommand("SELECT Struttura FROM VETRI WHERE Codice = @code;"))
				{
					command.Parameters.Add(new OleDbParameter("@code", code));
					using (OleDbDataReader reader = command.ExecuteReader())
					{
						try
						{
							if (reader.Read())
							{
								if (!reader.IsDBNull(0))
								{
									jobItemInfoCode = reader.GetString(0);
								} // End If
								jobCode = TrySelectJobCodeFromJobItemInfoCode(session, jobItemInfoCode);
								return true;
							} // End If
						} // End Try
						finally
						{
							reader.Close();
						} // End Finally
					} // End Using
				} // End Using
			} // End Try
			catch
			{
			} // End Catch
			return false;
		} // End Function

		/// <summary>
		/// Same flow as ExistsJobItemPiece, applied to PANNELLI.
		/// </summary>
		private bool ExistsJobItemPanel(MSADBDataManagerSession session, string code, out string jobCode, out string jobItemInfoCode)
		{
			jobCode = null;
			jobItemInfoCode = null;
			try
			{
				using (OleDbCommand command = session.CreateCommand("SELECT Struttura FROM PANNELLI WHERE Codice = @code;"))
				{
					command.Parameters.Add(new OleDbParameter("@code", code));
					using (OleDbDataReader reader = command.ExecuteReader())
					{
						try
						{
							if (reader.Read())
							{
								if (!reader.IsDBNull(0))
								{
									jobItemInfoCode = reader.GetString(0);
								} // End If
								jobCode = TrySelectJobCodeFromJobItemInfoCode(session, jobItemInfoCode);
								return true;
							} // End If
						} // End Try
						finally
						{
							reader.Close();
						} // End Finally
					} // End Using
				} // End Using
			} // End Try
			catch
			{
			} // End Catch
			return false;
		} // End Function

		/// <summary>
		/// Returns normally only when the code is free; otherwise it throws an ApplicationException
		/// with a translated message that names the owning job and item where it can find them.
		/// </summary>
		private void CheckCode(MSADBDataManagerSession session, JobType type, string code)
		{
			string jobCode = null;
			string jobItemCode = null;
			JobType existsType = JobType.Unknown;
			// First stage: any hit in the CODICI registry throws, whatever type is being checked,
			// and the message is chosen by the stored type.
			if (SelectCode(session, code, out existsType, out jobCode, out jobItemCode))
			{
				// The Try lookups are used so a missing job or item row still yields the intended
				// message, built from placeholders, instead of a different exception.
				MSADBJobProduction job = TrySelectJob(session, jobCode);
				MSADBJobProductionItem jobItemInfo = TrySelectJobItemInfo(session, job, jobItemCode);
				switch (existsType)
				{
					case JobType.Job:
						throw new ApplicationException(Translator.TranslateExceptionOnExistingJobCode(code, job));

					case JobType.Item:
						throw new ApplicationException(Translator.TranslateExceptionOnExistingJobItemCode(code, job, jobItemInfo));

					case JobType.Piece:
						throw new ApplicationException(Translator.TranslateExceptionOnExistingJobItemPieceCode(code, job, jobItemInfo));

					case JobType.Glass:
						throw new ApplicationException(Translator.TranslateExceptionOnExistingJobItemGlassCode(code, job, jobItemInfo));

					case JobType.Panel:
						throw new ApplicationException(Translator.TranslateExceptionOnExistingJobItemPanelCode(code, job, jobItemInfo));

                    // Stored types without their own message, including Unknown from SelectCode's
                    // normalisation and the fitting types, fall back to the generic message.
                    default:
                        throw new ApplicationException(Translator.TranslateExceptionOnExistingCode(code));
                } // End Switch
            } // End If
            // Second stage looks in the type's own table; any type not listed here is checked only
            // against the registry.
            switch (type)
			{
				case JobType.Job: // Attenzione, in questo tipo di sistema non controlla i codici dello stabilimento corrente, perché il codice barre può determinare automaticamente Commessa/Struttura/Allocazione quindi lo stabilimento. In questo modo non c'è distinzione in base allo stabilimento.
				// Job and item codes share one space, so a new job code or item code is rejected
				// if either COMMESSE or STRUTTURE already holds it.
				case JobType.Item:
					if (ExistsJob(session, code))
					{
						throw new ApplicationException(Translator.TranslateExceptionOnExistingJobCode(code, TrySelectJob(session, code)));
					} // End If
					if (ExistsJobItemInfo(session, code, out jobCode))
					{
						MSADBJobProduction job = TrySelectJob(session, jobCode);
						// Here the code itself is the item code, so it is passed directly instead
						// of a code found in another row.
						MSADBJobProductionItem jobItemInfo = TrySelectJobItemInfo(session, job, code);
						throw new ApplicationException(Translator.TranslateExceptionOnExistingJobItemCode(code, job, jobItemInfo));
					} // End If
					break;
				case JobType.Piece:
					if (ExistsJobItemPiece(session, code, out jobCode, out jobItemCode))
					{
						MSADBJobProduction job = TrySelectJob(session, jobCode);
						MSADBJobProductionItem jobItemInfo = TrySelectJobItemInfo(session, job, jobItemCode);
						throw new ApplicationException(Translator.TranslateExceptionOnExistingJobItemPieceCode(code, job, jobItemInfo));
					} // End If
					break;
				case JobType.Glass:
					if (ExistsJobItemGlass(session, code, out jobCode, out jobItemCode))
					{
						MSADBJobProduction job = TrySelectJob(session, jobCode);
						MSADBJobProductionItem jobItemInfo = TrySelectJobItemInfo(session, job, jobItemCode);
						throw new ApplicationException(Translator.TranslateExceptionOnExistingJobItemGlassCode(code, job, jobItemInfo));
					} // End If
					break;
				case JobType.Panel:
					if (ExistsJobItemPanel(session, code, out jobCode, out jobItemCode))
					{
						MSADBJobProduction job = TrySelectJob(session, jobCode);
						MSADBJobProductionItem jobItemInfo = TrySelectJobItemInfo(session, job, jobItemCode);
						throw new ApplicationException(Translator.TranslateExceptionOnExistingJobItemPanelCode(code, job, jobItemInfo));
					} // End If
					break;
			} // End Switch
		} // End Function

		/// <summary>
		/// VALUES has no column list, so the four values fill CODICI's columns in table order; any
		/// database error, such as a duplicate key, propagates.
		/// </summary>
		private void InsertCode(MSADBDataManagerSession session, string code, JobType type, string jobCode, string jobItemCode)
		{
			using (OleDbCommand command = session.CreateCommand("INSERT INTO CODICI VALUES(@barCode, @type, @job, @jobItem)"))
			{
				// OleDbCommand binds parameters by position, so the Add order must match the order
				// of the placeholders in the SQL.
				command.Parameters.Add(new OleDbParameter("@barCode", code));
				command.Parameters.Add(new OleDbParameter("@type", type));
				command.Parameters.Add(new OleDbParameter("@job", jobCode));
				command.Parameters.Add(new OleDbParameter("@jobItem", jobItemCode));
				command.ExecuteNonQuery();
			} // End Using
		} // End Function

		/// <summary>
		/// Loads every fitting category; each Categoria is cast to string and each Tipo to
		/// JobFittingCategoryType, so a null in either column throws InvalidCastException.
		/// </summary>
		private JobFittingCategoryCollection SelectJobFittingCategory(MSADBDataManagerSession session)
		{
			using (OleDbCommand command = session.CreateCommand("SELECT * FROM CATEGORIEACCESSORI;"))
			{
				using (OleDbDataReader reader = command.ExecuteReader())
				{
					JobFittingCategoryCollection fittingCategoryCollection = new JobFittingCategoryCollection();
					try
					{
						while (reader.Read())
						{
							fittingCategoryCollection.Add(new JobFittingCategory((string)reader["Categoria"], (JobFittingCategoryType)reader["Tipo"]));
						} // End While
					} // End Try
					finally
					{
						reader.Close();
					} // End Finally
					return fittingCategoryCollection;
				} // End Using
			} // End Using
		} // End Function

		/// <summary>
		/// Lookup by primary key; a missing row throws JobException(DataNotFound) with the id
		/// stored under "Phase", and the finally still closes the reader.
		/// </summary>
		private MSADBJobQualityProductionPhase SelectJobQualityPhase(MSADBDataManagerSession session, int id)
		{
			using (OleDbCommand command = session.CreateCommand("SELECT * FROM FASI WHERE PK = @id;"))
			{
				command.Parameters.Add(new OleDbParameter("@id", id));
				using (OleDbDataReader reader = command.ExecuteReader())
				{
					try
					{
						if (reader.Read())
						{
							return new MSADBJobQualityProductionPhase(this, reader);
						} // End If
						JobException exception = new JobException(JobError.DataNotFound);
						exception.Data.Add("Phase", id);
						throw exception;
					} // End Try
					finally
					{
						reader.Close();
					} // End Finally
				} // End Using
			} // End Using
		} // End Function

		/// <summary>
		/// Same as the PK overload but matches Nome; when several rows share a name, the first row
		/// read is used.
		/// </summary>
		private MSADBJobQualityProductionPhase SelectJobQualityPhase(MSADBDataManagerSession session, string name)
		{
			using (OleDbCommand command = session.CreateCommand("SELECT * FROM FASI WHERE Nome = @name;"))
			{
				command.Parameters.Add(new OleDbParameter("@name", name));
				using (OleDbDataReader reader = command.ExecuteReader())
				{
					try
					{
						if (reader.Read())
						{
							return new MSADBJobQualityProductionPhase(this, reader);
						} // End If
						JobException exception = new JobException(JobError.DataNotFound);
						exception.Data.Add("Phase", name);
						throw exception;
					} // End Try
					finally
					{
						reader.Close();
					} // End Finally
				} // End Using
			} // End Using
		} // End Function

		/// <summary>
		/// Check by primary key; a missing row throws DataNotFound with the id under "Check".
		/// </summary>
		private MSADBJobQualityProductionCheck SelectJobQualityCheck(MSADBDataManagerSession session, int id)
		{
			using (OleDbCommand command = session.CreateCommand("SELECT * FROM CONTROLLI WHERE PK = @id;"))
			{
				command.Parameters.Add(new OleDbParameter("@id", id));
				using (OleDbDataReader reader = command.ExecuteReader())
				{
					try
					{
						if (reader.Read())
						{
							return new MSADBJobQualityProductionCheck(this, reader);
						} // End If
						JobException exception = new JobException(JobError.DataNotFound);
						exception.Data.Add("Check", id);
						throw exception;
					} // End Try
					finally
					{
						reader.Close();
					} // End Finally
				} // End Using
			} // End Using
		} // End Function

		/// <summary>
		/// Unlike the other quality lookups, a missing plan gives null rather than an exception, so
		/// callers of this overload must test for null.
		/// </summary>
		private MSADBJobQualityProductionPlan SelectJobQualityPlan(MSADBDataManagerSession session, int id)
		{
			using (OleDbCommand command = session.CreateCommand("SELECT * FROM PFC WHERE PK = @id;"))
			{
				command.Parameters.Add(new OleDbParameter("@id", id));
				using (OleDbDataReader reader = command.ExecuteReader())
				{
					try
					{
						if (reader.Read())
						{
							return new MSADBJobQualityProductionPlan(this, reader);
						} // End If
					} // End Try
					finally
					{
						reader.Close();
					} // End Finally
				} // End Using
			} // End Using
			return null;
		} // End Function

		/// <summary>
		/// Plan by name; a missing row throws DataNotFound with the name under "Plan".
		/// </summary>
		private MSADBJobQualityProductionPlan SelectJobQualityPlan(MSADBDataManagerSession session, string name)
		{
			using (OleDbCommand command = session.CreateCommand("SELECT * FROM PFC WHERE Nome = @name;"))
			{
				command.Parameters.Add(new OleDbParameter("@name", name));
				using (OleDbDataReader reader = command.ExecuteReader())
				{
					try
					{
						if (reader.Read())
						{
							return new MSADBJobQualityProductionPlan(this, reader);
						} // End If
						JobException exception = new JobException(JobError.DataNotFound);
						exception.Data.Add("Plan", name);
						throw exception;
					} // End Try
					finally
					{
						reader.Close();
					} // End Finally
				} // End Using
			} // End Using
		} // End Function

		/// <summary>
		/// Check by name; a missing row throws DataNotFound with the name under "Check", and the
		/// first row wins when names repeat.
		/// </summary>
		private MSADBJobQualityProductionCheck SelectJobQualityCheck(MSADBDataManagerSession session, string name)
		{
			using (OleDbCommand command = session.CreateCommand("SELECT * FROM CONTROLLI WHERE Nome = @name;"))
			{
				command.Parameters.Add(new OleDbParameter("@name", name));
				using (OleDbDataReader reader = command.ExecuteReader())
				{
					try
					{
						if (reader.Read())
						{
							return new MSADBJobQualityProductionCheck(this, reader);
						} // End If
						JobException exception = new JobException(JobError.DataNotFound);
						exception.Data.Add("Check", name);
						throw exception;
					} // End Try
					finally
					{
						reader.Close();
					} // End Finally
				} // End Using
			} // End Using
		} // End Function

		/// <summary>
		/// Reads the CODICI registry row for a code; the outputs are Unknown and empty strings
		/// whenever it returns false, and unlike the Exists helpers, database errors propagate.
		/// </summary>
		private bool SelectCode(MSADBDataManagerSession session, string code, out JobType type, out string jobCode, out string jobItemCode)
		{
			type = JobType.Unknown;
			jobCode = String.Empty;
			jobItemCode = String.Empty;
			// A null or empty code returns false without running a query.
			if (!String.IsNullOrEmpty(code))
			{
				using (OleDbCommand command = session.CreateCommand("SELECT * FROM CODICI WHERE Codice = @code"))
				{
					command.Parameters.Add(new OleDbParameter("@code", code));
					using (OleDbDataReader reader = command.ExecuteReader())
					{
						try
						{
							if (reader.Read())
							{
								jobCode = (string)reader["Commessa"];
								jobItemCode = (string)reader["Struttura"];
								// The OleDbDataReader indexer first tries a case-sensitive name
								// match and then a case-insensitive one, so "tipo" still finds the
								// column.
								type = (JobType)reader["tipo"];
								// A stored number that no JobType member defines is reported as
								// Unknown, which CheckCode turns into its generic message.
								if (!Enum.IsDefined(typeof(JobType), type))
								{
									type = JobType.Unknown;
								} // End If
								return true;
							} // End If
						} // End Try
						finally
						{
							reader.Close();
						} // End Finally
					} // End Using
				} // End Using
			} // End If
			return false;
		} // End Function

		/// <summary>
		/// Joins through CONTROLLOHANONCONFORMITA to return one nonconformity per link row for the
		/// check, or an empty collection if none are linked.
		/// </summary>
		private JobQualityProductionNonconformityCollection SelectJobQualityNonconformity(MSADBDataManagerSession session, int check)
		{
			using (OleDbCommand command = session.CreateCommand("SELECT NONCONFORMITA.* FROM CONTROLLOHANONCONFORMITA INNER JOIN NONCONFORMITA ON CONTROLLOHANONCONFORMITA.NonConformita = NONCONFORMITA.PK WHERE CONTROLLOHANONCONFORMITA.Controllo = @check;"))
			{
				command.Parameters.Add(new OleDbParameter("@check", check));
				using (OleDbDataReader reader = command.ExecuteReader())
				{
					try
					{
						JobQualityProductionNonconformityCollection nonconformities = new JobQualityProductionNonconformityCollection();
						while (reader.Read())
						{
							nonconformities.Items.Add(new MSADBJobQualityProductionNonconformity(this, reader));
						} // End While
						return nonconformities;
					} // End Try
					finally
					{
						reader.Close();
					} // End Finally
				} // End Using
			} // End Using
		} // End Function

		/// <summary>
		/// Counts link rows directly, so a link whose nonconformity row is missing is counted here
		/// but dropped by the INNER JOIN in SelectJobQualityNonconformity.
		/// </summary>
		private int CountJobQualityNonconformity(MSADBDataManagerSession session, int check)
		{
			using (OleDbCommand command = session.CreateCommand("SELECT COUNT(*) FROM CONTROLLOHANONCONFORMITA WHERE Controllo = @check;"))
			{
				command.Parameters.Add(new OleDbParameter("@check", check));
				return Convert.ToInt32(command.ExecuteScalar());
			} // End Using
		} // End Function

		/// <summary>
		/// Counts executed checks for the job's Code in a single status; the status enum is bound
		/// as a positional parameter.
		/// </summary>
		private int CountJobQualityProductionCheckExecByStatus(MSADBDataManagerSession session, IJob job, JobQualityCheckStatus status)
		{
			using (OleDbCommand command = session.CreateCommand("SELECT COUNT(*) FROM CONTROLLIQUALITAESEGUITI WHERE Commessa = @job AND Stato = @status;"))
			{
				command.Parameters.Add(new OleDbParameter("@job", job.Code));
				command.Parameters.Add(new OleDbParameter("@status", status));
				return Convert.ToInt32(command.ExecuteScalar());
			} // End Using
		} // End Function

		/// <summary>
		/// Archives a production job instead of deleting it: the COMMESSE row stays and is moved to
		/// History, while auxiliary rows and item detail rows are removed. The window is cut into
		/// nine equal sections, so base 0 and window 90 give progress events at 0, 10, 20 and so on
		/// up to 80.
		/// </summary>
		private bool DeleteJobProductionDefault(MSADBDataManagerSession session, IJob job, bool sendEvent, double baseProgress, double windowProgress)
		{
			double sectionProgress = windowProgress / 9.0;
			double sectionBaseProgress = baseProgress;

			if (sendEvent)
			{
				EventManager.OnProcessProgress(this, JobEventProcessType.DeleteJob, sectionBaseProgress, JobEventType.DeleteJob, new object[0]);
			} // End If
			// The export handler can veto the deletion; when sendEvent is false it is not raised,
			// so the method cannot be cancelled and always returns true.
			if (sendEvent)
			{
				bool cancel = false;
				// The not-compliant and unknown-status counts are taken before any update below
				// changes the stored statuses.
				EventManager.OnExportJob(this, job, this.CountJobQualityProductionCheckExecByStatus(session, job, JobQualityCheckStatus.NotCompliant), this.CountJobQualityProductionCheckExecByStatus(session, job, JobQualityCheckStatus.Unknown), out cancel);
				if (cancel)
				{
					// Cancelling here returns before any table is touched, so nothing is changed.
					return false;
				} // End If
			} // End If
			sectionBaseProgress += sectionProgress;

			if (sendEvent)
			{
				EventManager.OnProcessProgress(this, JobEventProcessType.DeleteJob, sectionBaseProgress, JobEventType.DeleteJob, new object[0]);
			} // End If
			using (OleDbCommand command = session.CreateCommand("DELETE FROM CONTROLLIQUALITAMAPPATI WHERE Commessa = @code;"))
			{
				command.Parameters.Add(new OleDbParameter("@code", job.Code));
				command.ExecuteNonQuery();
			} // End Using
			sectionBaseProgress += sectionProgress;

			if (sendEvent)
			{
				EventManager.OnProcessProgress(this, JobEventProcessType.DeleteJob, sectionBaseProgress, JobEventType.DeleteJob, new object[0]);
			} // End If
			// Removes executed-check sets for the job that have no check with Stato other than 0.
			// This must run before the update below turns 0 into 1, or those sets would survive;
			// the same code is added twice because each placeholder needs its own positional
			// parameter.
			using (OleDbCommand command = session.CreateCommand("DELETE FROM INSIEMICONTROLLIQUALITAESEGUITI WHERE Commessa = @jobSet AND Insieme NOT IN (SELECT Insieme FROM CONTROLLIQUALITAESEGUITI WHERE Commessa = @jobCheck AND Stato <> 0 GROUP BY Insieme);"))
			{
				command.Parameters.Add(new OleDbParameter("@jobSet", job.Code));
				command.Parameters.Add(new OleDbParameter("@jobCheck", job.Code));
				command.ExecuteNonQuery();
			} // End Using
			sectionBaseProgress += sectionProgress;

			if (sendEvent)
			{
				EventManager.OnProcessProgress(this, JobEventProcessType.DeleteJob, sectionBaseProgress, JobEventType.DeleteJob, new object[0]);
			} // End If
			// Every executed check still at Stato 0 for this job is moved to Stato 1.
			using (OleDbCommand command = session.CreateCommand("UPDATE CONTROLLIQUALITAESEGUITI SET Stato = 1 WHERE Commessa = @job AND Stato = 0;"))
			{
				command.Parameters.Add(new OleDbParameter("@job", job.Code));
				command.ExecuteNonQuery();
			} // End Using
			sectionBaseProgress += sectionProgress;

			if (sendEvent)
			{
				EventManager.OnProcessProgress(this, JobEventProcessType.DeleteJob, sectionBaseProgress, JobEventType.DeleteJob, new object[0]);
			} // End If
			// The job row is kept, stamped with the job's EndProductionDate and moved to History
			// status.
			using (OleDbCommand command = session.CreateCommand("UPDATE COMMESSE SET DataFineProduzione = @date, Stato = @status WHERE Codice = @code;"))
			{
				command.Parameters.Add(new OleDbParameter("@date", job.EndProductionDate));
				command.Parameters.Add(new OleDbParameter("@status", JobStatus.History));
				command.Parameters.Add(new OleDbParameter("@code", job.Code));
				command.ExecuteNonQuery();
			} // End Using
			sectionBaseProgress += sectionProgress;

			if (sendEvent)
			{
				EventManager.OnProcessProgress(this, JobEventProcessType.DeleteJob, sectionBaseProgress, JobEventType.DeleteJob, new object[0]);
			} // End If
			// Registry codes of the job are removed except the Job and Item types, so those codes
			// stay reserved and CheckCode keeps rejecting them.
			using (OleDbCommand command = session.CreateCommand("DELETE FROM CODICI WHERE Commessa = @code AND Tipo NOT IN (@typeJob, @typeItem);"))
			{
				command.Parameters.Add(new OleDbParameter("@code", job.Code));
				command.Parameters.Add(new OleDbParameter("@typeJob", JobType.Job));
				command.Parameters.Add(new OleDbParameter("@typeItem", JobType.Item));
				command.ExecuteNonQuery();
			} // End Using
			sectionBaseProgress += sectionProgress;

			if (sendEvent)
			{
				EventManager.OnProcessProgress(this, JobEventProcessType.DeleteJob, sectionBaseProgress, JobEventType.DeleteJob, new object[0]);
			} // End If
			using (OleDbCommand command = session.CreateCommand("DELETE FROM ACCESSORICOMMESSE WHERE Commessa = @code;"))
			{
				command.Parameters.Add(new OleDbParameter("@code", job.Code));
				command.ExecuteNonQuery();
			} // End Using
			sectionBaseProgress += sectionProgress;

			if (sendEvent)
			{
				EventManager.OnProcessProgress(this, JobEventProcessType.DeleteJob, sectionBaseProgress, JobEventType.DeleteJob, new object[0]);
			} // End If
			using (OleDbCommand command = session.CreateCommand("DELETE FROM PROFILICOMMESSE WHERE Commessa = @code;"))
			{
				command.Parameters.Add(new OleDbParameter("@code", job.Code));
				command.ExecuteNonQuery();
			} // End Using
			sectionBaseProgress += sectionProgress;

			if (sendEvent)
			{
				EventManager.OnProcessProgress(this, JobEventProcessType.DeleteJob, sectionBaseProgress, JobEventType.DeleteJob, new object[0]);
			} // End If
			// For each item of the job, the rows in PROFILI, VETRI, PANNELLI, ACCESSORI and
			// SEZIONI are deleted, while the STRUTTURE rows stay; the deletes run while the reader
			// over STRUTTURE is still open on the same session.
			using (OleDbCommand command = session.CreateCommand("SELECT Codice FROM STRUTTURE WHERE Commessa = @code;"))
			{
				command.Parameters.Add(new OleDbParameter("@code", job.Code));
				using (OleDbDataReader reader = command.ExecuteReader())
				{
					try
					{
						while (reader.Read())
						{
							string jobItemCode = reader.GetString(0);
							using (OleDbCommand delete = session.CreateCommand("DELETE FROM PROFILI WHERE Struttura = @code"))
							{
								delete.Parameters.Add(new OleDbParameter("@code", jobItemCode));
								delete.ExecuteNonQuery();
							} // End Using
							using (OleDbCommand delete = session.CreateCommand("DELETE FROM VETRI WHERE Struttura = @code"))
							{
								delete.Parameters.Add(new OleDbParameter("@code", jobItemCode));
								delete.ExecuteNonQuery();
							} // End Using
							using (OleDbCommand delete = session.CreateCommand("DELETE FROM PANNELLI WHERE Struttura = @code"))
							{
								delete.Parameters.Add(new OleDbParameter("@code", jobItemCode));
								delete.ExecuteNonQuery();
							} // End Using
							using (OleDbCommand delete = session.CreateCommand("DELETE FROM ACCESSORI WHERE Struttura = @code"))
							{
								delete.Parameters.Add(new OleDbParameter("@code", jobItemCode));
								delete.ExecuteNonQuery();
							} // End Using
							using (OleDbCommand delete = session.CreateCommand("DELETE FROM SEZIONI WHERE Struttura = @code"))
							{
								delete.Parameters.Add(new OleDbParameter("@code", jobItemCode));
								delete.ExecuteNonQuery();
							} // End Using
						} // End While
					} // End Try
					finally
					{
						reader.Close();
					} // End Finally
				} // End Using
			} // End Using
			return true;
		} // End Function

		/// <summary>
		/// Deletes only the job's COMMESSE row, raising one progress event at baseProgress; it
		/// returns true, and database errors propagate.
		/// </summary>
		private bool DeleteJobFull(MSADBDataManagerSession session, IJob job, bool sendEvent, double baseProgress, double windowProgress)
		{
			if (sendEvent)
			{
				EventManager.OnProcessProgress(this, JobEventProcessType.DeleteJob, baseProgress, JobEventType.DeleteJob, new object[0]);
			} // End If
			using (OleDbCommand command = session.CreateCommand("DELETE FROM COMMESSE WHERE Codice = @code;"))
			{
				command.Parameters.Add(new OleDbParameter("@code", job.Code));
				command.ExecuteNonQuery();
			} // End Using
			return true;
		} // End Function

		/// <summary>
		/// Production jobs use the chosen deletion on 90% of the window and then remove the job
		/// folder, so base 0 and window 100 put the folder step at 90. Jobs in any other status get
		/// a full deletion across the whole window and keep their folder.
		/// </summary>
		private bool DeleteJob(MSADBDataManagerSession session, IJob job, JobDeletionType deletion, bool sendEvent, double baseProgress, double windowProgress)
		{
			if (job.Status == JobStatus.Production)
			{
				bool returnValue = false;
				double processWindowProgress = windowProgress * 0.9;

				if (deletion == JobDeletionType.Default)
				{
					returnValue = DeleteJobProductionDefault(session, job, sendEvent, baseProgress, processWindowProgress);
				} // End If
				else
				{
					returnValue = DeleteJobFull(session, job, sendEvent, baseProgress, processWindowProgress);
				} // End Else

				// Any failure while removing the folder is swallowed, so the result of the
				// database step is what the method returns.
				try
				{
					if (sendEvent)
					{
						EventManager.OnProcessProgress(this, JobEventProcessType.DeleteJob, baseProgress + processWindowProgress, JobEventType.DeleteJob, new object[0]);
					} // End If
					// This is the same folder, built from _configuration.Path and the job Name,
					// that SelectJobItemComponent reads its .dlkxml files from; it is deleted
					// recursively.
					string jobPathName = Path.Combine(_configuration.Path, job.Name);
					if (Directory.Exists(jobPathName))
					{
						Directory.Delete(jobPathName, true);
					} // End If
				} // End Try
				catch
				{
				} // End Catch
				return returnValue;
			} // End If
			return DeleteJobFull(session, job, sendEvent, baseProgress, windowProgress);
		} // End Function

		/// <summary>
		/// Aggiorna un contatore di esecuzione di una verifica all'interno di un'applicazione di controllo qualità.
		/// </summary>
		/// <param name="check">Informazioni sulla verifica da aggiornare.</param>
		private void UpdateJobQualityCheckExecCounter(MSADBDataManagerSession session, MSADBJobQualityExecCheck check, int executedDelta, int verifiedDelta, int compliantDelta)
		{
			// Adds the deltas to the stored counters and writes them back. With no matching row
			// the counters start from zero, the UPDATE then changes nothing, and NewCounters still
			// receives the computed values.
			int newExecuted = 0;
			int newVerified = 0;
			int newCompliant = 0;
			using (OleDbCommand command = session.CreateCommand("SELECT Eseguiti, Verificati, Conformi FROM CONTROLLIQUALITA WHERE Commessa = @job AND Controllo = @check;"))
			{
				command.Parameters.Add(new OleDbParameter("@job", check.JobCode));
				command.Parameters.Add(new OleDbParameter("@check", check.PKCheck));
				using (OleDbDataReader reader = command.ExecuteReader())
				{
					try
					{
						if (reader.Read())
						{
							newExecuted = reader.GetInt32(0) + executedDelta;
							newVerified = reader.GetInt32(1) + verifiedDelta;
							newCompliant = reader.GetInt32(2) + compliantDelta;
						} // End If
					} // End Try
					finally
					{
						reader.Close();
					} // End Finally
				} // End Using
			} // End Using
			// Clamping keeps 0 ≤ compliant ≤ verified ≤ executed, and executed is clamped first so
			// the later caps use the clamped value: stored 5, 4, 3 with deltas -6, 0, 0 gives 0,
			// 0, 0.
			if (newExecuted < 0)
			{
				newExecuted = 0;
			} // End If
			if (newVerified < 0)
			{
				newVerified = 0;
			} // End If
			else if (newVerified > newExecuted)
			{
				newVerified = newExecuted;
			} // End If
			if (newCompliant < 0)
			{
				newCompliant = 0;
			} // End If
			else if (newCompliant > newVerified)
			{
				newCompliant = newVerified;
			} // End If
			using (OleDbCommand command = session.CreateCommand("UPDATE CONTROLLIQUALITA SET Eseguiti = @executed, Verificati = @verified, Conformi = @compliant WHERE Commessa = @job AND Controllo = @check;"))
			{
				command.Parameters.Add(new OleDbParameter("@executed", newExecuted));
				command.Parameters.Add(new OleDbParameter("@verified", newVerified));
				command.Parameters.Add(new OleDbParameter("@compliant", newCompliant));
				command.Parameters.Add(new OleDbParameter("@job", check.JobCode));
				command.Parameters.Add(new OleDbParameter("@check", check.PKCheck));
				command.ExecuteNonQuery();
			} // End Using
			// The check object is given exactly the counter values that were written, so callers
			// can read them without querying again.
			check.NewCounters = new JobQualityProductionCheckExecCounter(newExecuted, newVerified, newCompliant);
		} // End Function
	} // End Class
} // End Namespace
