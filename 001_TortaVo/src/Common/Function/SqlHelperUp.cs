/*
 * Runs SQL against local SQLite files and returns affected-row counts, readers, DataTables or
 * scalar values. Most helpers open a fresh connection to record_.db under the WinForms startup
 * path. Other overloads use a caller's connection or transaction. Parameterised calls go through
 * PrepareCommand, which opens the connection, binds the command and adds each GPParameter; the
 * caller then clears the parameters after execution. A synchronized hashtable lets callers store
 * parameter arrays under a string key and get cloned copies back. MoveBaseInfo replaces six tables
 * in MenuData.db with rows from record.db, and both it and MoveFileVacuum then run VACUUM on
 * MenuData.db.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Collections;
using System.Collections.Generic;

namespace TortaVo.Common.Function
{
    /// <summary>
    /// SQLite数据访问帮助类
    /// 提供在数据访问程序中常用的数据库任务的实用方法。
    /// </summary>
    public class SqlHelperUp
    {

        //本地数据库文件的连接字符串

        public readonly static string strCon = "data source=" + System.Windows.Forms.Application.StartupPath + "\\record_.db";

        // 对可能的参数缓存的哈希表    
        private static Hashtable parmCache = Hashtable.Synchronized(new Hashtable());

        /// <summary>
        /// 创建一个SQLConnection对象实例
        /// </summary>
        /// <returns>SQLConnection对象实例</returns>
        public static SQLiteConnection GetConnection()
        {
            // The connection is returned unopened; the caller must open, close and dispose it.
            return new SQLiteConnection(SqlHelperUp.strCon);
        }

        /// <summary>
        /// 执行SQL语句，返回影响的记录数
        /// </summary>
        /// <example>
        ///  int result = ExecuteNonQuery(CommandType.Text, "delete from TBUnit");
        /// </example>
        /// <param name="cmdType">SQL命令类型(存储过程, 文本, 等等)</param>
        /// <param name="cmdText">存储过程名称或者SQL语句</param>
        /// <param name="commandParameters">执行命令所用参数的集合</param>
        /// <returns>执行命令所影响的行数</returns>
        public static int ExecuteNonQuery(CommandType cmdType, string cmdText, params GPParameter[] commandParameters)
        {
            // The command is created outside the using block, so only the connection is disposed
            // when the method returns.
            SQLiteCommand cmd = new SQLiteCommand();
            using (SQLiteConnection conn = new SQLiteConnection(SqlHelperUp.strCon))
            {

                // PrepareCommand opens the new connection, attaches the command to it and adds the
                // parameters, so the command is ready to run straight away.
                PrepareCommand(cmd, conn, null, cmdType, cmdText, commandParameters);
                int val = cmd.ExecuteNonQuery();
                // Detaches the caller's parameter objects from this command after it has run.
                cmd.Parameters.Clear();
                return val;

            }

        }
        /// <summary>
        /// 执行SQL语句，返回影响的记录数
        /// </summary>
        /// <example>
        ///  int result = ExecuteNonQuery(CommandType.Text, "delete from TBUnit");
        /// </example>
        /// <param name="cmdType">SQL命令类型(存储过程, 文本, 等等)</param>
        /// <param name="cmdText">存储过程名称或者SQL语句</param>
        /// <returns>执行命令所影响的行数</returns>
        public static int ExecuteNonQuery(CommandType cmdType, string cmdText)
        {
            // The connection is disposed, and so closed, when the block exits, even if
            // ExecuteNonQuery throws.
            using (SQLiteConnection conn = new SQLiteConnection(SqlHelperUp.strCon))
            {
                if (conn.State != ConnectionState.Open)
                    conn.Open();
                // The compiler picks this overload when no parameters are passed, because a call
                // without a params array is the better match.
                SQLiteCommand cmd = new SQLiteCommand(cmdText, conn);
                cmd.CommandType = cmdType;
                int val = cmd.ExecuteNonQuery();
                return val;
            }

        }
        /// <summary>
        /// 执行SQL语句，返回影响的记录数
        /// </summary>
        /// <example>
        ///  int result = ExecuteNonQuery(conn, CommandType.Text, "delete from TBUnit");
        /// </example>
        /// <param name="connection">一个现有的数据库连接</param>
        /// <param name="cmdType">SQL命令类型(存储过程, 文本, 等等)</param>
        /// <param name="cmdText">存储过程名称或者SQL语句</param>
        /// <param name="commandParameters">执行命令所用参数的集合</param>
        /// <returns>执行命令所影响的行数</returns>
        public static int ExecuteNonQuery(SQLiteConnection connection, CommandType cmdType, string cmdText, params GPParameter[] commandParameters)
        {
            SQLiteCommand cmd = new SQLiteCommand();

            // The caller owns the connection: PrepareCommand opens it if needed, but it is left
            // open afterwards and is never disposed here.
            PrepareCommand(cmd, connection, null, cmdType, cmdText, commandParameters);
            int val = cmd.ExecuteNonQuery();
            cmd.Parameters.Clear();
            return val;
        }
        /// <summary>
        /// 执行SQL语句，返回影响的记录数
        /// </summary>
        /// <example>
        ///  int result = ExecuteNonQuery(conn, CommandType.Text, "delete from TBUnit");
        /// </example>
        /// <param name="connection">一个现有的数据库连接</param>
        /// <param name="cmdType">SQL命令类型(存储过程, 文本, 等等)</param>
        /// <param name="cmdText">存储过程名称或者SQL语句</param>
        /// <returns>执行命令所影响的行数</returns>
        public static int ExecuteNonQuery(SQLiteConnection connection, CommandType cmdType, string cmdText)
        {
            // Unlike the parameter overload, nothing opens the connection here, so the caller must
            // pass one that is already open.
            int val = new SQLiteCommand(cmdText, connection) { CommandType = cmdType }.ExecuteNonQuery();
            return val;
        }

        /// <summary>
        /// 执行SQL语句，返回影响的记录数
        /// </summary>
        /// <example>
        ///  int result = ExecuteNonQuery(trans, CommandType.Text, "delete from TBUnit");
        /// </example>
        /// <param name="trans">一个存在的事务</param>
        /// <param name="cmdType">SQL命令类型(存储过程, 文本, 等等)</param>
        /// <param name="cmdText">存储过程名称或者SQL语句</param>
        /// <param name="commandParameters">执行命令所用参数的集合</param>
        /// <returns>执行命令所影响的行数</returns>
        public static int ExecuteNonQuery(SQLiteTransaction trans, CommandType cmdType, string cmdText, params GPParameter[] commandParameters)
        {
            SQLiteCommand cmd = new SQLiteCommand();
            // The connection comes from the transaction and the command is enlisted in it.
            // Committing or rolling back is left to the caller.
            PrepareCommand(cmd, trans.Connection, trans, cmdType, cmdText, commandParameters);
            int val = cmd.ExecuteNonQuery();
            cmd.Parameters.Clear();
            return val;
        }
        /// <summary>
        /// 执行SQL语句，返回影响的记录数
        /// </summary>
        /// <example>
        ///  int result = ExecuteNonQuery(trans, CommandType.Text, "delete from TBUnit");
        /// </example>
        /// <param name="trans">一个存在的事务</param>
        /// <param name="cmdType">SQL命令类型(存储过程, 文本, 等等)</param>
        /// <param name="cmdText">存储过程名称或者SQL语句</param>
        /// <returns>执行命令所影响的行数</returns>
        public static int ExecuteNonQuery(SQLiteTransaction trans, CommandType cmdType, string cmdText)
        {
            // The command runs inside the caller's transaction on that transaction's connection;
            // nothing is committed here.
            int val = new SQLiteCommand(cmdText, trans.Connection, trans) { CommandType = cmdType }.ExecuteNonQuery();
            return val;
        }
        /// <summary>
        /// 执行SQL语句，返回SQLDataReader对象实例
        /// </summary>
        /// <example>
        ///  SQLiteDataReader r = ExecuteReader(CommandType.Text, "select * from TBUnit");
        /// </example>
        /// <remarks>
        /// 使用后需要手工关闭（可以try catch这个DataReader对象实例，然后finally中关闭）
        ///  相当于创建了连接，执行了SQL语句，返回读取的连接，完成数据库的基本操作。
        /// </remarks>
        /// <param name="cmdType">执行命令的类型(存储过程或者T-SQL语句 等等)</param>
        /// <param name="cmdText">存储过程名称或者T-SQL语句</param>
        /// <param name="commandParameters">执行命令所用参数的集合</param>
        /// <returns>包含结果的读取器</returns>
        public static SQLiteDataReader ExecuteReader(CommandType cmdType, string cmdText, params GPParameter[] commandParameters)
        {
            // The connection is not in a using block because the returned reader still needs it
            // open after this method returns.
            SQLiteConnection conn = new SQLiteConnection(SqlHelperUp.strCon);
            try
            {
                SQLiteCommand cmd = new SQLiteCommand();
                PrepareCommand(cmd, conn, null, cmdType, cmdText, commandParameters);
                // With CloseConnection, closing or disposing the reader also closes this
                // connection, so the caller must close the reader to release the database file.
                SQLiteDataReader rdr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                cmd.Parameters.Clear();
                return rdr;
            }
            catch
            {
                // On failure no reader exists to close the connection, so it is closed here before
                // the exception is rethrown.
                conn.Close();
                throw;
            }
        }
        /// <summary>
        /// 执行SQL语句，返回SQLDataReader对象实例
        /// </summary>
        /// <example>
        ///  SQLiteDataReader r = ExecuteReader(CommandType.Text, "select * from TBUnit");
        /// </example>
        /// <remarks>
        /// 使用后需要手工关闭（可以try catch这个DataReader对象实例，然后finally中关闭）
        ///  相当于创建了连接，执行了SQL语句，返回读取的连接，完成数据库的基本操作。
        /// </remarks>
        /// <param name="cmdType">执行命令的类型(存储过程或者T-SQL语句 等等)</param>
        /// <param name="cmdText">存储过程名称或者T-SQL语句</param>
        /// <returns>包含结果的读取器</returns>
        public static SQLiteDataReader ExecuteReader(CommandType cmdType, string cmdText)
        {
            // As in the parameter overload, the returned reader owns this connection and closes it
            // when the reader is closed.
            SQLiteConnection conn = new SQLiteConnection(SqlHelperUp.strCon);
            if (conn.State != ConnectionState.Open)
                conn.Open();
            SQLiteDataReader rdr = new SQLiteCommand(cmdText, conn) { CommandType = cmdType }.ExecuteReader(CommandBehavior.CloseConnection);
            return rdr;
        }

        /// <summary>
        /// 执行SQL语句，返回数据集DATATABLE
        /// </summary>
        /// <example>
        ///  DataTable table = ExecuteTables(CommandType.Text, "select * from TBUnit");
        /// </example>
        /// <remarks>        
        ///  相当于创建了连接，执行了SQL语句，返回数据集，完成数据库的基本操作。
        /// </remarks>
        /// <param name="cmdType">执行命令的类型(存储过程或者T-SQL语句 等等)</param>
        /// <param name="cmdText">存储过程名称或者T-SQL语句</param>
        /// <param name="commandParameters">执行命令所用参数的集合</param>
        /// <returns>包含结果的数据集</returns>
        public static DataTable ExecuteTables(CommandType cmdType, string cmdText, params GPParameter[] commandParameters)
        {
            // Same pattern as ExecuteNonQuery: the connection is opened by PrepareCommand and
            // disposed at the end of the using block.
            SQLiteCommand cmd = new SQLiteCommand();

            using (SQLiteConnection conn = new SQLiteConnection(SqlHelperUp.strCon))
            {

                PrepareCommand(cmd, conn, null, cmdType, cmdText, commandParameters);
                // The adapter uses cmd as its select command. Because the connection is already
                // open, Fill leaves it open, and the using block closes it.
                SQLiteDataAdapter adapter = new SQLiteDataAdapter(cmd);
                DataTable val = new DataTable();

                // Fill adds the columns and rows of the result to the empty table; a query that
                // returns no rows gives a table with columns but no rows.
                adapter.Fill(val);
                cmd.Parameters.Clear();
                return val;

            }

        }
        /// <summary>
        /// 执行SQL语句，返回数据集DATATABLE
        /// </summary>
        /// <example>
        ///  DataTable table = ExecuteTables(CommandType.Text, "select * from TBUnit");
        /// </example>
        /// <remarks>        
        ///  相当于创建了连接，执行了SQL语句，返回数据集，完成数据库的基本操作。
        /// </remarks>
        /// <param name="cmdType">执行命令的类型(存储过程或者T-SQL语句 等等)</param>
        /// <param name="cmdText">存储过程名称或者T-SQL语句</param>
        /// <returns>包含结果的数据集</returns>
        public static DataTable ExecuteTables(CommandType cmdType, string cmdText)
        {

            // Each call opens a new connection, so the returned DataTable stays usable after the
            // connection is disposed.
            using (SQLiteConnection conn = new SQLiteConnection(SqlHelperUp.strCon))
            {
                if (conn.State != ConnectionState.Open)
                    conn.Open();
                SQLiteCommand cmd = new SQLiteCommand(cmdText, conn);
                cmd.CommandType = cmdType;
                SQLiteDataAdapter adapter = new SQLiteDataAdapter(cmd);
                DataTable val = new DataTable();
                adapter.Fill(val);
                return val;
            }

        }
        /// <summary>
        /// 执行SQL语句，返回数据集DATATABLE
        /// </summary>
        /// <example>
        ///  DataTable table = ExecutePageTables(CommandType.Text, "select * from TBUnit", 0, 20);
        /// </example>
        /// <remarks>        
        ///  相当于创建了连接，执行了SQL语句，返回数据集，完成数据库的基本操作。
        /// </remarks>
        /// <param name="cmdType">执行命令的类型(存储过程或者T-SQL语句 等等)</param>
        /// <param name="cmdText">存储过程名称或者T-SQL语句</param>
        /// <param name="commandParameters">执行命令所用参数的集合</param>
        /// <returns>包含结果的数据集</returns>
        public static DataTable ExecutePageTables(CommandType cmdType, string cmdText,int strPage,int maxPage, params GPParameter[] commandParameters)
        {
            // strPage and maxPage are passed unchanged to Fill as the zero-based index of the
            // first record to keep and the maximum number of records to keep.
            SQLiteCommand cmd = new SQLiteCommand();

            using (SQLiteConnection conn = new SQLiteConnection(SqlHelperUp.strCon))
            {

                PrepareCommand(cmd, conn, null, cmdType, cmdText, commandParameters);
                SQLiteDataAdapter adapter = new SQLiteDataAdapter(cmd);
                DataTable val = new DataTable();

                // Worked example: strPage 20 and maxPage 20 keep the 21st to 40th result rows. The
                // earlier rows are still read from SQLite and then skipped, so a larger strPage
                // does not shorten the query.
                adapter.Fill(strPage,maxPage, val);
                cmd.Parameters.Clear();
                return val;

            }

        }
        /// <summary>
        /// 执行SQL语句，返回数据集DATATABLE
        /// </summary>
        /// <example>
        ///  DataTable table = ExecutePageTables(CommandType.Text, "select * from TBUnit", 0, 20);
        /// </example>
        /// <remarks>        
        ///  相当于创建了连接，执行了SQL语句，返回数据集，完成数据库的基本操作。
        /// </remarks>
        /// <param name="cmdType">执行命令的类型(存储过程或者T-SQL语句 等等)</param>
        /// <param name="cmdText">存储过程名称或者T-SQL语句</param>
        /// <returns>包含结果的数据集</returns>
        public static DataTable ExecutePageTables(CommandType cmdType, string cmdText,int strPage,int maxPage)
        {

            // Paging without parameters; the meaning of strPage and maxPage is the same as in the
            // overload above.
            using (SQLiteConnection conn = new SQLiteConnection(SqlHelperUp.strCon))
            {
                if (conn.State != ConnectionState.Open)
                    conn.Open();
                SQLiteCommand cmd = new SQLiteCommand(cmdText, conn);
                cmd.CommandType = cmdType;
                SQLiteDataAdapter adapter = new SQLiteDataAdapter(cmd);
                DataTable val = new DataTable();
                // With strPage 0 and maxPage 20 the table receives at most the first 20 rows of
                // the result.
                adapter.Fill( strPage, maxPage,val);
                return val;
            }

        }


        /// <summary>
        ///  执行SQL语句，返回结果集中第一行第一列的值
        /// </summary>
        /// <example>
        ///  object result = ExecuteScalar(CommandType.Text, "select count(*) from TBUnit");
        /// </example>
        /// <param name="cmdType">SQL命令类型(存储过程, 文本, 等等)</param>
        /// <param name="cmdText">存储过程名称或者SQL语句</param>
        /// <param name="commandParameters">执行命令所用参数的集合</param>
        /// <returns>结果集中第一行第一列的值</returns>
        public static object ExecuteScalar(CommandType cmdType, string cmdText, params GPParameter[] commandParameters)
        {
            SQLiteCommand cmd = new SQLiteCommand();

            using (SQLiteConnection conn = new SQLiteConnection(SqlHelperUp.strCon))
            {
                PrepareCommand(cmd, conn, null, cmdType, cmdText, commandParameters);
                // ExecuteScalar returns the first column of the first row. It gives null when
                // there are no rows and DBNull.Value when that cell is SQL NULL, so callers must
                // handle both before converting.
                object val = cmd.ExecuteScalar();
                cmd.Parameters.Clear();
                return val;
            }

        }
        /// <summary>
        /// 执行SQL语句，返回结果集中第一行第一列的值
        /// </summary>
        /// <example>
        ///  object result = ExecuteScalar(CommandType.Text, "select count(*) from TBUnit");
        /// </example>
        /// <param name="cmdType">SQL命令类型(存储过程, 文本, 等等)</param>
        /// <param name="cmdText">存储过程名称或者SQL语句</param>
        /// <returns>结果集中第一行第一列的值</returns>
        public static object ExecuteScalar(CommandType cmdType, string cmdText)
        {
            // Opens its own connection to record_.db and disposes it before the value is returned
            // to the caller.
            using (SQLiteConnection conn = new SQLiteConnection(SqlHelperUp.strCon))
            {
                if (conn.State != ConnectionState.Open)
                    conn.Open();
                SQLiteCommand cmd = new SQLiteCommand(cmdText, conn);
                cmd.CommandType = cmdType;
                object val = cmd.ExecuteScalar();
                return val;
            }

        }

        /// <summary>
        /// 执行SQL语句，返回结果集中第一行第一列的值
        /// </summary>
        /// <example>
        ///  object result = ExecuteScalar(conn, CommandType.Text, "select count(*) from TBUnit");
        /// </example>
        /// <param name="connection">一个现有的数据库连接</param>
        /// <param name="cmdType">SQL命令类型(存储过程, 文本, 等等)</param>
        /// <param name="cmdText">存储过程名称或者SQL语句</param>
        /// <param name="commandParameters">执行命令所用参数的集合</param>
        /// <returns>结果集中第一行第一列的值</returns>
        public static object ExecuteScalar(SQLiteConnection connection, CommandType cmdType, string cmdText, params GPParameter[] commandParameters)
        {
            SQLiteCommand cmd = new SQLiteCommand();

            // The caller's connection is opened if needed and left open; the caller disposes it.
            PrepareCommand(cmd, connection, null, cmdType, cmdText, commandParameters);
            object val = cmd.ExecuteScalar();
            cmd.Parameters.Clear();
            return val;
        }

        /// <summary>
        /// 执行SQL语句，返回结果集中第一行第一列的值
        /// </summary>
        /// <example>
        ///  object result = ExecuteScalar(conn, CommandType.Text, "select count(*) from TBUnit");
        /// </example>
        /// <param name="connection">一个现有的数据库连接</param>
        /// <param name="cmdType">SQL命令类型(存储过程, 文本, 等等)</param>
        /// <param name="cmdText">存储过程名称或者SQL语句</param>
        /// <returns>结果集中第一行第一列的值</returns>
        public static object ExecuteScalar(SQLiteConnection connection, CommandType cmdType, string cmdText)
        {
            // The connection is not opened here, so it must already be open when passed in.
            SQLiteCommand cmd = new SQLiteCommand(cmdText, connection);
            cmd.CommandType = cmdType;
            object val = cmd.ExecuteScalar();
            cmd.Parameters.Clear();
            return val;
        }

        /// <summary>
        /// 缓存参数到HASHTABLE
        /// </summary>
        /// <param name="cacheKey">参数缓存的键值</param>
        /// <param name="commandParameters">被缓存的参数列表</param>
        public static void CacheParameters(string cacheKey, params GPParameter[] commandParameters)
        {
            // Stores the array itself under the key. A second call with the same key replaces the
            // earlier array.
            parmCache[cacheKey] = commandParameters;
        }

        /// <summary>
        /// 获取被缓存的参数
        /// </summary>
        /// <param name="cacheKey">用于查找参数的KEY值</param>
        /// <returns>缓存的参数列表</returns>
        public static GPParameter[] GetCachedParameters(string cacheKey)
        {
            // The Hashtable indexer returns null for an unknown key, so a missing entry falls
            // through to the null return below.
            GPParameter[] cachedParms = (GPParameter[])parmCache[cacheKey];

            if (cachedParms == null)
                return null;

            // Builds a new array each time so callers never get the cached array itself. Each
            // element is the result of that parameter's Clone call, which needs GPParameter to
            // implement ICloneable, or the cast throws.
            GPParameter[] clonedParms = new GPParameter[cachedParms.Length];

            for (int i = 0, j = cachedParms.Length; i < j; i++)
                clonedParms[i] = (GPParameter)((ICloneable)cachedParms[i]).Clone();

            return clonedParms;
        }

        /// <summary>
        /// 准备执行一个命令
        /// </summary>
        /// <param name="cmd">SQL命令</param>
        /// <param name="conn">SQLite连接</param>
        /// <param name="trans">SQLite事物处理</param>
        /// <param name="cmdType">SQL命令类型 (存储过程, 文本, 等等) </param>
        /// <param name="cmdText">存储过程名称或者SQL脚本</param>
        /// <param name="cmdParms">执行命令的参数</param>
        private static void PrepareCommand(SQLiteCommand cmd, SQLiteConnection conn, SQLiteTransaction trans, CommandType cmdType, string cmdText, GPParameter[] cmdParms)
        {

            // An already-open connection is reused as it is; a closed one is opened here, and the
            // caller or the calling overload is responsible for closing it.
            if (conn.State != ConnectionState.Open)
                conn.Open();

            cmd.Connection = conn;
            cmd.CommandText = cmdText;

            // Only the transaction overloads pass a non-null trans; all other callers pass null
            // and the command runs without an explicit transaction.
            if (trans != null)
                cmd.Transaction = trans;

            cmd.CommandType = cmdType;

            // The params array is null only when a caller passes null explicitly; an omitted
            // params argument gives an empty array and the loop adds nothing.
            if (cmdParms != null)
            {
                // Each parameter is added by reference, which is why the callers clear the
                // collection after executing.
                foreach (GPParameter parameter in cmdParms)
                    cmd.Parameters.Add(parameter);
            }
        }
        /// <summary>
        /// 压缩「MenuData.db」数据库文件
        /// </summary>
        /// <returns>执行命令的返回值</returns>
        public static int MoveFileVacuum()
        {

            // Opens MenuData.db in the application base directory, a different file from the one
            // strCon names.
            using (SQLiteConnection conn = new SQLiteConnection("data source=" + AppDomain.CurrentDomain.BaseDirectory + "\\MenuData.db"))
            {
                if (conn.State != ConnectionState.Open)
                    conn.Open();
                // VACUUM rebuilds the database file so that space freed by deleted rows is
                // released.
                SQLiteCommand cmd = new SQLiteCommand("vacuum", conn);
                cmd.CommandType = CommandType.Text;
                int val = cmd.ExecuteNonQuery();
                cmd.Dispose();
                conn.Close();
                conn.Dispose();

                return val;

            }
        }
        /// <summary>
        /// Set to 1 when MoveBaseInfo starts and reset to 0 in its finally block.
        /// </summary>
        public static int moveDBFlg = 0;
        /// <summary>
        /// 从「record.db」转移到「MenuData.db」的表
        /// </summary>
        /// <returns></returns>
        public static int MoveBaseInfo()
        {
            // Raised before any database work, so it is already 1 if opening either file fails.
            moveDBFlg = 1;
            SQLiteConnection connR = null;
            SQLiteConnection conn = null;
            SQLiteCommand cmd = null;
            SQLiteTransaction tran = null;
            try
            {
                // Source database: record.db in the base directory. This name differs from
                // record_.db in strCon.
                connR = new SQLiteConnection("data source=" + AppDomain.CurrentDomain.BaseDirectory + "\\record.db");
                if (connR.State != ConnectionState.Open)
                    connR.Open();


                // Target database; all deletes and inserts below run on this connection.
                conn = new SQLiteConnection("data source=" + AppDomain.CurrentDomain.BaseDirectory + "\\MenuData.db");
                if (conn.State != ConnectionState.Open)
                    conn.Open();

                // SQLite transactions apply to the whole connection, so the deletes and inserts
                // below on conn all run inside this transaction and stay hidden until Commit.
                tran = conn.BeginTransaction();
                // Empties all six target tables first, so after the copy each holds exactly the
                // source rows and no leftovers from earlier runs.
                cmd = new SQLiteCommand("delete from tbMenuList;delete from TBMenuClass;delete from TBRemark;delete from TBUnit;delete from TBServiceRing;delete from TBTableList;", conn);
                cmd.ExecuteNonQuery();


                // Menu rows are read from the ViewMenuList view in the source, not from a table,
                // and are loaded fully into memory before any insert starts.
                cmd = new SQLiteCommand("select * from ViewMenuList", connR);
                SQLiteDataAdapter d = new SQLiteDataAdapter(cmd);
                DataTable dtSet = new DataTable();
                d.Fill(dtSet);
                string sSql = "";
                for (int i = 0; i < dtSet.Rows.Count; i++)
                {
                    
                    // Values are copied column by column by name; a column missing from the source
                    // throws ArgumentException. RemarkName0 and RemarkName1 are forced to empty
                    // strings and IsCompo, useYn and Stock to "0". QueryID is upper-cased after
                    // ToString, so "abc" becomes "ABC" and a NULL source value becomes an empty
                    // string.
                    GPParameter[] sqlParameters = new GPParameter[]{
							new GPParameter("@MenuID",dtSet.Rows[i]["MenuID"])
							,new GPParameter("@MenuName0",dtSet.Rows[i]["MenuName0"])
							,new GPParameter("@MenuName1",dtSet.Rows[i]["MenuName1"])
							,new GPParameter("@QueryID",dtSet.Rows[i]["QueryID"].ToString().ToUpper())
							,new GPParameter("@MenuImage",dtSet.Rows[i]["MenuImage"])
							,new GPParameter("@ClassID",dtSet.Rows[i]["ClassID"])
							,new GPParameter("@UnitID",dtSet.Rows[i]["UnitID"])
							,new GPParameter("@SPrice",dtSet.Rows[i]["SPrice"])
							,new GPParameter("@CPrice",dtSet.Rows[i]["CPrice"])
							,new GPParameter("@MPrice",dtSet.Rows[i]["MPrice"])
							,new GPParameter("@Rate",dtSet.Rows[i]["Rate"])
							,new GPParameter("@OrderID",dtSet.Rows[i]["OrderID"])
							,new GPParameter("@RemarkName0","")
							,new GPParameter("@RemarkName1","")
							,new GPParameter("@IsSale",dtSet.Rows[i]["IsSale"])
							,new GPParameter("@PlaceID",dtSet.Rows[i]["PlaceID"])
							,new GPParameter("@IsCompo","0")
							,new GPParameter("@IsStock",dtSet.Rows[i]["IsStock"])
							,new GPParameter("@AlarmStock",dtSet.Rows[i]["AlarmStock"])
							,new GPParameter("@IsDiscount",dtSet.Rows[i]["IsDiscount"])
							,new GPParameter("@IsStop",dtSet.Rows[i]["IsStop"])
							,new GPParameter("@IsSeason",dtSet.Rows[i]["IsSeason"])
							,new GPParameter("@IsService",dtSet.Rows[i]["IsService"])
							,new GPParameter("@IsMCount",dtSet.Rows[i]["IsMCount"])
							,new GPParameter("@IsShowClient",dtSet.Rows[i]["IsShowClient"])
							,new GPParameter("@useYn","0")
							,new GPParameter("@Stock","0")
		};
                    // Each of the 27 columns in the list has a matching named parameter in the
                    // array above.
                    sSql = "INSERT INTO tbMenuList ";
                    sSql = sSql + "(MenuID,MenuName0,MenuName1,QueryID,MenuImage,ClassID,UnitID,SPrice,CPrice,MPrice,Rate,OrderID,RemarkName0,RemarkName1,IsSale,PlaceID,IsCompo,IsStock,AlarmStock,IsDiscount,IsStop,IsSeason,IsService,IsMCount,IsShowClient,useYn,Stock)";
                    sSql = sSql + "VALUES";
                    sSql = sSql + "(@MenuID,@MenuName0,@MenuName1,@QueryID,@MenuImage,@ClassID,@UnitID,@SPrice,@CPrice,@MPrice,@Rate,@OrderID,@RemarkName0,@RemarkName1,@IsSale,@PlaceID,@IsCompo,@IsStock,@AlarmStock,@IsDiscount,@IsStop,@IsSeason,@IsService,@IsMCount,@IsShowClient,@useYn,@Stock)";
                    cmd = new SQLiteCommand(sSql, conn);
                    cmd.Parameters.AddRange(sqlParameters);
                    // One INSERT per source row. A constraint error here throws, skips Commit and
                    // leaves the target tables unchanged.
                    int rtn = cmd.ExecuteNonQuery();
                }


                // Menu classes are copied from the source table of the same name with all seven
                // columns unchanged.
                cmd = new SQLiteCommand("select * from TBMenuClass", connR);
                d = new SQLiteDataAdapter(cmd);
                dtSet = new DataTable();
                d.Fill(dtSet);
                sSql = "";
                for (int i = 0; i < dtSet.Rows.Count; i++)
                {
                    GPParameter[] sqlParameters = new GPParameter[]{
							new GPParameter("@ClassID",dtSet.Rows[i]["ClassID"])
							,new GPParameter("@ClassName0",dtSet.Rows[i]["ClassName0"])
							,new GPParameter("@ClassName1",dtSet.Rows[i]["ClassName1"])
							,new GPParameter("@ParentID",dtSet.Rows[i]["ParentID"])
							,new GPParameter("@Flag",dtSet.Rows[i]["Flag"])
							,new GPParameter("@OrderID",dtSet.Rows[i]["OrderID"])
							,new GPParameter("@UseYn",dtSet.Rows[i]["UseYn"])
		};


             // The command text is rebuilt on every pass even though it does not change between
             // rows.
             sSql = "INSERT INTO TBMenuClass (ClassID,ClassName0,ClassName1,ParentID,Flag,OrderID,UseYn)"
+ "VALUES"
+ "(@ClassID,@ClassName0,@ClassName1,@ParentID,@Flag,@OrderID,@UseYn)";


        cmd = new SQLiteCommand(sSql, conn);
        cmd.Parameters.AddRange(sqlParameters);
        int rtn = cmd.ExecuteNonQuery();
    }

               
                    // Remarks are copied next, with QueryID upper-cased the same way as for menus.
                    cmd = new SQLiteCommand("select * from TBRemark", connR);
                    d = new SQLiteDataAdapter(cmd);
                    dtSet = new DataTable();
                    d.Fill(dtSet);
                    sSql = "";
                    for (int i = 0; i < dtSet.Rows.Count; i++)
                    {
                        // Five columns are copied; QueryID uses ToString().ToUpper(), so NULL
                        // becomes an empty string.
                        GPParameter[] sqlParameters = new GPParameter[]{
							new GPParameter("@RemarkID",dtSet.Rows[i]["RemarkID"])
							,new GPParameter("@RemarkType",dtSet.Rows[i]["RemarkType"])
							,new GPParameter("@RemarkName0",dtSet.Rows[i]["RemarkName0"])
							,new GPParameter("@RemarkName1",dtSet.Rows[i]["RemarkName1"])
							,new GPParameter("@QueryID",dtSet.Rows[i]["QueryID"].ToString().ToUpper())
		};
                        sSql = "INSERT INTO TBRemark (RemarkID,RemarkType,RemarkName0,RemarkName1,QueryID)"
+ "VALUES"
+ "(@RemarkID,@RemarkType,@RemarkName0,@RemarkName1,@QueryID)";
                        cmd = new SQLiteCommand(sSql, conn);
                        cmd.Parameters.AddRange(sqlParameters);
                        int rtn = cmd.ExecuteNonQuery();
                    }


                    // Service rings are copied with their ID and two name columns.
                    cmd = new SQLiteCommand("select * from TBServiceRing", connR);
                d = new SQLiteDataAdapter(cmd);
                dtSet = new DataTable();
                d.Fill(dtSet);
                sSql = "";
                for (int i = 0; i < dtSet.Rows.Count; i++)
                {
                    GPParameter[] sqlParameters = new GPParameter[]{
							new GPParameter("@RingID",dtSet.Rows[i]["RingID"])
							,new GPParameter("@RingName0",dtSet.Rows[i]["RingName0"])
							,new GPParameter("@RingName1",dtSet.Rows[i]["RingName1"])
		};
                    sSql = "INSERT INTO TBServiceRing (RingID,RingName0,RingName1)"
+ "VALUES"
+ "(@RingID,@RingName0,@RingName1)";
                    cmd = new SQLiteCommand(sSql, conn);
                    cmd.Parameters.AddRange(sqlParameters);
                    int rtn = cmd.ExecuteNonQuery();
                }


                // Units are copied with their ID, two names and UseYn.
                cmd = new SQLiteCommand("select * from TBUnit", connR);
                d = new SQLiteDataAdapter(cmd);
                dtSet = new DataTable();
                d.Fill(dtSet);
                sSql = "";
                for (int i = 0; i < dtSet.Rows.Count; i++)
                {
                    // All four values come straight from the source row.
                    GPParameter[] sqlParameters = new GPParameter[]{
							new GPParameter("@UnitID",dtSet.Rows[i]["UnitID"])
							,new GPParameter("@UnitName0",dtSet.Rows[i]["UnitName0"])
							,new GPParameter("@UnitName1",dtSet.Rows[i]["UnitName1"])
							,new GPParameter("@UseYn",dtSet.Rows[i]["UseYn"])
		};
                    sSql = "INSERT INTO TBUnit (UnitID,UnitName0,UnitName1,UseYn)"
                    + "VALUES"
                    + "(@UnitID,@UnitName0,@UnitName1,@UseYn)";
                    cmd = new SQLiteCommand(sSql, conn);
                    cmd.Parameters.AddRange(sqlParameters);
                    int rtn = cmd.ExecuteNonQuery();

                }

                // Table rows are copied last; some columns are reset rather than copied.
                cmd = new SQLiteCommand("select * from TBTableList", connR);
                d = new SQLiteDataAdapter(cmd);
                dtSet = new DataTable();
                d.Fill(dtSet);
                sSql = "";
                for (int i = 0; i < dtSet.Rows.Count; i++)
                {
                    // InputID and BookingID are reset to empty strings, Amount, Deposit and UserID
                    // to "0". Name, area, type, state, OrderID and CheckInTime come from the
                    // source row.
                    GPParameter[] sqlParameters = new GPParameter[]{
							new GPParameter("@TableID",dtSet.Rows[i]["TableID"])
							,new GPParameter("@TableName0",dtSet.Rows[i]["TableName0"])
							,new GPParameter("@TableName1",dtSet.Rows[i]["TableName1"])
							,new GPParameter("@AreaID",dtSet.Rows[i]["AreaID"])
							,new GPParameter("@TableType",dtSet.Rows[i]["TableType"])
							,new GPParameter("@TableState",dtSet.Rows[i]["TableState"])
							,new GPParameter("@InputID","")
							,new GPParameter("@BookingID","")
							,new GPParameter("@Amount","0")
							,new GPParameter("@Deposit","0")
							,new GPParameter("@OrderID",dtSet.Rows[i]["OrderID"])
							,new GPParameter("@CheckInTime",dtSet.Rows[i]["CheckInTime"])
							,new GPParameter("@UserID","0")
		};
                    sSql = "INSERT INTO TBTableList (TableID,TableName0,TableName1,AreaID,TableType,TableState,InputID,BookingID,Amount,Deposit,OrderID,CheckInTime,UserID)"
+ "VALUES"
+ "(@TableID,@TableName0,@TableName1,@AreaID,@TableType,@TableState,@InputID,@BookingID,@Amount,@Deposit,@OrderID,@CheckInTime,@UserID)";
                    cmd = new SQLiteCommand(sSql, conn);
                    cmd.Parameters.AddRange(sqlParameters);
                    int rtn = cmd.ExecuteNonQuery();
                }

                // Makes the deletes and all inserts visible at once. Before this line an exception
                // leaves MenuData.db as it was, because the transaction is never committed.
                tran.Commit();
                // VACUUM cannot run inside an open transaction in SQLite, so it must come after
                // Commit. A failure here still throws, even though the data is already committed.
                cmd = new SQLiteCommand("vacuum", conn);
                cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                // Any failure in the copy reaches the caller as an exception; 1 is returned only
                // when every step succeeds.
                throw e;
            }
            finally
            {
                // connR is assigned before conn, so if conn was created connR is also non-null and
                // both connections are closed here.
                if (connR != null)
                {
                    if (cmd != null)
                        cmd.Dispose();
                    if (tran != null)
                        tran.Dispose();
                    connR.Close();
                    connR.Dispose();
                    if (conn != null)
                    {
                        conn.Close();
                        conn.Dispose();
                    }
                    // Clears the flag once cleanup has run.
                    moveDBFlg = 0;

                }
            }

            // A fixed 1 on success; it does not count rows copied.
            return 1;

        }
    }




}
