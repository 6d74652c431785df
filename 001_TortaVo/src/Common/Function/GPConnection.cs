using System;
using System.Data.Common;

namespace TortaVo.Common.Function
{
    /// <summary>
    /// 打开的数据库连接（按 ParamInfo.DB_TYPE 为 SQLite 或 SQL Server），供 GPTransaction 使用
    /// </summary>
    public class GPConnection : IDisposable
    {
        private DbConnection conn = SqlHelper.OpenConnection();

        public DbConnection getConnection()
        {
            return conn;
        }

        public void Dispose()
        {
            conn.Dispose();
        }
    }
}
