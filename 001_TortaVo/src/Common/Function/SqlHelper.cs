using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SQLite;
using System.IO;
using System.Windows.Forms;

namespace TortaVo.Common.Function
{
    /// <summary>
    /// 数据访问帮助类：ParamInfo.DB_TYPE 为 "1" 时用 SQLite，否则用 SQL Server。
    /// </summary>
    public class SqlHelper
    {
        // 本地数据库文件，启动时若不存在则由 Record.sql 创建
        public static readonly string DB_FILE = Path.Combine(Application.StartupPath, "Record.db");
        // 数据库连接字符串（唯一一处，测试可指向临时数据库）
        public static string strCon = "data source=" + DB_FILE;

        static SqlHelper()
        {
            // SQLite 没有 CHARINDEX，为给定的 SQL 补上
            SQLiteFunction.RegisterFunction(typeof(CharIndex));
        }

        /// <summary>
        /// 创建一个未打开的 SQLite 连接
        /// </summary>
        public static SQLiteConnection GetConnection()
        {
            return new SQLiteConnection(strCon);
        }

        /// <summary>
        /// 按 DB_TYPE 创建并打开连接
        /// </summary>
        public static DbConnection OpenConnection()
        {
            DbConnection conn;
            if (ParamInfo.DB_TYPE == "1")
            {
                conn = GetConnection();
            }
            else
            {
                conn = new SqlConnection(strCon);
            }
            conn.Open();
            return conn;
        }

        #region 不带事务
        public static int ExecuteNonQuery(string cmdText, params GPParameter[] commandParameters)
        {
            using (DbConnection conn = OpenConnection())
            {
                return PrepareCommand(conn, null, cmdText, commandParameters).ExecuteNonQuery();
            }
        }

        public static object ExecuteScalar(string cmdText)
        {
            using (DbConnection conn = OpenConnection())
            {
                return PrepareCommand(conn, null, cmdText, null).ExecuteScalar();
            }
        }

        public static object ExecuteScalar(string cmdText, params GPParameter[] commandParameters)
        {
            using (DbConnection conn = OpenConnection())
            {
                return PrepareCommand(conn, null, cmdText, commandParameters).ExecuteScalar();
            }
        }

        public static DataTable ExecuteTables(string cmdText)
        {
            using (DbConnection conn = OpenConnection())
            {
                return Fill(PrepareCommand(conn, null, cmdText, null));
            }
        }

        public static object ExecuteScalar(CommandType cmdType, string cmdText)
        {
            return ExecuteScalar(cmdText);
        }

        public static DataTable ExecuteTables(CommandType cmdType, string cmdText)
        {
            return ExecuteTables(cmdText);
        }
        #endregion

        #region 带事务
        public static int ExecuteNonQuery(GPTransaction trans, string cmdText, params GPParameter[] commandParameters)
        {
            DbTransaction tran = (DbTransaction)trans.getTransaction();
            return PrepareCommand(tran.Connection, tran, cmdText, commandParameters).ExecuteNonQuery();
        }
        #endregion

        #region SQLite 专用
        public static int ExecuteNonQuery(CommandType cmdType, string cmdText, params SQLiteParameter[] commandParameters)
        {
            using (SQLiteConnection conn = GetConnection())
            {
                conn.Open();
                return PrepareCommand(conn, null, cmdType, cmdText, commandParameters).ExecuteNonQuery();
            }
        }

        public static int ExecuteNonQuery(SQLiteTransaction trans, CommandType cmdType, string cmdText, params SQLiteParameter[] commandParameters)
        {
            return PrepareCommand(trans.Connection, trans, cmdType, cmdText, commandParameters).ExecuteNonQuery();
        }

        public static object ExecuteScalar(CommandType cmdType, string cmdText, params SQLiteParameter[] commandParameters)
        {
            using (SQLiteConnection conn = GetConnection())
            {
                conn.Open();
                return PrepareCommand(conn, null, cmdType, cmdText, commandParameters).ExecuteScalar();
            }
        }

        private static SQLiteCommand PrepareCommand(SQLiteConnection conn, SQLiteTransaction trans, CommandType cmdType, string cmdText, SQLiteParameter[] commandParameters)
        {
            SQLiteCommand cmd = new SQLiteCommand(cmdText, conn, trans);
            cmd.CommandType = cmdType;
            cmd.Parameters.AddRange(commandParameters);
            return cmd;
        }
        #endregion

        /// <summary>
        /// 准备命令：参数按当前数据库重新生成，同一参数对象可用于多条命令
        /// </summary>
        private static DbCommand PrepareCommand(DbConnection conn, DbTransaction trans, string cmdText, GPParameter[] cmdParms)
        {
            DbCommand cmd = conn.CreateCommand();
            cmd.CommandText = cmdText;
            cmd.Transaction = trans;
            if (cmdParms != null)
            {
                foreach (GPParameter parm in cmdParms)
                {
                    DbParameter p = cmd.CreateParameter();
                    p.ParameterName = parm.ParameterName;
                    p.Value = parm.Value ?? DBNull.Value;
                    cmd.Parameters.Add(p);
                }
            }
            return cmd;
        }

        private static DataTable Fill(DbCommand cmd)
        {
            DataTable dt = new DataTable();
            DbDataAdapter adapter = cmd is SQLiteCommand ? (DbDataAdapter)new SQLiteDataAdapter((SQLiteCommand)cmd) : new SqlDataAdapter((SqlCommand)cmd);
            adapter.Fill(dt);
            return dt;
        }

        /// <summary>
        /// CHARINDEX(查找串, 被查串)：从 1 起的位置，找不到为 0
        /// </summary>
        [SQLiteFunction(Name = "CHARINDEX", Arguments = 2, FuncType = FunctionType.Scalar)]
        private class CharIndex : SQLiteFunction
        {
            public override object Invoke(object[] args)
            {
                return Convert.ToString(args[1]).IndexOf(Convert.ToString(args[0]), StringComparison.Ordinal) + 1;
            }
        }
    }
}
