namespace PELTELOR.ElreVia.VisualObject.WebVisualization
{
    using System;
    using System.Text;
    using PELTELOR.ElreVia.Utilities;
    using PELTELOR.ElreVia.Core;
    using PELTELOR.ElreVia.Core.Objects;
    using PELTELOR.ElreVia.SQLite3;

    /// <summary>
    /// A cache in an SQLite file beside the primary project. It holds generated visualization XML
    /// keyed by project id, visual object and visu manager, the variable lists, and the chosen
    /// style for each visu manager.
    /// </summary>
    internal sealed class WebVisuXmlCache : IDisposable
    {
        private SQLiteConnection _conn;

        /// <summary>
        /// This schema version is stored in the version table. CheckVersion reports UpdateRequired
        /// when the stored value differs.
        /// </summary>
        private const long VERSION = 3;

        #region SQL-statements and other constants
        const string SQL_CREATE_TABLE_VISU = "CREATE TABLE visualization (projectid VARCHAR NOT NULL, visualobjectguid VARCHAR NOT NULL, " +
                "visumgrguid VARCHAR NOT NULL, xmlfile BLOB, timestamp BIGINT, PRIMARY KEY (projectid, visualobjectguid, visumgrguid));";
        const string SQL_CREATE_TABLE_VARLIST = "CREATE TABLE varlist (projectid VARCHAR NOT NULL, visualobjectguid VARCHAR NOT NULL, " +
                "xmlfile BLOB, dataid VARCHAR,  variables BLOB, expressions BLOB, PRIMARY KEY (projectid, visualobjectguid));";
        const string SQL_CREATE_TABLE_VERSION = "CREATE TABLE version (id BIGINT NOT NULL);";
        const string SQL_CREATE_TABLE_STYLE = "CREATE TABLE visustyle (visumgrguid VARCHAR NOT NULL, styledisplayname VARCHAR);";

        const string SQL_DROP_TABLE_VISU_OLD = "DROP TABLE IF EXISTS visualisierung;";
        const string SQL_DROP_TABLE_VISU = "DROP TABLE IF EXISTS visualization;";
        const string SQL_DROP_TABLE_VARLIST = "DROP TABLE varlist;";
        const string SQL_DROP_TABLE_VERSION = "DROP TABLE version;";
        const string SQL_DROP_TABLE_STYLE = "DROP TABLE IF EXISTS visustyle;";

        /// <summary>
        /// Key values are formatted straight into the SQL text, so every text that could hold a
        /// quote must go through SqlEscape first. Guids in "D" form contain no quotes.
        /// </summary>
        const string SQL_SELECT_VISU = "SELECT xmlfile, timestamp FROM visualization WHERE projectid = '{0}' AND visualobjectguid = '{1}' AND visumgrguid = '{2}'";
        const string SQL_INSERT_VISU = "INSERT INTO visualization VALUES ('{0}', '{1}', '{2}', ?, {3});";
        const string SQL_UPDATE_VISU = "UPDATE visualization SET xmlfile = ?, timestamp = {3} WHERE projectid = '{0}' AND visualobjectguid = '{1}' AND visumgrguid = '{2}';";
        const string SQL_DELETE_VISU_BY_VISUMGR = "DELETE FROM visualization WHERE visumgrguid = '{0}'";

        const string SQL_SELECT_VARLIST = "SELECT xmlfile, dataid, variables, expressions FROM varlist WHERE projectid = '{0}' AND visualobjectguid = '{1}'";
        const string SQL_INSERT_VARLIST = "INSERT INTO varlist VALUES ('{0}', '{1}', ?, '{2}', ?, ?);";
        const string SQL_UPDATE_VARLIST = "UPDATE varlist SET xmlfile = ?, dataid = '{2}', variables = ?, expressions = ? WHERE projectid = '{0}' AND visualobjectguid = '{1}';";

        const string SQL_SELECT_VERSION = "SELECT id FROM version";
        const string SQL_INSERT_VERSION = "INSERT INTO version VALUES ({0})";
        const string SQL_UPDATE_VERSION = "UPDATE version SET id = {0};";

        const string SQL_SELECT_STYLEBYAPPGUID = "SELECT styledisplayname FROM visustyle WHERE visumgrguid = '{0}'";
        const string SQL_INSERT_STYLE = "INSERT INTO visustyle VALUES('{0}', '{1}');";
        const string SQL_UPDATE_STYLE = "UPDATE visustyle SET styledisplayname = '{0}' WHERE visumgrguid = '{1}';";
        #endregion SQL

        /// <summary>
        /// Instantiate an XML-file cache
        /// </summary>
        internal WebVisuXmlCache()
        {
            // The database file is the project path with ".project" or ".library" replaced by
            // ".webvisu.dbf". All replacements are made in the file name only, never in the folder
            // names.
            string[] projPath = APEnvironment.Engine.Projects.PrimaryProject.Path.Split('\\');
            projPath[projPath.Length - 1] = projPath[projPath.Length - 1].Replace(".project", ".webvisu.dbf");
            projPath[projPath.Length - 1] = projPath[projPath.Length - 1].Replace(".library", ".webvisu.dbf");
            string stPathDbFile = string.Join(@"\", projPath);

            // The file's existence is checked before the connection is opened, because opening it
            // may create an empty file. Tables are created only for a brand new file.
            bool fFileExists = AuthFile.Exists(stPathDbFile);
            _conn = new SQLiteConnection(stPathDbFile);
            if (!fFileExists)
            {
                CreateTables();
            }
        }

        /// <summary>
        /// Create necessary tables in the DbFile
        /// </summary>
        private void CreateTables()
        {
            _conn.ExecuteBatch(SQL_CREATE_TABLE_VISU);
            _conn.ExecuteBatch(SQL_CREATE_TABLE_VARLIST);
            _conn.ExecuteBatch(SQL_CREATE_TABLE_VERSION);
            _conn.ExecuteBatch(SQL_CREATE_TABLE_STYLE);

            // A new file gets exactly one version row, which UPDATE and SELECT rely on.
            string visSql = string.Format(SQL_INSERT_VERSION, VERSION);
            _conn.PrepareStatement(visSql)
                .Execute();
        }

        /// <summary>
        /// Destroy the tables in the db file
        /// </summary>
        private void DropTables()
        {
            // These drops use IF EXISTS where a table may be missing, including a table with an
            // older name. The drops of varlist and version have no IF EXISTS, so they fail if
            // those tables are missing.
            _conn.ExecuteBatch(SQL_DROP_TABLE_VISU_OLD);
            _conn.ExecuteBatch(SQL_DROP_TABLE_VISU);
            _conn.ExecuteBatch(SQL_DROP_TABLE_VARLIST);
            _conn.ExecuteBatch(SQL_DROP_TABLE_VERSION);
            _conn.ExecuteBatch(SQL_DROP_TABLE_STYLE);
        }

        internal void InvalidateAll()
        {
            // Everything is dropped and recreated, which also resets the stored version to the
            // current one.
            DropTables();
            CreateTables();
        }

        internal void InvalidateVisuMgr(Guid gdVisuMgr)
        {
            string sql = string.Format(SQL_DELETE_VISU_BY_VISUMGR, Guid2String(gdVisuMgr));
            _conn.ExecuteBatch(sql);
        }

        #region sql queries
        /// <summary>
        /// Creates the parameters for a Sql-Query as they are written inside of the variations of the table 'visualization'.
        /// </summary>
        /// <param name="visuToExport">VisuRegisteredObject to export</param>
        /// <param name="gdVisuMgr">Guid of the VisuMgr</param>
        /// <param name="stLibraryId">Id of the library project</param>
        /// <param name="stVisuMgrGuid">Guid of the VisuMgr</param>
        /// <param name="stVisuObjectGuid">Guid of the Visualization</param>
        private void GetSqlKeyFieldValuesForVisuTable(VisuRegistrationObject visuToExport, Guid gdVisuMgr,
            out string stLibraryId, out string stVisuMgrGuid, out string stVisuObjectGuid)
        {
            IProject prj = APEnvironment.Engine.Projects.GetProjectByHandle(visuToExport.ProjectHandle);
            // The project id is used as a key only for library projects. Every entry for a non
            // library project shares the empty string as its id.
            stLibraryId = String.Empty;
            // prj is used without a null check, so the project handle must belong to an open
            // project.
            if (prj.Library)
            {
                stLibraryId = SqlEscape(prj.Id);
            }
            stVisuMgrGuid = Guid2String(gdVisuMgr);
            stVisuObjectGuid = Guid2String(visuToExport.ObjectGuid);
        }

        /// <summary>
        /// Creates the parameters for a Sql-Query as they are written inside of the variations of the table 'varlist'.
        /// </summary>
        /// <param name="visuToExport">VisuRegisteredObject to export</param>
        /// <param name="stLibraryId">Id of the project</param>
        /// <param name="stVisuObjectGuid">Id of the Visulization</param>
        private void GetSqlKeyFieldValuesForVarsTable(VisuRegistrationObject visuToExport, out string stLibraryId, out string stVisuObjectGuid)
        {
            IProject prj = APEnvironment.Engine.Projects.GetProjectByHandle(visuToExport.ProjectHandle);
            stLibraryId = String.Empty;
            if (prj.Library)
            {
                stLibraryId = SqlEscape(prj.Id);
            }
            stVisuObjectGuid = Guid2String(visuToExport.ObjectGuid);
        }

        /// <summary>
        /// Determines whether the visualization is up to date.
        /// </summary>
        /// <param name="visuToExport">VisuRegisteredObject to export</param>
        /// <param name="gdVisuMgr">VisuMgr Guid</param>
        /// <param name="xmlFile">XML description of the Visualization if it is up-to-date otherwise null.</param>
        /// <param name="lTimestamp">Timestamp of the visu object.</param>
        /// <returns>Result of the said determination</returns>
        internal UpToDateResult IsUpToDate(VisuRegistrationObject visuToExport, Guid gdVisuMgr, out byte[] xmlFile, out long lTimestamp)
        {
            UpToDateResult result = UpToDateResult.NotFound;
            xmlFile = null;
            IMetaObject3 mo = (IMetaObject3)APEnvironment.ObjectMgr.GetObjectToRead(visuToExport.ProjectHandle, visuToExport.ObjectGuid);
            // The object's current timestamp is returned even when nothing is cached, so the
            // caller can store it on insert or update.
            lTimestamp = (mo as IMetaObject3).TimeStamp;

            //read from DB
            string stLibraryId;
            string stVisuObjectGuid;
            string stVisuMgrGuid;
            GetSqlKeyFieldValuesForVisuTable(visuToExport, gdVisuMgr, out stLibraryId, out stVisuMgrGuid, out stVisuObjectGuid);

            string sql = string.Format(SQL_SELECT_VISU, stLibraryId, stVisuObjectGuid, stVisuMgrGuid);

            using (ISQLiteResultSet results = _conn.ExecuteSql(sql))
            {
                foreach (SQLiteResultRow row in results)
                {
                    long lTimestampDB = row.GetLongValue(1);
                    // A row counts as current only if its stored timestamp equals the object's
                    // timestamp. Any difference, whether older or newer, requires a rebuild.
                    if (lTimestamp == lTimestampDB) // compare timestamps
                    {
                        result = UpToDateResult.UpToDate;
                        xmlFile = row.GetBlobValue(0);
                    }
                    else result = UpToDateResult.UpdateRequired;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Determines whether the Variables of the selected Expression are up to date.
        /// </summary>
        /// <param name="visuToExport">VisuRegisteredObject to export</param>
        /// <param name="guidDataId">Data Id of the selected expression</param>
        /// <param name="xmlFile">XML description of the selected expression if it is up-to-date otherwise null.</param>
        /// <param name="stVarList">Variables used by the expression if an update is required otherwise null.</param>
        /// <param name="stExpressionList">Expression used by the expression if an update is required otherwise null.</param>
        /// <returns>Result of the said determination</returns>
        internal UpToDateResult IsUpToDate(VisuRegistrationObject visuToExport, Guid guidDataId, out byte[] xmlFile, out string stVarList, out string stExpressionList)
        {
            UpToDateResult result = UpToDateResult.NotFound;
            xmlFile = null;
            stVarList = null;
            stExpressionList = null;

            //read from DB
            string stLibraryId, stVisuObjectGuid;
            // The data id is written with the default Guid format, which is the same "D" format
            // used by the insert and update below.
            string stGuidDataId = guidDataId.ToString();
            GetSqlKeyFieldValuesForVarsTable(visuToExport, out stLibraryId, out stVisuObjectGuid);

            string sql = string.Format(SQL_SELECT_VARLIST, stLibraryId, stVisuObjectGuid);

            using (ISQLiteResultSet results = _conn.ExecuteSql(sql))
            {
                foreach (SQLiteResultRow row in results)
                {
                    // A matching data id returns only the XML. A mismatch returns the stored
                    // variables and expressions so the caller can reuse them when rebuilding.
                    if (row.GetValue(1).Equals(stGuidDataId))
                    {
                        result = UpToDateResult.UpToDate;
                        xmlFile = row.GetBlobValue(0);
                        break;
                    }
                    else result = UpToDateResult.UpdateRequired;
                    byte[] varList = row.GetBlobValue(2);
                    stVarList = Encoding.UTF8.GetString(varList);
                    byte[] stExpressions = row.GetBlobValue(3);
                    stExpressionList = Encoding.UTF8.GetString(stExpressions);
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Insert VisuRegObj in the database.
        /// </summary>
        /// <param name="visuToExport">VisuRegisteredObject to export</param>
        /// <param name="gdVisuMgr">Guid of the VisuMgr</param>
        /// <param name="xmlFile">XML description of the visu to insert.</param>
        /// <param name="lTimestamp">Timestamp of the visuObj.</param>
        internal void InsertVisualization(VisuRegistrationObject visuToExport, Guid gdVisuMgr, byte[] xmlFile, long lTimestamp)
        {
            string stLibraryId;
            string stVisuObjectGuid;
            string stVisuMgrGuid;
            GetSqlKeyFieldValuesForVisuTable(visuToExport, gdVisuMgr, out stLibraryId, out stVisuMgrGuid, out stVisuObjectGuid);

            string visSql = string.Format(SQL_INSERT_VISU, stLibraryId, stVisuObjectGuid, stVisuMgrGuid, lTimestamp);
            ISQLitePreparedStatement stmtVis = _conn.PrepareStatement(visSql);
            stmtVis.BindBlob(1, xmlFile, MyDestructor);
            stmtVis.Execute();
        }


        /// <summary>
        /// Updates the VisuRegObj in the database.
        /// </summary>
        /// <param name="visuToExport">VisuRegisteredObject to export</param>
        /// <param name="gdVisuMgr">Guid of the VisuMgr</param>
        /// <param name="xmlFile">XML description of the visu to update.</param>
        /// <param name="lTimestamp">timestamp of the visuObj.</param>
        internal void UpdateVisualization(VisuRegistrationObject visuToExport, Guid gdVisuMgr, byte[] xmlFile, long lTimestamp)
        {
            string stLibraryId;                                          
            string stVisuObjectGuid;
            string stVisuMgrGuid;
            GetSqlKeyFieldValuesForVisuTable(visuToExport, gdVisuMgr,out stLibraryId, out stVisuMgrGuid, out stVisuObjectGuid);

            string visSql =  string.Format( SQL_UPDATE_VISU, stLibraryId, stVisuObjectGuid, stVisuMgrGuid, lTimestamp);
            ISQLitePreparedStatement stmtVis = _conn.PrepareStatement(visSql);
            stmtVis.BindBlob(1, xmlFile, MyDestructor);
            stmtVis.Execute();
        }


        /// <summary>
        /// Insert VisuRegObj in the database.
        /// </summary>
        /// <param name="visuToExport">VisuRegisteredObject to export</param>
        /// <param name="xmlFile">XML description of the visu to insert.</param>
        /// <param name="guidDataId">Data Id of selected expression.</param>
        /// <param name="stVarList">VarList of the selected expression.</param>
        /// <param name="stExpressionList">Expressions used by selected expression.</param>
        internal void InsertVarList(VisuRegistrationObject visuToExport, byte[] xmlFile, Guid guidDataId, string stVarList, string stExpressionList)
        {
            //Set the parameters for the sql-variation of the table varlist.
            string stLibraryId;
            string stVisuObjectGuid;
            GetSqlKeyFieldValuesForVarsTable(visuToExport, out stLibraryId, out stVisuObjectGuid);

            //Convert to selected data to UTF8 byte arrays to allow storage as blobs (char / string can't be stored directly)
            byte[] varList = Encoding.UTF8.GetBytes(stVarList.ToCharArray());
            byte[] expressions = Encoding.UTF8.GetBytes(stExpressionList.ToCharArray());

            // The data id is formatted into the SQL text while the blobs are bound. Blob index 1
            // is the first "?", which is xmlfile.
            string varStmt = string.Format(SQL_INSERT_VARLIST, stLibraryId,  stVisuObjectGuid, guidDataId.ToString());

            ISQLitePreparedStatement stmtVars = _conn.PrepareStatement(varStmt);
            stmtVars.BindBlob(1, xmlFile, MyDestructor);
            stmtVars.BindBlob(2,varList, MyDestructor);
            stmtVars.BindBlob(3, expressions, MyDestructor);
            stmtVars.Execute();
        }


        /// <summary>
        /// Updates the VisuRegObj in the database.
        /// </summary>
        /// <param name="xmlFile">XML description of the visu to update.</param>
        /// <param name="stVarList">VarList of the selected expression.</param>
        /// <param name="stExpressionList">Expressions used by selected expression.</param>
        internal void UpdateVarList(VisuRegistrationObject visuToExport, byte[] xmlFile, Guid guidDataId, string stVarList, string stExpressionList)
        {
            //Set the parameters for the sql-variation of the table varlist.
            string stLibraryId;
            string stVisuObjectGuid;
            GetSqlKeyFieldValuesForVarsTable(visuToExport, out stLibraryId, out stVisuObjectGuid);

            //Convert to selected data to UTF8 byte arrays to allow storage as blobs (char / string can't be stored directly)
            byte[] varList = Encoding.UTF8.GetBytes(stVarList.ToCharArray());
            byte[] expressions = Encoding.UTF8.GetBytes(stExpressionList.ToCharArray());

            string varStmt = string.Format(SQL_UPDATE_VARLIST, stLibraryId, stVisuObjectGuid, guidDataId.ToString());

            ISQLitePreparedStatement stmtVars = _conn.PrepareStatement(varStmt);
			stmtVars.BindBlob(1, xmlFile, MyDestructor);
			stmtVars.BindBlob(2, varList, MyDestructor);
			stmtVars.BindBlob(3, expressions, MyDestructor);
			stmtVars.Execute();
        }

        /// <summary>
        /// Query for the version of the XmlFile.
        /// </summary>
        /// <returns>Result of the Query.</returns>
        internal UpToDateResult CheckVersion()
        {
            using (ISQLiteResultSet rs = _conn.ExecuteSql(SQL_SELECT_VERSION))
            {
                foreach(SQLiteResultRow row in rs)
                {                     
                    long lVersionDB = row.GetLongValue(0);
                    // A mismatch, or an empty version table, reports UpdateRequired, and this is
                    // the point at which callers are expected to invalidate everything.
                    if (VERSION != lVersionDB) { break; }

                    return UpToDateResult.UpToDate;
                }
            }
            return UpToDateResult.UpdateRequired;
        }

        /// <summary>
        /// Query for the style used by the current project.
        /// </summary>
        /// <param name="stCurrentStyle">Current used style of the project</param>
        /// <returns>Result of the Query.</returns>
        internal UpToDateResult CheckStyle(Guid gdVisuMgr, string stCurrentStyle)
        {
            UpToDateResult result = UpToDateResult.UpdateRequired;
            string styleCheck = SelectQueryForStyleByVisuMgr(gdVisuMgr);

            using (ISQLiteResultSet rs = _conn.ExecuteSql(styleCheck))
            {
                foreach(SQLiteResultRow row in rs)
                {
                    // This comparison is string equality on the stored style name, done through
                    // object.Equals. A missing row also means UpdateRequired.
                    if (!object.Equals(row.GetValue(0), stCurrentStyle)) 
                            break;                     
                    
                    result = UpToDateResult.UpToDate;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Writes the current used style of the project inside of the database.
        /// </summary>
        /// <param name="gdVisuMgr">VisuMgr guid</param>
        /// <param name="stStyle">UsedStyle</param>
        internal void WriteOrUpdateUsedStyle(Guid gdVisuMgr, string stStyle)
        {
            string insertStmtstr;
            //Insert
            if (!ContainsStyleByVisuMgr(gdVisuMgr)) { insertStmtstr = string.Format(SQL_INSERT_STYLE, Guid2String(gdVisuMgr), SqlEscape(stStyle)); }

            else //Update            
                insertStmtstr = string.Format(SQL_UPDATE_STYLE, SqlEscape(stStyle), Guid2String(gdVisuMgr));

            _conn.PrepareStatement(insertStmtstr).Execute();
        }

        /// <summary>
        /// Check if there is a style in the DB for a specific VisuMgr.
        /// </summary>
        /// <param name="gdVisuMgr">guid of visuMgr</param>
        /// <returns>Style exit for givenVisuMgr?</returns>
        private bool ContainsStyleByVisuMgr(Guid gdVisuMgr)
        {
            string selectQueryStr = SelectQueryForStyleByVisuMgr(gdVisuMgr);
            using (ISQLiteResultSet rs = _conn.ExecuteSql(selectQueryStr))
            {
                return rs.HasRows;
            }
        }

        /// <summary>
        /// Sets up the query for a visuMgr as Query string.
        /// </summary>
        /// <param name="gdVisuMgr">guid of visuMgr</param>
        /// <returns>query as string</returns>
        private string SelectQueryForStyleByVisuMgr(Guid gdVisuMgr)
        {
            return string.Format(SQL_SELECT_STYLEBYAPPGUID, Guid2String(gdVisuMgr));
        }
        #endregion SQL

        /// <summary>
        /// Doubles single quotes so that a text value can be placed inside an SQL string literal.
        /// </summary>
        private static string SqlEscape(string st)
        {
            // The value null passes through unchanged, and string.Format then writes it as an
            // empty value inside the quotes.
            return st == null ? null : st.Replace("'", "''");
        }

        /// <summary>
        /// Mapping GUID to string in the "D" format.
        /// </summary>
        /// <param name="gd">GUID</param>
        /// <returns>String of Guid</returns>
        private static string Guid2String(Guid gd)
        {
            return gd.ToString("D");
        }

        /// <summary>
        /// Helper method
        /// </summary>
        private void MyDestructor()
        {
        }

        #region IDisposable Members

        public void Dispose()
        {
            // Only the connection is closed. Prepared statements and result sets that were not
            // disposed are not tracked here.
            if (_conn != null) _conn.Close();
        }
        #endregion

    }
}
