using System;
using System.Data.SQLite;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;

namespace PELTELOR.ElreVia.SQLite3
{
    /// <summary>
    /// This class provides additional information about the library
    /// which is accessed via this C# wrapper.
    /// </summary>
    [Obsolete("Not supported any more.")]
    public class SQLite
    {
        /// <summary>
        /// Retrieves the SQLite version number number of the library which is wrapped inside this assembly.
        /// </summary>
        [Obsolete("Not supported any more. Method will return a dummy value.")]
        static public Version GetVersion()
        {
            // No real version is reported. With every part at int.MaxValue, the result compares as
            // greater than or equal to any other Version.
            return new Version(int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue);
        }
    }

    /// <summary>
    /// SQLite connection.
    /// </summary>
    /// <remarks>When disposing instances of this class all internal resources will be
    /// disposed (possibly closing any opened objects) and after dispose neither further
    /// operations may be performed on this dispose object - nor on result sets or
    /// compiled SQL statements associated with it.</remarks>
    public class SQLiteConnection : IDisposable
    {
        private System.Data.SQLite.SQLiteConnection _underlyingConnection = null;
        private string _stConnectionString = string.Empty;

        /// <summary>
        /// Opens (creates) an SQLite database.
        /// </summary>
        /// <param name="stDbFile">Name of the database file.</param>
        public SQLiteConnection(string stDbFile)
        {
            if (stDbFile == null)
            {
                throw new ArgumentNullException("stDbFile");
            }

            // For example, "data.db" gives "Data Source=data.db;Version=3". The connection opens
            // inside the constructor, so any open error comes out of new SQLiteConnection(...).
            _stConnectionString = string.Format("Data Source={0};Version=3", stDbFile);
            _underlyingConnection = new System.Data.SQLite.SQLiteConnection(_stConnectionString);
            _underlyingConnection.Open();
        }

        /// <summary>
        /// Closes this SQLite database object. After this call, neither any
        /// compiled SQL statements obtained through this class nor any
        /// result sets obtained from this class may be accessed again.
        /// </summary>
        public void Close()
        {
            Dispose(false);
        }

        /// <summary>
        /// Executes an SQL statement against the database.
        /// </summary>
        /// <param name="stQuery">The statement to execute.</param>
        public ISQLiteResultSet ExecuteSql(string stQuery)
        {
            SQLiteCommand command = null;
            try
            {
                command = new SQLiteCommand(stQuery, _underlyingConnection);
                SQLiteDataReader reader = command.ExecuteReader();
                if (reader.HasRows)
                {
                    // The reader is handed over to the result set, which closes it when that set
                    // is disposed.
                    return new SQLiteResultSet(reader);
                }
                
                // A statement that yields no rows releases its reader here. The caller gets an
                // empty set that holds no state and whose Dispose does nothing.
                reader.Close();
                reader.Dispose();
                return new SQLiteEmptyResultSet();
            }
            finally
            {
                if (command != null)
                {
                    command.Dispose();
                }
            }
        }

        /// <summary>
        /// Prepares an SQL statement to be executed.
        /// </summary>
        /// <param name="stStatement">The statement to prepare.</param>
        public ISQLitePreparedStatement PrepareStatement(string stStatement)
        {
            // The returned statement holds the command; this connection keeps no reference to it.
            return new SQLitePreparedStatement(
                new SQLiteCommand(stStatement, _underlyingConnection)
                );
        }

        /// <summary>
        /// Executes a sequence of SQL statements against the database.
        /// If one statement fails the execution gets rolled back.
        /// </summary>
        public void ExecuteBatch(string stQuery)
        {
            // Null or empty text runs nothing and opens no transaction.
            if (string.IsNullOrEmpty(stQuery))
            {
                return;
            }
            // One command serves the whole batch; only its CommandText changes per statement.
            using (SQLiteCommand command = new SQLiteCommand(_underlyingConnection))
            {
                // Every ';' ends a statement, whether or not it sits inside quotes, so a ';'
                // inside a string literal splits that statement in two. Text ending in ';' leaves
                // an empty last piece, which is still passed to ExecuteNonQuery.
                string[] split = stQuery.Split(new char[] {';'});

                // The transaction is opened with SQL text on this same connection, and the empty
                // result set returned for it is disposed at once. BEGIN runs outside the try, so
                // if it fails nothing is rolled back.
                this.ExecuteSql("BEGIN TRANSACTION;").Dispose();
                bool bRollback = false;
                try
                {
                    foreach (string stStatement in split)
                    {
                        command.CommandText = stStatement;
                        // EmbeddeSQL Performance Guide teaches to call BeginTransaction before a commit statement. But we have to be transaction based at any time.
                        bRollback = true;
                        command.ExecuteNonQuery();
                    }
                    // Cleared before END TRANSACTION, so a failing commit is rethrown without an
                    // attempt to roll back.
                    bRollback = false;
                    this.ExecuteSql("END TRANSACTION;").Dispose();
                }
                catch
                {
                    // A rollback is issued only when a statement inside the loop failed. The
                    // original exception is rethrown in every case.
                    if(bRollback) this.ExecuteSql("ROLLBACK TRANSACTION;").Dispose();
                    throw;
                }

            }
        }

        #region IDisposable Members

        /// <summary>
        /// Disposes all internal resources.
        /// </summary>
        /// <remarks>During dispose any further access to any methods and properties of this instance,
        /// any result sets obtained via <c>ExecuteSql()</c> and any compiled SQL statements
        /// obtained via <c>PrepareStatement()</c> will cause an <c>ObjectDisposedException</c>.</remarks>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool bDisposing)
        {
            _underlyingConnection.Close();
            _underlyingConnection.Dispose();
        }
        #endregion
    }

    /// <summary>
    /// SQLite result set.
    /// </summary>
    internal class SQLiteEmptyResultSet : ISQLiteResultSet, IEnumerator<SQLiteResultRow>
    {

        /// <summary>
        /// The number of columns in this result set.
        /// </summary>
        public int ColumnCount 
        { 
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Gets the name of the specified column.
        /// </summary>
        /// <param name="nColumnIndex">Index of the column.</param>
        public string GetColumnName(int nColumnIndex)
        {
            // A set without columns has no valid index, so every value throws. Negative values get
            // their own message.
            if (nColumnIndex < 0) 
            {
                throw new ArgumentOutOfRangeException("nColumnIndex",
                    "Value must not be negative.");
            }
            throw new ArgumentOutOfRangeException("nColumnIndex",
                "Value exceeded the column count.");
        }

        /// <summary>
        /// <c>True</c> if and only if this result set contains at least one row.
        /// </summary>
        public bool HasRows 
        {
            get
            {
                return false;
            }
        }

        #region IEnumerable<SQLiteResultRow> Members

        /// <summary>
        /// Enumerates all rows in this result set.
        /// </summary>
        /// <remarks>Only one enumeration may be active at any time. The client must not call this method a second
        /// time unless all prior retrieved enumerators have been disposed.</remarks>
        public IEnumerator<SQLiteResultRow> GetEnumerator()
        {
            // The empty set is its own enumerator. It holds no state, so it can be handed out any
            // number of times.
            return this;
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion
 
        #region IEnumerator<SQLiteResultRow> Members

        /// <summary>
        /// Retrieves the current result row.
        /// </summary>
        /// <remarks>This property must only be queried after <c>MoveNext()</c> has returned <c>true</c>.</remarks>
        public SQLiteResultRow Current
        {
            get
            {
                // This set never has a row, so Current always throws.
                throw new InvalidOperationException("After last row");
            }
        }

        #endregion

        #region IEnumerator Members

        object System.Collections.IEnumerator.Current
        {
            get
            {
                return this.Current;
            }
        }

        /// <summary>
        /// Moves to the next result row.
        /// </summary>
        /// <returns><c>True</c> if and only if exiting rows are available.</returns>
        public bool MoveNext()
        {
            return false;
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        public void Reset()
        {
            throw new InvalidOperationException(
                "Method Reset is not supported");
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public void Dispose()
        {   
        }

        #endregion
   }

    /// <summary>
    /// SQLite result set.
    /// </summary>
    internal class SQLiteResultSet : ISQLiteResultSet, IEnumerator<SQLiteResultRow>
    {
        private SQLiteDataReader _reader = null;
        private int _nColumnCount = -1;

        private int _nCurrentRow = -1;
        private bool _bFinished = false;
        private bool _bEnumerating = false;
        private static int nDebugCounter;
        /// <summary>
        /// Each instance takes the next value of a shared counter, so instances are numbered 1, 2,
        /// 3 and so on in creation order and can be told apart while debugging.
        /// </summary>
        private int __nDebugId = nDebugCounter = nDebugCounter + 1;
        
        internal SQLiteResultSet(SQLiteDataReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }
            _reader = reader;
            try
            {
                // Reads the first row ahead, so HasRows can be answered before enumeration starts.
                // Any error from that read disposes the reader before it is rethrown.
                Step();
            }
            catch
            {
                Dispose();
                throw;
            }
            // Step has moved the counter to 0, or set _bFinished when there was no row. Putting it
            // back to -1 makes the first MoveNext hand out the row already read instead of
            // skipping it.
            _nCurrentRow = -1;
        }

        ~SQLiteResultSet()
        {
            Dispose(false);
        }

        /// <summary>
        /// The number of columns in this result set.
        /// </summary>
        public int ColumnCount { 
            get 
            {
                if (_reader == null)
                {
                    throw new ObjectDisposedException(this.GetType().Name);
                }
                // -1 marks the count as not yet read. It is fetched from the reader once and then
                // cached.
                if (_nColumnCount < 0)
                {
                    _nColumnCount = _reader.FieldCount;
                }
                return _nColumnCount;
            }
        }

        /// <summary>
        /// Gets the name of the specified column.
        /// </summary>
        /// <param name="nColumnIndex">Index of the column.</param>
        public string GetColumnName(int nColumnIndex)
        {
            if (_reader == null)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
            CheckColumnIndex(nColumnIndex);
            return _reader.GetName(nColumnIndex);
        }

        /// <summary>
        /// <c>True</c> if and only if this result set contains at least one row.
        /// </summary>
        public bool HasRows 
        {
            get 
            { 
                // True while the look-ahead read found a row, or once a row has been handed out.
                // With a query that returns nothing, the constructor's read sets _bFinished and
                // the counter goes back to -1, giving false.
                return _bFinished == false || _nCurrentRow >= 0;
            }
        }

        #region IEnumerable<SQLiteResultRow> Members

        /// <summary>
        /// Enumerates all rows in this result set.
        /// </summary>
        /// <remarks>Only one enumeration may be active at any time. The client must not call this method a second
        /// time unless all prior retrieved enumerators have been disposed.</remarks>
        public IEnumerator<SQLiteResultRow> GetEnumerator()
        {
            return InternalGetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return InternalGetEnumerator();
        }

        #endregion
 
        #region IEnumerator<SQLiteResultRow> Members

        /// <summary>
        /// Retrieves the current result row.
        /// </summary>
        /// <remarks>This property must only be queried after <c>MoveNext()</c> has returned <c>true</c>.</remarks>
        public SQLiteResultRow Current
        {
            get
            {
                if (_reader == null)
                {
                    throw new ObjectDisposedException(this.GetType().Name);
                }
                // The counter is -1 before the first MoveNext, and _bFinished is set after the
                // last one. Both cases throw rather than return a row.
                if (_nCurrentRow < 0)
                {
                    throw new InvalidOperationException(
                        "Before first row - call MoveNext() before accessing Current");
                }
                if (_bFinished)
                {
                    throw new InvalidOperationException("After last row");
                }

                // Every read of Current creates a new row object. Each one stays valid only while
                // the counter keeps its number.
                return new SQLiteResultRow(this, _nCurrentRow);
            }
        }

        #endregion

        #region IEnumerator Members

        object System.Collections.IEnumerator.Current
        {
            get
            {
                return this.Current;
            }
        }

        /// <summary>
        /// Moves to the next result row.
        /// </summary>
        /// <returns><c>True</c> if and only if exiting rows are available.</returns>
        public bool MoveNext()
        {
            if (_reader == null)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }

            if (_bFinished) 
            {
                return false;
            }
            if (_nCurrentRow == -1)
            {
                // The constructor has already read the first row, so the first call only publishes
                // row 0 and does not touch the reader.
                _nCurrentRow = 0;
                return true;
            }
            return Step();
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        public void Reset()
        {
            throw new InvalidOperationException(
                "The reset method is not supported by this enumerator");
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        internal int CurrentRow
        {
            get { return _nCurrentRow; }
        }

        internal void CheckColumnIndex(int nColumnIndex)
        {
            if (nColumnIndex < 0) 
            {
                throw new ArgumentOutOfRangeException("nColumnIndex",
                    "Value must not be negative.");
            }
            // Valid indexes run from 0 to ColumnCount - 1, so with 3 columns the value 3 is
            // rejected. ColumnCount itself throws ObjectDisposedException when no reader is held.
            if (nColumnIndex >= ColumnCount)
            {
                throw new ArgumentOutOfRangeException("nColumnIndex",
                    "Value exceeded the column count.");
            }
        }

        internal SQLiteDataReader Reader
        {
            get
            {
                if (_reader == null)
                {
                    throw new ObjectDisposedException(this.GetType().Name);
                }
                return _reader;
            }
        }

        private bool Step()
        {
            Debug.Assert(Reader != null);
                // Retrieving a reader always sets this to something valid or throws OODEE.
            if (Reader.Read())
            {
                // Each successful read gives the row a new number, and SQLiteResultRow compares
                // its stored number against it. For example, a row taken at 0 is rejected once
                // MoveNext has moved the counter to 1.
                _nCurrentRow++;
                return true;
            }
            // The counter advances even when no row is left. A SQLiteResultRow made for the last
            // row then no longer matches CurrentRow and is rejected like any earlier row.
            _nCurrentRow++;
            _bFinished = true;
            return false;
        }
        private IEnumerator<SQLiteResultRow> InternalGetEnumerator()
        {
            if (_bEnumerating)
            {
                throw new InvalidOperationException(
                    "GetEnumerator must not be called more then once on instances of this class");
            }
            if (Reader == null)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
            _bEnumerating = true;
            // The set is its own enumerator, so all enumerators would share one reader position.
            // _bEnumerating is never cleared, so only the first call succeeds for the life of the
            // instance.
            return this;
        }

        private void Dispose(bool bDisposing)
        {
            if (Reader != null)
            {
                Reader.Close();
                Reader.Dispose();
            }
        }
    }

    /// <summary>
    /// Contains a row of an SQLiteResultSet.
    /// </summary>
    /// <remarks>The contained data is only valid as long as the corresponding <c>SQLiteResultSet</c>
    /// has not moved to the next row (will be invalidated by <c>MoveNext()</c>). The contained data
    /// is invalid afterwards and accessing it will result in an <c>InvalidOperation</c>.</remarks>
    public class SQLiteResultRow
    {
        private readonly SQLiteResultSet        _resultSet;
        private readonly int                    _nRow;

        internal SQLiteResultRow(SQLiteResultSet owner, int nRow)
        {
            _resultSet = owner;
            _nRow = nRow;
        }

        /// <summary>
        /// Retrieves the value of the specified column.
        /// </summary>
        /// <param name="nColumnIndex">Index (zero based) of the column to retrieve.</param>
        public string GetValue(int nColumnIndex)
        {
            // A row is readable only while the result set still stands on it. After MoveNext the
            // numbers differ and the reader holds another row's data.
            if (_resultSet.CurrentRow != _nRow)
            {
                throw new InvalidOperationException(
                    "The row has been invalidated (probably by a call to MoveNext() on the associated SQLiteResultSet).");
            }
            _resultSet.CheckColumnIndex(nColumnIndex);
            // ADO.NET readers return DBNull.Value for SQL NULL, and its ToString is an empty
            // string, so a NULL column reads as "".
            object o = _resultSet.Reader.GetValue(nColumnIndex);
            return o == null ? null : o.ToString();
        }

        /// <summary>
        /// Retrieves the BLOB value of the specified column.
        /// </summary>
        /// <param name="nColumnIndex">Index (zero based) of the column to retrieve.</param>
        public byte[] GetBlobValue(int nColumnIndex)
        {
            if (_resultSet.CurrentRow != _nRow)
            {
                throw new InvalidOperationException(
                    "The row has been invalidated (probably by a call to MoveNext() on the associated SQLiteResultSet).");
            }
            _resultSet.CheckColumnIndex(nColumnIndex);
            // A NULL column yields an empty array, never null, so callers cannot tell NULL from a
            // zero-length blob.
            if (_resultSet.Reader.IsDBNull(nColumnIndex))
            {
                return new byte[0];
            }
            // The blob is copied in 2048-byte chunks until GetBytes returns 0. A 5000-byte value
            // takes reads of 2048, 2048 and 904 bytes at offsets 0, 2048 and 4096.
            byte[] rgBuffer = new byte[2048];
            long length;
            long lOffset = 0;
            using (MemoryStream ms = new MemoryStream())
            {
                while ((length = _resultSet.Reader.GetBytes(nColumnIndex, lOffset, rgBuffer, 0, rgBuffer.Length)) > 0)
                {
                    ms.Write(rgBuffer, 0, (int)length);
                    lOffset += length;
                }
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Gets the long integer value.
        /// </summary>
        /// <param name="nColumnIndex">Index (zero based) of the column to retrieve.</param>
        public long GetLongValue(int nColumnIndex)
        {
            if (_resultSet.CurrentRow != _nRow)
            {
                throw new InvalidOperationException(
                    "The row has been invalidated (probably by a call to MoveNext() on the associated SQLiteResultSet).");
            }
            _resultSet.CheckColumnIndex(nColumnIndex);
            return _resultSet.Reader.GetInt64(nColumnIndex);
        }
    }

    /// <summary>
    /// A compiled (prepared) SQL statement.
    /// </summary>
    internal class SQLitePreparedStatement : ISQLitePreparedStatement
    {
        private SQLiteCommand _command;

        internal SQLitePreparedStatement(SQLiteCommand command)
        {
            Debug.Assert(command != null);
            _command = command;
        }

        #region ISQLitePreparedStatement Members

        /// <summary>
        /// Binds a blob to the specified index of a prepared SQL statement.
        /// </summary>
        /// <param name="iIndex">The index of the blob to set.</param>
        /// <param name="data">The data to bind to the SQL statement.</param>
        /// <param name="destructor">Not supported</param>
        /// <remarks>
        /// SQL Statements will be cached in the SQLite library. To optimize performance of
        /// statements which have to be executed repeatedly they can be "compiled" (prepared)
        /// before first execution. A statement might contain BLOB values (image files, etc.) at
        /// a fixed position. An application might repeatedly execute an SQL statement with
        /// the BLOB value being changed for each execution. By using the <c>BindBlob</c> function
        /// a BLOB value can be bound and the underlying SQL statement does need not to be
        /// identical (but still needs to be syntactically valid).        /// </remarks>
        public void BindBlob(int iIndex, byte[] data, Destructor destructor)
        {
            SQLiteParameter param =
                new SQLiteParameter(DbType.Binary, iIndex.ToString());
            param.Value = data;
            _command.Parameters.Add(param);
        }

        /// <summary>
        /// Executes a compiled SQL statement.
        /// </summary>
        public int Execute()
        {
            int nResult = _command.ExecuteNonQuery();

            _command.Dispose();

            return nResult;
        }
        #endregion
    }

    /// <summary>
    /// Callback function which will be called when the data bound to a prepared SQL statement
    /// is to be deleted.
    /// </summary>
    public delegate void Destructor();

    /// <summary>
    /// Result value of an SQLite action.
    /// </summary>
    public abstract class SQLiteResult
    {
        // Successful action.
        /// <summary>
        /// Action succeeded.
        /// </summary>
        public const int Ok = 0;

        //
        // Error code constants
        //
        /// <summary>
        /// Unspecified error.
        /// </summary>
        public const int Error = 1;	/* SQL error or missing database */
        /// <summary>
        /// Lower level error detected.
        /// </summary>
        public const int Internal = 2;	/* An internal logic error in SQLite */
        /// <summary>
        /// Disk or database access denied.
        /// </summary>
        public const int Perm = 3;	/* Access permission denied */
        /// <summary>
        /// Aborted by callback
        /// </summary>
        public const int Abort = 4;	/* Callback routine requested an abort */
        /// <summary>
        /// Database locked.
        /// </summary>
        public const int Busy = 5;	/* The database file is locked */
        /// <summary>
        /// Database locked.
        /// </summary>
        public const int Locked = 6;	/* A table in the database is locked */
        /// <summary>
        /// A malloc() failed.
        /// </summary>
        public const int NoMem = 7;	/* A malloc() failed */
        /// <summary>
        /// Attempt to write a read-only database.
        /// </summary>
        public const int ReadOnly = 8;	/* Attempt to write a readonly database */
        /// <summary>
        /// Operation terminated by sqlite_interrupt().
        /// </summary>
        public const int Interrupt = 9; /* Operation terminated by sqlite_interrupt() */
        /// <summary>
        /// Some kind of disk I/O error occurred.
        /// </summary>
        public const int Ioerr = 10;   /* Some kind of disk I/O error occurred */
        /// <summary>
        /// The database disk image is malformed.
        /// </summary>
        public const int Corrupt = 11;	/* The database disk image is malformed */
        /// <summary>
        /// (Internal Only) Table or record not found.
        /// </summary>
        public const int NotFound = 12;	/* (Internal Only) Table or record not found */
        /// <summary>
        /// Insertion failed because database is full.
        /// </summary>
        public const int Full = 13;	/* Insertion failed because database is full */
        /// <summary>
        /// Unable to open the database file.
        /// </summary>
        public const int CantOpen = 14;	/* Unable to open the database file */
        /// <summary>
        /// Database lock protocol error.
        /// </summary>
        public const int Protocol = 15;	/* Database lock protocol error */
        /// <summary>
        /// (Internal Only) Database table is empty.
        /// </summary>
        public const int Empty = 16;	/* (Internal Only) Database table is empty */
        /// <summary>
        /// The database schema changed.
        /// </summary>
        public const int Schema = 17;	/* The database schema changed */
        /// <summary>
        /// Too much data for one table row.
        /// </summary>
        public const int TooBig = 18;	/* Too much data for one table row */
        /// <summary>
        /// Abort due to constraint violation.
        /// </summary>
        public const int Constraint = 19;/* Abort due to constraint violation */
        /// <summary>
        /// Data type mismatch.
        /// </summary>
        public const int Mismatch = 20;	/* Data type mismatch */
        /// <summary>
        /// Library used incorrectly.
        /// </summary>
        public const int Misuse = 21;	/* Library used incorrectly */
        /// <summary>
        /// Uses OS featurs not supported on host.
        /// </summary>
        public const int Nolfs = 22;	/* Uses OS features not supported on host */
        /// <summary>
        /// Authorization denied.
        /// </summary>
        public const int Auth = 23;	/* Authorization denied */
        /// <summary>
        /// Auxiliary database format error.
        /// </summary>
        public const int Format = 24;   /* Auxiliary database format error */
        /// <summary>
        /// Bind error.
        /// </summary>
        public const int Range = 25;    /* Index out of range */
        /// <summary>
        /// File opened that is not a database file.
        /// </summary>
        public const int NotADb = 26;    /* File opened that is not a database file */
        /// <summary>
        /// sqlite_step() has another row ready.
        /// </summary>
        public const int Row = 100;     /* sqlite_step() has another row ready */
        /// <summary>
        /// SQL statement execution has completed.
        /// </summary>
        public const int Done = 101;     /* sqlite_step() has finished executing */
    }

    /// <summary>
    /// SQLite interface definition.
    /// </summary>
    public interface ISQLiteResultSet : IEnumerable<SQLiteResultRow>, IDisposable
    {
        /// <summary>
        /// The number of columns in this result set.
        /// </summary>
        int ColumnCount {get;}

        /// <summary>
        /// Gets the name of the specified column.
        /// </summary>
        /// <param name="nColumnIndex">Index of the column.</param>
        string GetColumnName(int nColumnIndex);

        /// <summary>
        /// <c>True</c> if and only if this result set contains at least one row.
        /// </summary>
        bool HasRows {get;}
    }

    /// <summary>
    /// SQL statment interface definition.
    /// </summary>
    public interface ISQLitePreparedStatement
    {
        /// <summary>
        /// Binds a blob to the specified index of a prepared SQL statement.
        /// </summary>
        /// <param name="iIndex">The index of the blob to set.</param>
        /// <param name="data">The data to bind to the SQL statement.</param>
        /// <param name="destructor">Not supported</param>
        void BindBlob(int iIndex, byte[] data, Destructor destructor);
        
        /// <summary>
        /// Executes a compiled SQL statement.
        /// </summary>
        int Execute();
    }


    /// <summary>
    /// Replacement for <c>SQLiteException</c>.
    /// </summary>
    [Obsolete("Is not used any more since upgrade to System.Data.SQLite")]
    public class SQLiteException : DbException
    {
        internal static SQLiteException Create(int nErrorId)
        {
            return Create(nErrorId, IntPtr.Zero);
        }

        internal static SQLiteException Create(int nErrorId, IntPtr ipDbHandleForErrorMessage)
        {
            string stMessage = nErrorId.ToString();
            // Busy (5) and Locked (6) become SQLiteLockedException, which can be caught
            // separately; every other code gives a plain SQLiteException. The message is only the
            // code as text, for example "5".
            if (nErrorId == SQLiteResult.Busy || nErrorId == SQLiteResult.Locked)
            {
                return new SQLiteLockedException(stMessage, nErrorId);
            }

            return new SQLiteException(stMessage, nErrorId);
        }

        internal SQLiteException(string stMessage, int nErrorId)
            : base(stMessage, nErrorId)
        {
        }
    }

    /// <summary>
    /// Replacement for <c>SQLiteLockedException</c>
    /// </summary>
    [Obsolete("Is not used any more since upgrade to System.Data.SQLite")]
    public class SQLiteLockedException : SQLiteException
    {
        internal SQLiteLockedException(string stMessage, int nErrorId)
            : base(stMessage, nErrorId)
        {
        }
    }
}
