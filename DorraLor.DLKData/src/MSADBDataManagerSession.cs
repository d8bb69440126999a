using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;

namespace DorraLor.DLKData
{
    /// <summary>
    /// One connection to the DLKit database, optionally inside a transaction. Folders added with
    /// AddFolderPath belong to the work of the transaction: a rollback deletes them.
    /// </summary>
    internal class MSADBDataManagerSession : IDLKitDataSourceSession, IDisposable
    {
        private readonly string _connectionString;
        private readonly bool _transaction;
        private readonly List<string> _folderPaths = new List<string>();
        private OleDbConnection _connection;
        private OleDbTransaction _oleDbTransaction;

        /// <summary>
        /// Stock state kept by BackupJobStock for the Restore methods of the same session.
        /// </summary>
        internal JobStockProductionFittingCollection StockFittings { get; set; }
        internal JobStockProductionProfileCollection StockProfiles { get; set; }

        internal MSADBDataManagerSession(string connectionString, bool transaction)
        {
            _connectionString = connectionString;
            _transaction = transaction;
        }

        public void Open()
        {
            _folderPaths.Clear();
            _connection = new OleDbConnection(_connectionString);
            _connection.Open();
            if (_transaction)
            {
                _oleDbTransaction = _connection.BeginTransaction();
            }
        }

        public OleDbCommand CreateCommand(string sql)
        {
            return new OleDbCommand(sql, _connection, _oleDbTransaction);
        }

        public void AddFolderPath(string path)
        {
            if (!_folderPaths.Contains(path))
            {
                _folderPaths.Add(path);
            }
        }

        /// <summary>
        /// Commits or rolls back the transaction, if any, and closes the connection. Closing an
        /// already closed session does nothing; Open may be called again afterwards.
        /// </summary>
        public void Close(bool toCommit)
        {
            if (_connection == null)
            {
                return;
            }
            try
            {
                if (_oleDbTransaction != null)
                {
                    if (toCommit)
                    {
                        _oleDbTransaction.Commit();
                    }
                    else
                    {
                        _oleDbTransaction.Rollback();
                        foreach (string path in _folderPaths)
                        {
                            if (Directory.Exists(path))
                            {
                                Directory.Delete(path, true);
                            }
                        }
                    }
                }
            }
            finally
            {
                _oleDbTransaction = null;
                _folderPaths.Clear();
                _connection.Dispose();
                _connection = null;
            }
        }

        /// <summary>
        /// A session left without Close(true) rolls back.
        /// </summary>
        public void Dispose()
        {
            Close(false);
        }
    }
}
