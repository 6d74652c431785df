using System;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using TortaVo.Common.Function;
using TortaVo.OBRILIO;

namespace TortaVo
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            if (!File.Exists(SqlHelper.DB_FILE))
            {
                CreateDatabase(Path.Combine(Application.StartupPath, "Record.sql"));
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainC());
        }

        /// <summary>
        /// 按建库脚本在 SqlHelper.strCon 所指的数据库中建表并写入初始数据
        /// </summary>
        internal static void CreateDatabase(string sqlFile)
        {
            SqlHelper.ExecuteNonQuery(CommandType.Text, File.ReadAllText(sqlFile, Encoding.UTF8));
        }
    }
}
