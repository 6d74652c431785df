using System;
using System.Collections.Specialized;
using System.Data;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;

namespace TortaVo.Common.Function
{
    /// <summary>
    /// 公共功能：系统参数、云端会员、服务器时间、桌台预定与菜品价格
    /// </summary>
    public partial class GlovalFunction
    {
        #region 系统参数
        /// <summary>
        /// 由系统配置表填入 ParamInfo，并检查网络是否通畅（PING_YN）。
        /// 版本（LOGIN_GUBUM 等）只由云端登录回复决定，这里不读。
        /// </summary>
        public void SetSystemConfig()
        {
            // Only the first row is read. An empty table leaves the ParamInfo values unchanged.
            DataTable dt = SqlHelper.ExecuteTables("SELECT ShopID,ShopName,Phone,Guanggaoyu,SysVersion,ServerIP,IsRounding,IsPointSettle,IsUseTouch,IsDirectly,PrintBack,PrintPage0,PrintPage1,PrintType1 FROM TBSystemConfig");
            if (dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[0];
                ParamInfo.SHOP_ID = dr["ShopID"].ToString();
                ParamInfo.SHOP_NM = dr["ShopName"].ToString();
                ParamInfo.PHONE = dr["Phone"].ToString();
                ParamInfo.GUANGGAOYU = dr["Guanggaoyu"].ToString();
                ParamInfo.VERSION = dr["SysVersion"].ToString();
                ParamInfo.SERVER_IP = dr["ServerIP"].ToString();
                ParamInfo.ISROUNDING = dr["IsRounding"].ToString();
                ParamInfo.ISPOINTSETTLE = dr["IsPointSettle"].ToString();
                ParamInfo.ISUSETOUCH = dr["IsUseTouch"].ToString();
                ParamInfo.ISDIRECTLY = dr["IsDirectly"].ToString();
                ParamInfo.PRINTBACK = dr["PrintBack"].ToString();
                ParamInfo.PRINTPAGE0 = dr["PrintPage0"].ToString();
                ParamInfo.PRINTPAGE1 = dr["PrintPage1"].ToString();
                ParamInfo.PRINTTYPE1 = dr["PrintType1"].ToString();
            }
            try
            {
                // Blocks for up to 3000 ms. An unresolvable host throws rather than returning a
                // status, hence the catch.
                ParamInfo.PING_YN = new Ping().Send(ParamInfo.PING_HOST, 3000).Status == IPStatus.Success ? "1" : "0";
            }
            catch (Exception)
            {
                ParamInfo.PING_YN = "0";
            }
        }

        /// <summary>
        /// 按到期日显示的系统图片。本版本的图片都是空白占位图，没有随到期日切换的图片，不做处理。
        /// </summary>
        public void setSysImage(string sysDate)
        {
        }
        #endregion

        #region 云端会员
        /// <summary>
        /// 向云端提交表单，返回 UTF-8 文本
        /// </summary>
        private string PostYun(string path, NameValueCollection values)
        {
            using (WebClient client = new WebClient())
            {
                // The URL is ParamInfo.HTTPS + MSW_IP + the fixed shop path + path. Network errors
                // throw WebException.
                return Encoding.UTF8.GetString(client.UploadValues(ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Shops/Haocanyin_V2/" + path, "POST", values));
            }
        }

        private string GetMenberRecord(string path, string key, string value)
        {
            NameValueCollection values = new NameValueCollection();
            values.Add("sid", ParamInfo.VPN_ID);
            values.Add(key, value);
            // Trimmed so a trailing newline does not stick to the last field or defeat the
            // empty-reply check.
            return PostYun(path, values).Trim();
        }

        /// <summary>
        /// 按卡号取云端会员记录（以“≌”分隔：0 编号，1 名称，2 卡号，4 密码，5 类型，8 积分，9 余额，10 停用，
        /// 11 有效日期，12 性别，13 积分比例，14 打折，15 储值，16、17 分销，18 积分范围）；没有该会员时返回 "0"。
        /// 找到的会员同时存入本地会员表，本地结账按卡号从本地表读取。
        /// </summary>
        public string getServerMemberInfoByCard(string cardID)
        {
            string info = GetMenberRecord("GetMenberInfoByCard/0", "cid", cardID);
            // Only an empty reply maps to "0". A network error propagates as WebException.
            if (info == "")
            {
                return "0";
            }
            // The reply needs at least 18 fields, since index 17 is read. Fields 6, 7 and 18 and
            // later are not stored locally.
            string[] f = info.Split('≌');
            // One parameter array serves both the update and the insert. MenberName goes into both
            // name columns.
            GPParameter[] ps = new GPParameter[] {
                new GPParameter("@MenberID", f[0]), new GPParameter("@MenberName", f[1]), new GPParameter("@CardID", f[2]),
                new GPParameter("@phone", f[3]), new GPParameter("@PassWord", f[4]), new GPParameter("@MenberTypeID", f[5]),
                new GPParameter("@Point", f[8]), new GPParameter("@Amount", f[9]), new GPParameter("@IsUse", f[10]),
                new GPParameter("@EndDate", f[11]), new GPParameter("@Sex", f[12]), new GPParameter("@IsPoint", f[13]),
                new GPParameter("@IsDiscount", f[14]), new GPParameter("@IsDeposit", f[15]), new GPParameter("@YijiFenxiao", f[16]),
                new GPParameter("@ErjiFenxiao", f[17]), new GPParameter("@InDate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")),
                new GPParameter("@InUser", ParamInfo.USER_ID) };
            string sql = "UPDATE TBMenberInfo SET MenberName0=@MenberName,MenberName1=@MenberName,CardID=@CardID,phone=@phone,PassWord=@PassWord,MenberTypeID=@MenberTypeID,Point=@Point,Amount=@Amount,IsUse=@IsUse,EndDate=@EndDate,Sex=@Sex,IsPoint=@IsPoint,IsDiscount=@IsDiscount,IsDeposit=@IsDeposit,YijiFenxiao=@YijiFenxiao,ErjiFenxiao=@ErjiFenxiao WHERE MenberID=@MenberID";
            // Update first. Zero rows affected means no local record yet, so insert instead.
            if (SqlHelper.ExecuteNonQuery(sql, ps) == 0)
            {
                // States is written as an empty string for new local members.
                sql = "INSERT INTO TBMenberInfo (MenberID,MenberName0,MenberName1,CardID,phone,PassWord,MenberTypeID,Point,Amount,IsUse,EndDate,Sex,IsPoint,IsDiscount,IsDeposit,YijiFenxiao,ErjiFenxiao,States,InDate,InUser)"
                    + " VALUES (@MenberID,@MenberName,@MenberName,@CardID,@phone,@PassWord,@MenberTypeID,@Point,@Amount,@IsUse,@EndDate,@Sex,@IsPoint,@IsDiscount,@IsDeposit,@YijiFenxiao,@ErjiFenxiao,'',@InDate,@InUser)";
                SqlHelper.ExecuteNonQuery(sql, ps);
            }
            return info;
        }

        /// <summary>
        /// 按会员编号取云端会员记录（格式同 getServerMemberInfoByCard）；没有该会员时返回 "0"
        /// </summary>
        public string getServerMemberInfoByID(string menberID)
        {
            string info = GetMenberRecord("GetMenberInfoByID/0", "mid", menberID);
            return info == "" ? "0" : info;
        }

        /// <summary>
        /// 本地已有的会员取云端的最新“积分≌余额≌密码”；云端没有该会员时返回空
        /// </summary>
        public string checkServerMemberInfo(string cardID)
        {
            // Uses the same cloud call as getServerMemberInfoByCard but does not touch the local
            // table.
            string info = GetMenberRecord("GetMenberInfoByCard/0", "cid", cardID);
            if (info == "")
            {
                return "";
            }
            string[] f = info.Split('≌');
            // Reordered to point, balance, password: fields 8="120", 9="50.00" and 4="abc" give
            // "120≌50.00≌abc".
            return f[8] + "≌" + f[9] + "≌" + f[4];
        }

        /// <summary>
        /// 上传会员消费：“店铺≡会员≡新积分≡新余额≌消费记录…”；云端保存成功时返回 "OK"，否则返回原因
        /// </summary>
        public string addServerMemberConsum(string data)
        {
            NameValueCollection values = new NameValueCollection();
            values.Add("var_data", data);
            try
            {
                // WebException is caught and its message returned, so callers must compare the
                // result with "OK".
                return PostYun("AddMemberConsum/0", values).Trim();
            }
            catch (WebException ex)
            {
                // Logged as well as returned.
                LogHelper1.WriteLine("GlovalFunction/addServerMemberConsum:" + ex.Message);
                return ex.Message;
            }
        }

        /// <summary>
        /// 退单时退回会员的积分与金额：“店铺≌会员≌积分≌金额≌账单号”
        /// </summary>
        public void delServerMemberConsum(string data)
        {
            NameValueCollection values = new NameValueCollection();
            values.Add("var_data", data);
            try
            {
                string result = PostYun("DelMemberConsum/0", values).Trim();
                // A failed refund is only logged; the caller is not told.
                if (result != "OK")
                {
                    LogHelper1.WriteLine("GlovalFunction/delServerMemberConsum:" + result);
                }
            }
            catch (WebException ex)
            {
                LogHelper1.WriteLine("GlovalFunction/delServerMemberConsum:" + ex.Message);
            }
        }
        #endregion

        #region 服务器时间、预定、账单
        /// <summary>
        /// 数据库服务器的当前时间
        /// </summary>
        public DateTime GetServerTime()
        {
            // DB_TYPE "1" uses SQLite syntax; any other value uses SQL Server's GETDATE.
            return Convert.ToDateTime(SqlHelper.ExecuteScalar(ParamInfo.DB_TYPE == "1" ? "SELECT datetime('now','localtime')" : "SELECT GETDATE()"));
        }

        /// <summary>
        /// Updates every booking referenced by the table's rows. A table with a NULL BookingID
        /// matches nothing.
        /// </summary>
        private const string BookingSql = "UPDATE TBBookingMain SET BookingFlag=@BookingFlag WHERE BookingID IN (SELECT BookingID FROM TBTableList WHERE TableID=@TableID)";

        /// <summary>
        /// 桌台所挂预定的状态设为 flag；桌台没有预定时不改任何数据
        /// </summary>
        public void SetBookingId(GPTransaction tr, string tableID, string flag)
        {
            // Runs inside the caller's transaction, so the change commits or rolls back with it.
            SqlHelper.ExecuteNonQuery(tr, BookingSql, new GPParameter("@BookingFlag", flag), new GPParameter("@TableID", tableID));
        }

        public void SetBookingId(string tableID, string flag)
        {
            SqlHelper.ExecuteNonQuery(BookingSql, new GPParameter("@BookingFlag", flag), new GPParameter("@TableID", tableID));
        }

        /// <summary>
        /// 账单中最大的点菜序号，没有点菜时为 0
        /// </summary>
        public int GetMaxOrderNum(string inputID)
        {
            object max = SqlHelper.ExecuteScalar("SELECT MAX(OrderNo) FROM TBConsumList WHERE InputID=@InputID", new GPParameter("@InputID", inputID));
            // MAX over no rows yields DBNull, which maps to 0.
            return max == null || max is DBNull ? 0 : Convert.ToInt32(max);
        }

        /// <summary>
        /// 菜品当前的售价
        /// </summary>
        public decimal GetMenuPrice(string menuID)
        {
            object price = SqlHelper.ExecuteScalar("SELECT SPrice FROM TBMenuList WHERE MenuID=@MenuID", new GPParameter("@MenuID", menuID));
            // An unknown MenuID or a NULL price also returns 0, which cannot be told apart from a
            // price of 0.
            return price == null || price is DBNull ? 0 : Convert.ToDecimal(price);
        }
        #endregion
    }
}
