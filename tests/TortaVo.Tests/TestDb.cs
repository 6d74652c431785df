using System;
using System.IO;
using TortaVo.Common.Function;
using Xunit;

// The program keeps its state in static fields (connection string, ParamInfo): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TortaVo.Tests
{
    /// <summary>
    /// Points the program's connection string at a new database built from Record.sql.
    /// </summary>
    static class TestDb
    {
        public static void Create()
        {
            string file = Path.Combine(Path.GetTempPath(), "TortaVo-" + Guid.NewGuid().ToString("N") + ".db");
            SqlHelper.strCon = "data source=" + file;
            Program.CreateDatabase(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Record.sql"));
        }
    }
}
