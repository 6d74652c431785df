using System.Data;
using System.Data.SQLite;

namespace TortaVo.Common.Function
{
    /// <summary>
    /// 只用于本地 SQLite 数据库（Record.db）的帮助类
    /// </summary>
    public class SqliteHelper
    {
        public static int ExecuteNonQuery(string cmdText)
        {
            return SqlHelper.ExecuteNonQuery(CommandType.Text, cmdText);
        }

        public static DataTable ExecuteTables(string cmdText)
        {
            using (SQLiteConnection conn = SqlHelper.GetConnection())
            {
                DataTable dt = new DataTable();
                new SQLiteDataAdapter(cmdText, conn).Fill(dt);
                return dt;
            }
        }
    }
}
