/*
 * Stores and reads forensic case records in two SQLite databases, a master database for case data
 * and a separate log database, each reached through its own DataAccessLayer instance. Save and Get
 * take a database path and a TableType. Each call first reconnects to that path, which creates the
 * file and its tables when the file does not exist yet, and then dispatches to a per-table
 * routine. The save routines turn a table object into parallel field-name and value arrays,
 * skipping unset members, and insert one row. Several of them first create an "Untitled" case and
 * report its new ID back through a ref parameter when no case ID is set. Update does not connect
 * on its own, so it relies on a master connection left by an earlier Connect, Save or Get call.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Collections;
using System.Collections.Specialized;

using log4net;
using log4net.Config;


namespace TORTEZA.PrinoVex.Recovery.MailExaminer.StorageFramework
{
	/// <summary>
	///  This class is specifically for interacting with the Storage FrameWork classes DataAccessLayer.
	/// </summary>
	public class StorageBusiness
	{
		#region Private data members
		/// <summary>
		/// Sentinel for "not set" that every integer ID check in this class compares against, not
		/// only case IDs. A member equal to 0 is left out of the insert, and a CaseID of 0 in
		/// several save routines triggers creation of an untitled case.
		/// </summary>
		private const int DEFAULT_CASE_ID = 0;

		/// <summary>
		/// Replaced by a new DataAccessLayer on every ConnectToMasterDb call, so it always points
		/// at the path given by the most recent Save or Get. It is null before the first connect
		/// and after DisconnectMasterDb.
		/// </summary>
		private	DataAccessLayer	m_objMasterDataAccessLayer;

		/// <summary>
		/// Layer for the log database, kept apart from the master layer so that log rows and case
		/// rows can live in different files. It is replaced on every ConnectToLogDb call.
		/// </summary>
		private	DataAccessLayer	m_objLogDataAccessLayer;

		/// <summary>
		/// Static logger shared by all instances. Every catch block in the class writes three Fatal
		/// entries to it: a class and function label, the exception message and the stack trace.
		/// </summary>
		private static log4net.ILog m_objLogFile = log4net.LogManager.GetLogger("StorageFramework");

		#endregion

		#region Public methods
		/// <summary>
		/// Constructor
		/// </summary>
		public StorageBusiness()
		{
			// The parameterless Configure call loads the log4net settings from the application
			// configuration file. It runs again on each new instance, and a failure is only
			// logged, so construction itself never throws.
			try
			{
				log4net.Config.XmlConfigurator.Configure();
			}
			catch(Exception ex)
			{
				m_objLogFile.Fatal("Class : StorageBusiness , Fun : StorageBusiness");
				m_objLogFile.Fatal(ex.Message);
				m_objLogFile.Fatal(ex.StackTrace);

			}
		}

		/// <summary>
		/// Connects to the MasterDB.
		/// </summary>
		/// <param name="p_strMasterDBPath">Path to the Master DB</param>
		/// <returns>true if success, else false</returns>
		public bool ConnectToMasterDb(string p_strMasterDBPath)
		{
			// The result is true when the file already exists, or when the database and all its
			// master tables were created. It is false when creation or table setup fails, or when
			// anything throws.
			bool flag = false;

			try
			{
				// The path is pasted into the connection string as it is given. The file is a
				// SQLite database (Jet and OleDb are not to be had), under the name the caller gives.
				string strConStr = "Data Source=" + p_strMasterDBPath + ";Version=3;";

				//create an instance of dataAccessLayer.
				m_objMasterDataAccessLayer = new DataAccessLayer(strConStr,DataAccessLayer.StoreType.SQLite);

				// A missing file is treated as a first run: the database file is created and then
				// the full master schema is built. An existing file is opened as it stands, with
				// no check that its tables are present.
				if(File.Exists(p_strMasterDBPath) == false)
				{
					//create MasterDB db - usig the datalayer
					if(m_objMasterDataAccessLayer.CreateDatabase(p_strMasterDBPath) == true)
					{
						//create the tables in this db
						flag = CreateMasterDBTables();
					}
				}
				else
				{
					// An existing file counts as success even though nothing has been opened or
					// queried yet. Errors with the file show up later, in the read or write calls.
					flag = true;
				}
			}
			catch(Exception ex)
			{
				m_objLogFile.Fatal("Class : StorageBusiness , Fun : ConnectToMasterDb");
				m_objLogFile.Fatal(ex.Message);
				m_objLogFile.Fatal(ex.StackTrace);

				// Any exception in building the connection string, creating the layer or setting
				// up tables ends here. The layer field may already hold the new instance at that
				// point.
				flag = false;

			}

			return flag;
		}

		/// <summary>
		/// Only drops the reference to the master layer. Save and Get reconnect on their own, but
		/// Update will fail and return false until a connect happens again.
		/// </summary>
		public void DisconnectMasterDb()
		{
			try
			{
				m_objMasterDataAccessLayer = null;
			}
			catch(Exception ex)
			{
				m_objLogFile.Fatal("Class : StorageBusiness , Fun : DisconnectMasterDb");
				m_objLogFile.Fatal(ex.Message);
				m_objLogFile.Fatal(ex.StackTrace);

			}
		}

		/// <summary>
		/// Connects to the LogDB.
		/// </summary>
		/// <param name="p_strLogDBPath">Path to the LogDB</param>
		public bool ConnectToLogDb(string p_strLogDBPath)
		{
			// Mirrors ConnectToMasterDb for the log database. The result of CreateLogDBTables is
			// not used here.
			bool flag = false;
			try
			{
				string strConStr = "Data Source=" + p_strLogDBPath + ";Version=3;";

				//create an instance of dataAccessLayer.
				m_objLogDataAccessLayer = new DataAccessLayer(strConStr,DataAccessLayer.StoreType.SQLite);


				// Only a missing file leads to creation of the database and LogTab. An existing
				// file is used as it is.
				if(File.Exists(p_strLogDBPath) == false)
				{
					//create LogDB db - usig the datalayer
					if(m_objLogDataAccessLayer.CreateDatabase(p_strLogDBPath) == true)
					{
						//create the tables in this db
						CreateLogDBTables();
					}
				}
			}
			catch(Exception ex)
			{
				m_objLogFile.Fatal("Class : StorageBusiness , Fun : ConnectToLogDb");
				m_objLogFile.Fatal(ex.Message);
				m_objLogFile.Fatal(ex.StackTrace);

				flag = false;
			}

			return flag;
		}

		/// <summary>
		/// Clears the log layer. The next Save or Get for TableType.Log builds a new one through
		/// ConnectToLogDb.
		/// </summary>
		public void DisconnectLogDb()
		{
			try
			{
				m_objLogDataAccessLayer = null;
			}
			catch(Exception ex)
			{
				m_objLogFile.Fatal("Class : StorageBusiness , Fun : DisconnectLogDb");
				m_objLogFile.Fatal(ex.Message);
				m_objLogFile.Fatal(ex.StackTrace);

			}
		}
		/// <summary>
		/// This method is common for saving a both Master and Log Db. It forwards call to appropriate mehods
		/// depending upon the type of Db Specified. 
		/// </summary>
		/// <param name="p_databasePath">Path to the Db</param>
		/// <param name="p_enumTabType">Type of table.</param>
		/// <param name="f_objTab">Insatance of an obj representing the table.</param>
		/// <param name="p_iCurrCaseID">Changed case id</param>
		public int Save(string p_databasePath,TableType p_enumTabType,object f_objTab,ref int p_iCurrCaseID)
		{
			// Holds the ID reported by the per-table save routine. It stays 0 when the connect
			// fails, when the table type has no case, or when an exception is caught.
			int iAffectedID = 0;

			try
			{
				// Log rows go to the log database. SaveLog runs whatever ConnectToLogDb returns,
				// because the layer field is assigned before any file work there.
				if(TableType.Log == p_enumTabType)
				{
					this.ConnectToLogDb(p_databasePath);
					iAffectedID = SaveLog(f_objTab,ref p_iCurrCaseID);
				}
				else
				{
					//try connecting to the useing the path provided.
					if(this.ConnectToMasterDb(p_databasePath) == true)
					{
						// Only the Case, UIBusinessStore, ReaderArchive and SearchFilters routines
						// ignore p_iCurrCaseID. The other four may replace it with the ID of a
						// newly created untitled case.
						switch(p_enumTabType)
						{
							case TableType.Case:
								iAffectedID = SaveCase(f_objTab);
								break;
							case TableType.SearchTable:
								iAffectedID = SaveSearchTable(f_objTab,ref p_iCurrCaseID);
								break;
							case TableType.SourceFiles:
								iAffectedID = SaveSourceFiles(f_objTab,ref p_iCurrCaseID);
								break;
							case TableType.SearchIndexArchive:
								iAffectedID = SaveSearchIndexArchive(f_objTab,ref p_iCurrCaseID);
								break;
							case TableType.EvidenceList:
								iAffectedID = SaveEvidenceList(f_objTab,ref p_iCurrCaseID);
								break;
							case TableType.UIBusinessStore:
								iAffectedID = SaveUIBusinessStore(f_objTab);
								break;
							case TableType.ReaderArchive:
								iAffectedID = SaveReaderArchive(f_objTab);
								break;
							case TableType.SearchFilters:
								iAffectedID = SaveSearchFilters(f_objTab);
								break;
							// A table type not listed here leaves iAffectedID at 0, so the caller
							// gets 0 just as it does for a failed insert.
							default:
								break;
						}
					}
				}
			}
			catch(Exception ex)
			{
				m_objLogFile.Fatal("Class : StorageBusiness , Fun : Save");
				m_objLogFile.Fatal(ex.Message);
				m_objLogFile.Fatal(ex.StackTrace);

			}

			// For example, saving a SourceFiles object whose CaseID is 0 first creates an untitled
			// case, say with ID 7, which sets p_iCurrCaseID to 7. It then returns the ID that
			// CreateRecord reports for the new SourceFiles row.
			return iAffectedID;
		}

		/// <summary>
		/// This method is common for Retreiving populated contents for Master and Log Db. It forwards call to appropriate mehods
		/// depending upon the type of Db Specified. 
		/// </summary>
		/// <param name="p_dataBasePath">Path to the Db</param>
		/// <param name="p_enumTabType">Type of table.</param>
		/// <param name="p_objFilter">Insatance of an obj representing the table.</param>
		/// <returns>returns the requested dataset.</returns>
		public DataSet Get(string p_dataBasePath, TableType p_enumTabType, Filter[] p_objFilter)
		{
			// The empty DataSet is returned as it is when the connect fails, when the table type
			// is unknown, or when an exception is caught. Callers therefore get an empty set
			// rather than null.
			DataSet dsResult = new DataSet();
			// Maps each column name of the chosen table to a type-name string. prepareFilter
			// receives this map together with p_objFilter when it builds the filter string. A new
			// map is made per call and only one branch fills it.
			ListDictionary hsKeys = new ListDictionary();

			try
			{
				if(TableType.Log == p_enumTabType)
				{
					// Reading from a path whose file does not exist creates a fresh log database
					// first, so the query then runs against an empty LogTab.
					string strFilter;
					//try opening the database
					this.ConnectToLogDb(p_dataBasePath);

					//Create the key=value object pair
					hsKeys.Add("CaseID","System.Int32");
					hsKeys.Add("LogID","System.Int32");
					hsKeys.Add("LogDescription","System.String");
					hsKeys.Add("StartTime","System.DateTime");
					hsKeys.Add("CompleteDate","System.DateTime");

					//filter
					strFilter = m_objLogDataAccessLayer.prepareFilter(p_objFilter,hsKeys);

					//select the query
					dsResult = m_objLogDataAccessLayer.ReadRecord("LogTab",null,strFilter);
				}
				else
				{
					//try connecting to the useing the path provided.
					if(this.ConnectToMasterDb(p_dataBasePath) == true)
					{
						string strFilter;

						// Each case fills the column map for one table, builds the filter with the
						// master layer and reads that table. The table names used here match the
						// ones created in CreateMasterDBTables.
						switch(p_enumTabType)
						{
							case TableType.Case:
								//Create the key=value object pair
								hsKeys.Add("CaseID","System.Int32");
								hsKeys.Add("EvidenceID","System.Int32");
								hsKeys.Add("CaseName","System.String");
								hsKeys.Add("SearchResultsFileID","System.String");
								hsKeys.Add("CaseInvestigator","System.String");
								hsKeys.Add("Agency","System.String");
								hsKeys.Add("Phone","System.String");
								hsKeys.Add("Fax","System.String");
								hsKeys.Add("Email","System.String");
								hsKeys.Add("CaseCreationDate","System.DateTime");
								hsKeys.Add("LastModifiedDate","System.DateTime");
								hsKeys.Add("CaseDescription","System.String");
								hsKeys.Add("CaseStatus","System.String");

								//prepare the filter
								strFilter = m_objMasterDataAccessLayer.prepareFilter(p_objFilter,hsKeys);

								//execute the query
								dsResult = m_objMasterDataAccessLayer.ReadRecord("CaseTab",null,strFilter);
								break;

							// The SrcIsInUse flag is stored as the text "-1" or "0" by
							// SaveSourceFiles, like every other flag column written by this class.
							case TableType.SourceFiles:
								//Create the key=value object pair
								hsKeys.Add("CaseID","System.Int32");
								hsKeys.Add("SrcFileID","System.Int32");
								hsKeys.Add("SrcFileName","System.String");
								hsKeys.Add("ReaderName","System.String");
								hsKeys.Add("SrcIsInUse","System.bool");

								//parepare the filter
								strFilter = m_objMasterDataAccessLayer.prepareFilter(p_objFilter,hsKeys);

								//execute the query
								dsResult = m_objMasterDataAccessLayer.ReadRecord("SourceFiles",null,strFilter);
								break;

							case TableType.EvidenceList:
								//Create the key=value object pair
								hsKeys.Add("CaseID","System.Int32");
								hsKeys.Add("EvidenceID","System.Int32");
								hsKeys.Add("EvidenceArchivePath","System.String");
								hsKeys.Add("EvidenceListDeleted","System.bool");

								//prepare the filter
								strFilter = m_objMasterDataAccessLayer.prepareFilter(p_objFilter,hsKeys);

								//execute the query
								dsResult = m_objMasterDataAccessLayer.ReadRecord("EvidenceList",null,strFilter);
								break;

							case TableType.UIBusinessStore:
								//Create the key=value object pair
								hsKeys.Add("CaseID","System.Int32");
								hsKeys.Add("UIBusinessStoreID","System.Int32");
								hsKeys.Add("UIBusinessStoreArchivePath","System.String");
								hsKeys.Add("UIBusinessStoreArchiveDeleted","System.bool");

								//prepare the filter
								strFilter = m_objMasterDataAccessLayer.prepareFilter(p_objFilter,hsKeys);

								//execute the query
								dsResult = m_objMasterDataAccessLayer.ReadRecord("UIBusinessStore",null,strFilter);
								break;

							// ReaderArchive has no CaseID column; it is linked to a case only
							// through SrcFileID and the SourceFiles table.
							case TableType.ReaderArchive:
								//Create the key=value object pair
								hsKeys.Add("ReaderID","System.Int32");
								hsKeys.Add("SrcFileID","System.Int32");
								hsKeys.Add("XmlString","System.String");
								hsKeys.Add("ReaderArchiveFile","System.String");
								hsKeys.Add("ReaderArchiveFileDeleted","System.bool");

								//prepare the filter
								strFilter = m_objMasterDataAccessLayer.prepareFilter(p_objFilter,hsKeys);

								//execute the query
								dsResult = m_objMasterDataAccessLayer.ReadRecord("ReaderArchive",null,strFilter);
								break;
								
							case TableType.SearchIndexArchive:
								//Create the key=value object pair
								hsKeys.Add("CaseID","System.Int32");
								hsKeys.Add("SearchIndexFileID","System.Int32");
								hsKeys.Add("SearchIndexFilePath","System.String");
								hsKeys.Add("SearchIndexFileDeleted","System.bool");

								//prepare the filter
								strFilter = m_objMasterDataAccessLayer.prepareFilter(p_objFilter,hsKeys);

								//execute the query
								dsResult = m_objMasterDataAccessLayer.ReadRecord("SearchIndexArchive",null,strFilter);
								break;

							// SearchFilters is also keyed by SrcFileID rather than by case,
							// matching its foreign key to SourceFiles.
							case TableType.SearchFilters:
								//Create the key=value object pair
								hsKeys.Add("FilterID","System.Int32");
								hsKeys.Add("SrcFileID","System.Int32");
								hsKeys.Add("FilterName","System.String");
								hsKeys.Add("Filter","System.String");
								hsKeys.Add("FilterDeleted","System.bool");

								//prepare the filter
								strFilter = m_objMasterDataAccessLayer.prepareFilter(p_objFilter,hsKeys);

								//execute the query
								dsResult = m_objMasterDataAccessLayer.ReadRecord("SearchFilters",null,strFilter);
								break;

							case TableType.SearchTable:
								//Create the key=value object pair
								hsKeys.Add("CaseID","System.Int32");
								hsKeys.Add("SearchResultsFileID","System.String");
								hsKeys.Add("SearchResultsFilePath","System.String");
								hsKeys.Add("SearchResultsFileDeleted","System.bool");

								//prepare the filter
								strFilter = m_objMasterDataAccessLayer.prepareFilter(p_objFilter,hsKeys);

								//execute the query
								dsResult = m_objMasterDataAccessLayer.ReadRecord("SearchTable",null,strFilter);
								break;

							// An unlisted table type leaves dsResult as the empty DataSet created
							// at the top of the method.
							default:
								break;
						}
					}
				}
			}
			catch(Exception ex)
			{
				m_objLogFile.Fatal("Class : StorageBusiness , Fun : Get");
				m_objLogFile.Fatal(ex.Message);
				m_objLogFile.Fatal(ex.StackTrace);

			}

		
			// The result holds whatever ReadRecord returned for the last branch taken.
			return dsResult;
		}		

		/// <summary>
		/// This method is common for updating the master database with the necessary records. It forwards the
		/// call to appriopriate methods depending upon the tabletype.
		/// </summary>
		/// <param name="p_enumTabType">Type of the table.</param>
		/// <param name="fields">Field names to be ipdated</param>
		/// <param name="data">Values to be updated</param>
		/// <param name="colName">Primary column within the table for the Where clause.</param>
		/// <param name="id">Value of the primary column.</param>
		public bool Update(TableType p_enumTabType,string[] fields,string[] data,string colName,string id)
		{
			// Returns true only when UpdateRecord reports success. A thrown exception, including
			// the one raised when no master connection exists, gives false.
			bool updated = false;
			string tabName = string.Empty;

			try
			{
				// Maps the enum to the physical table name. TableType.Log has no entry here, so
				// log rows cannot be updated through this method.
				switch(p_enumTabType)
				{
					case TableType.Case:
						tabName = "CaseTab";						
						break;
					case TableType.EvidenceList:
						tabName = "EvidenceList";
						break;
					case TableType.UIBusinessStore:
						tabName = "UIBusinessStore";
						break;
					case TableType.ReaderArchive:
						tabName = "ReaderArchive";
						break;
					case TableType.SearchFilters:
						tabName = "SearchFilters";
						break;
					case TableType.SearchIndexArchive:
						tabName = "SearchIndexArchive";
						break;
					case TableType.SourceFiles:
						tabName = "SourceFiles";
						break;
					case TableType.SearchTable:						
						tabName = "SearchTable";
						break;
					default:
						break;
				}

				// fields and data are passed straight through to UpdateRecord, with colName and id
				// forming the row selection. No connect happens here, so the master layer must
				// have been set by an earlier call on this instance.
				if(m_objMasterDataAccessLayer.UpdateRecord(tabName,fields,data,colName,id) == true)
				{
					updated = true;
				}
				else
				{
					updated = false;
				}
			}
			catch(Exception ex)
			{
				m_objLogFile.Fatal("Class : StorageBusiness , Fun : Update");
				m_objLogFile.Fatal(ex.Message);
				m_objLogFile.Fatal(ex.StackTrace);
				updated = false;

			}

			return updated;
		}

		#endregion

		#region Private methods
		/// <summary>
		/// Builds the master schema on a newly created database. Tables are created in an order in
		/// which every referenced table already exists. It returns false if any step throws, and
		/// the tables created before that step are kept.
		/// </summary>
		private bool CreateMasterDBTables()
		{
			bool completed = false;
			ArrayList m_alFields = new ArrayList();

			try
			{
               
				// CaseTab is created first because most other tables point at its CaseID. Its
				// SearchResultsFileID column is added later, once SearchTable exists.
				m_alFields.Add("CaseID AUTOINCREMENT PRIMARY KEY," + 	//Primary key
								"EvidenceID Int ," + 					//Foreign key
								"CaseName Text," +
								"CaseDescription Text," +
								"CaseInvestigator Text," +
								"Agency Text," +
								"Phone Text," +
								"Fax Text," +
								"Email Text," +
                                "CaseCreationDate TimeStamp," +
                                "LastModifiedDate TimeStamp," +
								"CaseStatus Text");

				m_objMasterDataAccessLayer.CreateTable("CaseTab",m_alFields);
				m_alFields.Clear();

				// SearchTable references CaseTab, so it can only be created after CaseTab.
				m_alFields.Add("CaseID Int," +
								"SearchResultsFileID AUTOINCREMENT PRIMARY KEY," +
								"SearchResultsFilePath Text," +
								"SearchResultsFileDeleted YesNo"+
								", CONSTRAINT fk_SearchTable FOREIGN KEY(CaseID) REFERENCES CaseTab(CaseID)");
							
				m_objMasterDataAccessLayer.CreateTable("SearchTable",m_alFields);
				m_alFields.Clear();

                // CaseTab and SearchTable reference each other. The link from CaseTab to
                // SearchTable is therefore added with ALTER TABLE after both tables exist, instead
                // of in CaseTab's create statement.
                if (m_objMasterDataAccessLayer.TableExist("CaseTab"))
                {
                    string strTemp = "ALTER TABLE CaseTab ADD COLUMN SearchResultsFileID Int , CONSTRAINT fk_CaseTab FOREIGN KEY(SearchResultsFileID) REFERENCES SearchTable(SearchResultsFileID)";
                    // For SQLite the named CONSTRAINT clause is replaced by an inline REFERENCES
                    // on the new column. The general form stays in use for other store types.
                    if (m_objMasterDataAccessLayer.DatabaseType == DataAccessLayer.StoreType.SQLite)
                        strTemp = "ALTER TABLE CaseTab ADD COLUMN SearchResultsFileID Int REFERENCES SearchTable(SearchResultsFileID)";
                    m_objMasterDataAccessLayer.ExecuteQuery(new System.Text.StringBuilder(strTemp));
                }

				// SourceFiles must exist before ReaderArchive and SearchFilters, since both
				// declare foreign keys to its SrcFileID.
				m_alFields.Add("CaseID Int," +
								"SrcFileID AUTOINCREMENT PRIMARY KEY," +
								"SrcFileName Text," +
								"ReaderName Text,"+
								"SrcIsInUse YesNo"+
								", CONSTRAINT fk_SourceFiles FOREIGN KEY(CaseID) REFERENCES CaseTab(CaseID)");
				
				m_objMasterDataAccessLayer.CreateTable("SourceFiles",m_alFields);
				m_alFields.Clear();

				m_alFields.Add("CaseID Int," +
								"SearchIndexFileID AUTOINCREMENT PRIMARY KEY," +
								"SearchIndexFilePath Text," +
								"SearchIndexFileDeleted YesNo" +
								", CONSTRAINT fk_IndexArchive FOREIGN KEY(CaseID) REFERENCES CaseTab(CaseID)");
			
				m_objMasterDataAccessLayer.CreateTable("SearchIndexArchive",m_alFields);
				m_alFields.Clear();

				m_alFields.Add("CaseID Int," +
								"EvidenceID AUTOINCREMENT PRIMARY KEY," +
								"EvidenceArchivePath Text," +
								"EvidenceListDeleted YesNo" +
								", CONSTRAINT fk_SearchIndexArchive FOREIGN KEY(CaseID) REFERENCES CaseTab(CaseID)");
			
				m_objMasterDataAccessLayer.CreateTable("EvidenceList",m_alFields);
				m_alFields.Clear();

				m_alFields.Add("CaseID Int," +
								"UIBusinessStoreID AUTOINCREMENT PRIMARY KEY," +
								"UIBusinessStoreArchivePath Text," +
								"UIBusinessStoreArchiveDeleted YesNo"+
								", CONSTRAINT fk_UIBusinessStore FOREIGN KEY(CaseID) REFERENCES CaseTab(CaseID)");
				
				m_objMasterDataAccessLayer.CreateTable("UIBusinessStore",m_alFields);
				m_alFields.Clear();

				// ReaderID is a Text primary key with no AUTOINCREMENT, so a row is only keyed by
				// the ReaderID that SaveReaderArchive writes.
				m_alFields.Add("ReaderID Text PRIMARY KEY,SrcFileID Int,ReaderArchiveFile Text," +
								"XmlString Text," +
								"ReaderArchiveFileDeleted YesNo"+
								", CONSTRAINT fk_ReaderArchiveInfo FOREIGN KEY(SrcFileID) REFERENCES SourceFiles(SrcFileID)");
				
				m_objMasterDataAccessLayer.CreateTable("ReaderArchive",m_alFields);
				m_alFields.Clear();

				// SearchFilters hangs off SourceFiles through SrcFileID rather than off a case.
				m_alFields.Add("FilterID AUTOINCREMENT PRIMARY KEY,"+
								"SrcFileID Int,"+
								"FilterName Text,"+
								"Filter Text,"+
								"FilterDeleted YesNo"+
								", CONSTRAINT SearchFilters FOREIGN KEY(SrcFileID) REFERENCES SourceFiles(SrcFileID)");

				m_objMasterDataAccessLayer.CreateTable("SearchFilters",m_alFields);
				m_alFields.Clear();
				
				// Links CaseTab.EvidenceID to EvidenceList and EvidenceList.CaseID back to
				// CaseTab. This runs last because both tables must exist before either link can be
				// added.
				m_objMasterDataAccessLayer.AddForeignKey("CaseTab","EvidenceList","EvidenceID","EvidenceID");
				m_objMasterDataAccessLayer.AddForeignKey("EvidenceList","CaseTab","CaseID","CaseID");

				// Reached only when no call above threw. Return values of CreateTable and
				// AddForeignKey are not checked.
				completed = true;
			}
			catch(Exception ex)
			{
				m_objLogFile.Fatal("Class : StorageBusiness , Fun : CreateMasterDBTables");
				m_objLogFile.Fatal(ex.Message);
				m_objLogFile.Fatal(ex.StackTrace);
				completed = false;

			}

			return completed;
		}

		/// <summary>
		/// Builds the only table of the log database. Its result is ignored by ConnectToLogDb.
		/// </summary>
		private bool CreateLogDBTables()
		{
			bool completed = false;
			ArrayList m_alFields = new ArrayList();
			try
			{				
				// LogTab holds CaseID as a plain Int with no foreign key, because CaseTab lives in
				// the other database file.
				m_alFields.Add("CaseID Int," +
								"LogID AUTOINCREMENT PRIMARY KEY," +
								"LogDescription Text,"+
								"StartTime TimeStamp,"+
								"CompleteDate TimeStamp");

				m_objLogDataAccessLayer.CreateTable("LogTab",m_alFields);
				m_alFields.Clear();
			}
			catch(Exception ex)
			{
				m_objLogFile.Fatal("Class : StorageBusiness , Fun : CreateLogDBTables");
				m_objLogFile.Fatal(ex.Message);
				m_objLogFile.Fatal(ex.StackTrace);
				completed = false;

			}

			return completed;
		}

		/// <summary>
		/// This method saves the Case Information presented in the 
		/// CaseTab object into Master Database
		/// </summary>
		private int SaveCase(object p_objCase)
		{						
			// The cast runs before the try block, so an object of the wrong type raises
			// InvalidCastException out of this method. Save's handler then catches it and returns
			// 0.
			CaseTab caseTab = (CaseTab)p_objCase;
			int	iAffectedID = 0;
			int i = 0;
			try
			{
				// Thirteen slots match the thirteen members that can be written. Members that are
				// skipped leave their slots at the end of both arrays null, and i counts the
				// filled ones.
				string[] tempFields = new string[13];
				string[] tempData = new string[13];

				// A CaseID of 0 is left out so the row gets its key from the AUTOINCREMENT column.
				// A non-zero CaseID is written explicitly.
				if(caseTab.CaseID != DEFAULT_CASE_ID) 
				{
					tempFields[i] = "CaseID";
					tempData[i++] = caseTab.CaseID.ToString();
				}

				if(caseTab.CaseName != null) 
				{
					tempFields[i] = "CaseName";
					tempData[i++] = caseTab.CaseName;
				}

				if(caseTab.CaseCreationDate != null) 
				{
					tempFields[i] = "CaseCreationDate";
					tempData[i++] = caseTab.CaseCreationDate.ToString();
				}

				if(caseTab.LastModifiedDate != null) 
				{
					tempFields[i] = "LastModifiedDate";
					tempData[i++] = caseTab.LastModifiedDate.ToString();
				}

				if(caseTab.CaseDescription != null) 
				{
					tempFields[i] = "CaseDescription";
					tempData[i++] = caseTab.CaseDescription;
				}

				if(caseTab.CaseInvestigator != null) 
				{
					tempFields[i] = "CaseInvestigator";
					tempData[i++] = caseTab.CaseInvestigator;
				}

				if(caseTab.Agency != null) 
				{
					tempFields[i] = "Agency";
					tempData[i++] = caseTab.Agency;
				}

				if(caseTab.Email != null) 
				{
					tempFields[i] = "Email";
					tempData[i++] = caseTab.Email;
				}

				if(caseTab.Phone != null) 
				{
					tempFields[i] = "Phone";
					tempData[i++] = caseTab.Phone;
				}

				if(caseTab.Fax != null) 
				{
					tempFields[i] = "Fax";
					tempData[i++] = caseTab.Fax;
				}

				if(caseTab.EvidenceID != DEFAULT_CASE_ID) 
				{
					tempFields[i] = "EvidenceID";
					tempData[i++] = caseTab.EvidenceID.ToString();
				}

				if(caseTab.SearchResultsFileID != DEFAULT_CASE_ID) 
				{
					tempFields[i] = "SearchResultsFileID";
					tempData[i++] = caseTab.SearchResultsFileID.ToString();
				}				
				
				if(caseTab.CaseStatus != null) 
				{
					tempFields[i] = "CaseStatus";
					tempData[i++] = caseTab.CaseStatus;
				}				

				// The new row's ID comes back through the out parameter and becomes the method's
				// result. It stays 0 if CreateRecord throws.
				m_objMasterDataAccessLayer.CreateRecord("CaseTab",tempFields,tempData,out iAffectedID);
			}
			catch(Exception ex)
			{
				m_objLogFile.Fatal("Class : StorageBusiness , Fun : SaveCase");
				m_objLogFile.Fatal(ex.Message);
				m_objLogFile.Fatal(ex.StackTrace);

			}

			return iAffectedID;
		}

		/// <summary>
		/// Creates a bare case row when a child record arrives without a case. It returns the new
		/// CaseID, or 0 when the insert fails or throws.
		/// </summary>
		private int createUntitledCase()
		{
			CaseTab caseTab = null;
			int iAffectedID = 0;
			int counter = 0;
			try
			{
				caseTab = new CaseTab();
				// The case is named "Untitled " plus the counter. The loop ends after one pass:
				// either SaveCase returns an ID greater than 0, or it returns 0 and 0 is returned.
				do
				{
					counter++;
					caseTab.CaseName = "Untitled " + counter.ToString();
					caseTab.CaseCreationDate = DateTime.Now;
					caseTab.LastModifiedDate = DateTime.Now;
					// SaveCase's result is written back into the object, so the check below tests
					// the ID that the database reported.
					caseTab.CaseID = SaveCase(caseTab);

					if(caseTab.CaseID > DEFAULT_CASE_ID)
					{
						iAffectedID = caseTab.CaseID;
						break;
					}
					// CaseName has no unique constraint, so a failed insert is not retried.
					break;
				}while(caseTab.CaseID == DEFAULT_CASE_ID);
			}
			catch(Exception ex)
			{
				m_objLogFile.Fatal("Class : StorageBusiness , Fun : SaveCase");
				m_objLogFile.Fatal(ex.Message);
				m_objLogFile.Fatal(ex.StackTrace);

			}

			return iAffectedID;
		}

		/// <summary>
		/// Inserts one SearchTable row. When the object has no case, it creates one first and
		/// reports the new ID through p_iCurrCaseID.
		/// </summary>
		private int SaveSearchTable(object p_objSearchTable,ref int p_iCurrCaseID)
		{
			SearchTable searchTable = (SearchTable)p_objSearchTable;

			int	iAffectedID = 0;
			int i = 0;
			try
			{
				string[] tempFields = new string[4];
				string[] tempData = new string[4];

				// For example, with CaseID 0 an "Untitled 1" case is created. If it gets ID 12,
				// both the object and p_iCurrCaseID become 12 and "12" is written as CaseID. If
				// creation returns 0, CaseID stays 0 and p_iCurrCaseID is set to 0.
				if(searchTable.CaseID == DEFAULT_CASE_ID) 
				{
					p_iCurrCaseID = searchTable.CaseID = createUntitledCase();					
				}								

				if(searchTable.CaseID != DEFAULT_CASE_ID) 
				{
					tempFields[i] = "CaseID";
					tempData[i++] = searchTable.CaseID.ToString();
				}
				
				if(searchTable.SearchResultsFileID != DEFAULT_CASE_ID) 
				{
					tempFields[i] = "SearchResultsFileID";
					tempData[i++] = searchTable.SearchResultsFileID.ToString();
				}
				
				if(searchTable.SearchResultsFilePath != null) 
				{
					tempFields[i] = "SearchResultsFilePath";
					tempData[i++] = searchTable.SearchResultsFilePath;
				}

				// The deleted flag is written on every insert, unlike the optional members above,
				// so the four slots are full whenever both IDs and the path are set.
				if(searchTable.SearchResultsFileDeleted == true)
				{
					tempFields[i] = "SearchResultsFileDeleted";
					tempData[i++] = "-1";		//false = 0, true = -1
				}
				else
				{
					tempFields[i] = "SearchResultsFileDeleted";
					tempData[i++] = "0";		//false = 0, true = -1
				}

				// The ID of the inserted row comes back through the out parameter. On any
				// exception the method returns 0.
				m_objMasterDataAccessLayer.CreateRecord("SearchTable",tempFields,tempData,out iAffectedID);

			}
			catch(Exception ex)
			{
				m_objLogFile.Fatal("Class : StorageBusiness , Fun : SaveCase");
				m_objLogFile.Fatal(ex.Message);
				m_objLogFile.Fatal(ex.StackTrace);

			}

			return iAffectedID;

		}

		/// <summary>
		/// Same pattern as SaveSearchTable: the cast sits inside the try, and a case is created on
		/// demand, with its ID reported back through p_iCurrCaseID.
		/// </summary>
		private int SaveSourceFiles(object p_objSrcFile, ref int p_iCurrCaseID)
		{
			int	iAffectedID = 0;

			try
			{
				int i = 0;
				SourceFiles srcFile = (SourceFiles)p_objSrcFile;

				string[] tempFields = new string[5];
				string[] tempData = new string[5];

				// The new case ID is stored both in the object and in the caller's ref variable,
				// so the caller can reuse it for later saves.
				if(srcFile.CaseID == DEFAULT_CASE_ID) 
				{
					p_iCurrCaseID = srcFile.CaseID = createUntitledCase();					
				}								

				if(srcFile.CaseID != DEFAULT_CASE_ID) 
				{
					tempFields[i] = "CaseID";
					tempData[i++] = srcFile.CaseID.ToString();
				}
				
				if(srcFile.SrcFileID != DEFAULT_CASE_ID) 
				{
					tempFields[i] = "SrcFileID";
					tempData[i++] = srcFile.SrcFileID.ToString();
				}
				
				if(srcFile.SrcFileName != null) 
				{
					tempFields[i] = "SrcFileName";
					tempData[i++] = srcFile.SrcFileName;
				}

				if(srcFile.ReaderName != null) 
				{
					tempFields[i] = "ReaderName";
					tempData[i++] = srcFile.ReaderName;
				}

				if(srcFile.SrcIsInUse == true)
				{
					tempFields[i] = "SrcIsInUse";
					tempData[i++] = "-1";		//false = 0, true = -1
				}
				else
				{
					tempFields[i] = "SrcIsInUse";
					tempData[i++] = "0";		//false = 0, true = -1
				}

				m_objMasterDataAccessLayer.CreateRecord("SourceFiles",tempFields,tempData,out iAffectedID);
			}
			catch(Exception ex)
			{
				m_objLogFile.Fatal("Class : StorageBusiness , Fun : SaveSourceFiles");
				m_objLogFile.Fatal(ex.Message);
				m_objLogFile.Fatal(ex.StackTrace);

			}

			return iAffectedID;
		}

		/// <summary>
		/// Same pattern again for search index entries: a case is created when CaseID is 0, and the
		/// deleted flag is always written as "-1" or "0".
		/// </summary>
		private int SaveSearchIndexArchive(object p_objSearchIndexArchive,ref int p_iCurrCaseID)
		{
			int	iAffectedID = 0;

			try
			{
				int i = 0;

				SearchIndexArchive searchIndex = (SearchIndexArchive)p_objSearchIndexArchive;

				string[] tempFields = new string[4];
				string[] tempData = new string[4];

				if(searchIndex.CaseID == DEFAULT_CASE_ID) 
				{
					p_iCurrCaseID = searchIndex.CaseID = createUntitledCase();					
				}								

				if(searchIndex.CaseID != DEFAULT_CASE_ID) 
				{
					tempFields[i] = "CaseID";
					tempData[i++] = searchIndex.CaseID.ToString();
				}
				
				if(searchIndex.SearchIndexFileID != DEFAULT_CASE_ID) 
				{
					tempFields[i] = "SearchIndexFileID";
					tempData[i++] = searchIndex.SearchIndexFileID.ToString();
				}
				
				if(searchIndex.SearchIndexFilePath != null) 
				{
					tempFields[i] = "SearchIndexFilePath";
					tempData[i++] = searchIndex.SearchIndexFilePath;
				}


				if(searchIndex.SearchIndexFileDeleted == true)
				{
					tempFields[i] = "SearchIndexFileDeleted";
					tempData[i++] = "-1";		//false = 0, true = -1
				}
				else
				{
					tempFields[i] = "SearchIndexFileDeleted";
					tempData[i++] = "0";		//false = 0, true = -1
				}

				m_objMasterDataAccessLayer.CreateRecord("SearchIndexArchive",tempFields,tempData,out iAffectedID);
			}
			catch(Exception ex)
			{
				m_objLogFile.Fatal("Class : StorageBusiness , Fun : SaveSearchIndexArchive");
				m_objLogFile.Fatal(ex.Message);
				m_objLogFile.Fatal(ex.StackTrace);

			}

			return iAffectedID;
		}

		/// <summary>
		/// Unlike the other case-linked routines, this one never creates an untitled case. A CaseID
		/// of 0 is simply left out of the insert. The cast sits outside the try, so a wrong type
		/// surfaces in Save's handler.
		/// </summary>
		private int SaveUIBusinessStore(object p_objCase)
		{
			UIBusinessStore uiBusinessStore = (UIBusinessStore)p_objCase;

			int	iAffectedID = 0;
			int i = 0;
			try
			{
				string[] tempFields = new string[4];
				string[] tempData = new string[4];

				if(uiBusinessStore.CaseID != DEFAULT_CASE_ID) 
				{
					tempFields[i] = "CaseID";
					tempData[i++] = uiBusinessStore.CaseID.ToString();
				}

				if(uiBusinessStore.UIBusinessStoreID != DEFAULT_CASE_ID) 
				{
					tempFields[i] = "UIBusinessStoreID";
					tempData[i++] = uiBusinessStore.UIBusinessStoreID.ToString();
				}
				
				if(uiBusinessStore.UIBusinessStoreArchivePath != null) 
				{
					tempFields[i] = "UIBusinessStoreArchivePath";
					tempData[i++] = uiBusinessStore.UIBusinessStoreArchivePath;
				}

				if(uiBusinessStore.UIBusinessStoreArchiveDeleted == true)
				{
					tempFields[i] = "UIBusinessStoreArchiveDeleted";
					tempData[i++] = "-1";		//false = 0, true = -1
				}
				else
				{
					tempFields[i] = "UIBusinessStoreArchiveDeleted";
					tempData[i++] = "0";		//false = 0, true = -1
				}

				m_objMasterDataAccessLayer.CreateRecord("UIBusinessStore",tempFields,tempData,out iAffectedID);
			}
			catch(Exception ex)
			{
				m_objLogFile.Fatal("Class : StorageBusiness , Fun : SaveCase");
				m_objLogFile.Fatal(ex.Message);
				m_objLogFile.Fatal(ex.StackTrace);

			}

			return iAffectedID;
		}


		/// <summary>
		/// Creates an untitled case when CaseID is 0, as the other case-linked routines do. Four
		/// slots cover CaseID, path, EvidenceID and the always-written deleted flag.
		/// </summary>
		private int SaveEvidenceList(object p_objEvidenceList,ref int p_iCurrCaseID)
		{
			int	iAffectedID = 0;

			try
			{
				int i = 0;

				EvidenceList evidenceList = (EvidenceList)p_objEvidenceList;

				string[] tempFields = new string[4];
				string[] tempData = new string[4];

				if(evidenceList.CaseID == DEFAULT_CASE_ID) 
				{
					p_iCurrCaseID = evidenceList.CaseID = createUntitledCase();					
				}				

				if(evidenceList.CaseID != DEFAULT_CASE_ID) 
				{
					tempFields[i] = "CaseID";
					tempData[i++] = evidenceList.CaseID.ToString();
				}
				
				if(evidenceList.EvidenceArchivePath != null) 
				{
					tempFields[i] = "EvidenceArchivePath";
					tempData[i++] = evidenceList.EvidenceArchivePath;
				}

				// EvidenceID is the AUTOINCREMENT key of EvidenceList, so leaving it out at 0 lets
				// the store assign it.
				if(evidenceList.EvidenceID != DEFAULT_CASE_ID) 
				{
					tempFields[i] = "EvidenceID";
					tempData[i++] = evidenceList.EvidenceID.ToString();
				}

				if(evidenceList.EvidenceListDeleted == true)
				{
					tempFields[i] = "EvidenceListDeleted";
					tempData[i++] = "-1";		//false = 0, true = -1
				}
				else
				{
					tempFields[i] = "EvidenceListDeleted";
					tempData[i++] = "0";		//false = 0, true = -1
				}
					
				m_objMasterDataAccessLayer.CreateRecord("EvidenceList",tempFields,tempData,out iAffectedID);
			}
			catch(Exception ex)
			{
				m_objLogFile.Fatal("Class : StorageBusiness , Fun : SaveEvidenceList");
				m_objLogFile.Fatal(ex.Message);
				m_objLogFile.Fatal(ex.StackTrace);

			}

			return iAffectedID;
		}

		/// <summary>
		/// ReaderArchive rows carry no case, so no untitled case is created and Save passes no case
		/// ID to this routine.
		/// </summary>
		private int SaveReaderArchive(object p_objReaderArchive)
		{
			int	iAffectedID = 0;

			try
			{
				int i = 0;
				ReaderArchive readerArchive = (ReaderArchive)p_objReaderArchive;

				string[] tempFields = new string[5];
				string[] tempData = new string[5];

				// ReaderID is the table's text primary key. When it is null the column is left out
				// of the insert entirely.
				if(readerArchive.ReaderID != null) 
				{
					tempFields[i] = "ReaderID";
					tempData[i++] = readerArchive.ReaderID;
				}
				
				if(readerArchive.SrcFileID != DEFAULT_CASE_ID) 
				{
					tempFields[i] = "SrcFileID";
					tempData[i++] = readerArchive.SrcFileID.ToString();
				}

				if(readerArchive.XmlString != null) 
				{
					tempFields[i] = "XmlString";
					tempData[i++] = readerArchive.XmlString;
				}
				
				if(readerArchive.ReaderArchiveFile != null) 
				{
					tempFields[i] = "ReaderArchiveFile";
					tempData[i++] = readerArchive.ReaderArchiveFile;
				}

				if(readerArchive.ReaderArchiveFileDeleted == true)
				{
					tempFields[i] = "ReaderArchiveFileDeleted";
					tempData[i++] = "-1";		//false = 0, true = -1
				}
				else
				{
					tempFields[i] = "ReaderArchiveFileDeleted";
					tempData[i++] = "0";		//false = 0, true = -1
				}
					
				m_objMasterDataAccessLayer.CreateRecord("ReaderArchive",tempFields,tempData,out iAffectedID);
			}
			catch(Exception ex)
			{
				m_objLogFile.Fatal("Class : StorageBusiness , Fun : SaveReaderArchive");
				m_objLogFile.Fatal(ex.Message);
				m_objLogFile.Fatal(ex.StackTrace);

			}

			return iAffectedID;
		}
		
		/// <summary>
		/// Writes a filter row linked to a source file. FilterID is left out when it is 0, so the
		/// AUTOINCREMENT column supplies it.
		/// </summary>
		private int SaveSearchFilters(object p_objSearchFilters)
		{
			int	iAffectedID = 0;

			try
			{
				int i = 0;

				SearchFilters searchFilters = (SearchFilters)p_objSearchFilters;

				string[] tempFields = new string[5];
				string[] tempData = new string[5];

				if(searchFilters.FilterID != DEFAULT_CASE_ID) 
				{
					tempFields[i] = "FilterID";
					tempData[i++] = searchFilters.FilterID.ToString();
				}

				if(searchFilters.SrcFileID != DEFAULT_CASE_ID) 
				{
					tempFields[i] = "SrcFileID";
					tempData[i++] = searchFilters.SrcFileID.ToString();
				}
				
				if(searchFilters.FilterName != null) 
				{
					tempFields[i] = "FilterName";
					tempData[i++] = searchFilters.FilterName;
				}

				if(searchFilters.Filter != null) 
				{
					tempFields[i] = "Filter";
					tempData[i++] = searchFilters.Filter;
				}

				if(searchFilters.FilterDeleted == true)
				{
					tempFields[i] = "FilterDeleted";
					tempData[i++] = "-1";		//false = 0, true = -1
				}
				else
				{
					tempFields[i] = "FilterDeleted";
					tempData[i++] = "0";		//false = 0, true = -1
				}

				m_objMasterDataAccessLayer.CreateRecord("SearchFilters",tempFields,tempData,out iAffectedID);
			}
			catch(Exception ex)
			{
				m_objLogFile.Fatal("Class : StorageBusiness , Fun : SaveSearchFilters");
				m_objLogFile.Fatal(ex.Message);
				m_objLogFile.Fatal(ex.StackTrace);

			}

			return iAffectedID;

		}

		/// <summary>
		/// Writes one LogTab row through the log layer. p_iCurrCaseID is left unchanged, because
		/// log rows never create an untitled case.
		/// </summary>
		private int SaveLog(object p_objLog,ref int p_iCurrCaseID)
		{
			int	iAffectedID = 0;

			try
			{
				int i = 0;

				Log log = (Log)p_objLog;

				string[] tempFields = new string[5];
				string[] tempData = new string[5];

				// A CaseID of 0 is omitted rather than replaced, so a log row may carry no case.
				if(log.CaseID != DEFAULT_CASE_ID) 
				{
					tempFields[i] = "CaseID";
					tempData[i++] = log.CaseID.ToString();
				}

				if(log.LogID != DEFAULT_CASE_ID) 
				{
					tempFields[i] = "LogID";
					tempData[i++] = log.LogID.ToString();
				}
				
				if(log.LogDescription != null) 
				{
					tempFields[i] = "LogDescription";
					tempData[i++] = log.LogDescription;
				}

				if(log.StartTime != null) 
				{
					tempFields[i] = "StartTime";
					tempData[i++] = log.StartTime.ToString();
				}

				if(log.CompleteDate != null) 
				{
					tempFields[i] = "CompleteDate";
					tempData[i++] = log.CompleteDate.ToString();
				}

				// Uses the log layer, not the master layer, so the row lands in the file last
				// passed to ConnectToLogDb.
				m_objLogDataAccessLayer.CreateRecord("LogTab",tempFields,tempData,out iAffectedID);
			}
			catch(Exception ex)
			{
				m_objLogFile.Fatal("Class : StorageBusiness , Fun : SaveSearchFilters");
				m_objLogFile.Fatal(ex.Message);
				m_objLogFile.Fatal(ex.StackTrace);

			}

			return iAffectedID;
		}

		#endregion
	}
}
