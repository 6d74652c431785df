using System;

namespace TortaVo.Common.Function
{
    public class DBUpdate
    {

        public Boolean checkDB()
        {
            string mySql = ParamInfo.VERSION;
            if(mySql=="1.0.7.6"){
                Get1077();
            }
         
            // Returns true whether or not an update ran.
            return true;
        }

        private void Get1077()
        {
            string mySql = "update TBSystemConfig set SysVersion='1.0.7.7';";
            if (mySql.Trim().Length > 0)
            {
                SqliteHelper.ExecuteNonQuery(mySql);
            }
        }
    }
}
