/*
 * Wraps one database transaction for either SQLite or SQL Server, picking the backend from the
 * global ParamInfo.DB_TYPE: "1" means SQLite, and any other value means SQL Server. The
 * constructor begins the transaction on the GPConnection's underlying connection. Commit,
 * Rollback, getTransaction and Dispose each re-read DB_TYPE to act on the matching field, so that
 * setting must stay unchanged for the object's lifetime.
 */
using System;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;
using System.Data.SQLite;
using System.Data.SqlClient;
namespace TortaVo.Common.Function
{
    using System; using TortaVo.Common.Function;
    using System.Data.SQLite;
    using System.Data.SqlClient;
    using TortaVo.Common.Controls;
    public class GPTransaction : IDisposable
    {
        private SQLiteTransaction sqliteTransaction = null;
        private SqlTransaction msTransaction = null;

        /// <summary>
        /// Casts con to GPConnection and its connection to the backend type, so a mismatch throws
        /// InvalidCastException.
        /// </summary>
        public GPTransaction(object con)
        {
            if (ParamInfo.DB_TYPE == "1")
            {
                sqliteTransaction = ((SQLiteConnection)((GPConnection)con).getConnection()).BeginTransaction();
            }
            else
            {
                msTransaction = ((SqlConnection)((GPConnection)con).getConnection()).BeginTransaction();
            }
        }

        /// <summary>
        /// Nulls the field after disposing it, so a later Commit or Rollback call throws
        /// NullReferenceException.
        /// </summary>
        public void Dispose()
        {
            if (ParamInfo.DB_TYPE == "1")
            {
                sqliteTransaction.Dispose();
                sqliteTransaction = null;
            }
            else
            {
                msTransaction.Dispose();
                msTransaction = null;
            }
        }

        public object getTransaction()
        {
            if (ParamInfo.DB_TYPE == "1")
            {
                return sqliteTransaction;
            }
            else
            {
                 return msTransaction;
            }
           
        }
        public void Commit()
        {
            if (ParamInfo.DB_TYPE == "1")
            {
                sqliteTransaction.Commit();
            }
            else
            {
                msTransaction.Commit();
            }
        }
        public void Rollback()
        {
            if (ParamInfo.DB_TYPE == "1")
            {
                sqliteTransaction.Rollback();
            }
            else
            {
                msTransaction.Rollback();
            }
        }
    }
}
