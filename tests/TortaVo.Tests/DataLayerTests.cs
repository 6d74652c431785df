using System.Data;
using TortaVo.Common.Function;
using Xunit;

namespace TortaVo.Tests
{
    public class DataLayerTests
    {
        public DataLayerTests()
        {
            TestDb.Create();
        }

        [Theory]
        [InlineData("1.0.7.6", "1.0.7.7")]
        [InlineData("1.0.7.5", "1.0.7.5")]
        public void CheckDbMovesOnlyVersion1076(string version, string expected)
        {
            SqlHelper.ExecuteNonQuery("update TBSystemConfig set SysVersion=@v", new GPParameter("@v", version));
            // The static version has to match the stored one, since checkDB may read either.
            ParamInfo.VERSION = version;

            Assert.True(new DBUpdate().checkDB());

            Assert.Equal(expected, SqlHelper.ExecuteScalar("select SysVersion from TBSystemConfig").ToString());
        }

        [Fact]
        public void TransactionCommitsAndRollsBack()
        {
            string insert = "insert into TBUnit (UnitID,UnitName0,UnitName1,UseYn) values (@UnitID,@UnitName0,@UnitName1,@UseYn)";
            using (GPConnection conn = new GPConnection())
            {
                using (GPTransaction tran = new GPTransaction(conn))
                {
                    SqlHelper.ExecuteNonQuery(tran, insert, new GPParameter("@UnitID", "T1"), new GPParameter("@UnitName0", "份"), new GPParameter("@UnitName1", "part"), new GPParameter("@UseYn", 1));
                    // The first insert is committed and the second is rolled back on the same
                    // connection, so only T1 should be left.
                    tran.Commit();
                }
                using (GPTransaction tran = new GPTransaction(conn))
                {
                    SqlHelper.ExecuteNonQuery(tran, insert, new GPParameter("@UnitID", "T2"), new GPParameter("@UnitName0", "盘"), new GPParameter("@UnitName1", "plate"), new GPParameter("@UseYn", 1));
                    tran.Rollback();
                }
            }

            // The LIKE 'T%' filter matches both test IDs, so a leftover T2 would show as a second
            // row.
            DataTable dt = SqlHelper.ExecuteTables("select UnitID,UnitName0 from TBUnit where UnitID like 'T%'");
            Assert.Single(dt.Rows);
            Assert.Equal("份", dt.Rows[0]["UnitName0"].ToString());
        }
    }
}
