// 替代品：厂商云端的数据存储（会员、会员类型、会员业务记录、电子卡券、在线支付单）。
// 全部字段按文本保存；指定文件时每次修改后写入该文件（DataSet XML），下次启动读回。
using System;
using System.Data;
using System.Globalization;
using System.IO;

namespace VendorCloud
{
    public class CloudStore
    {
        public readonly object Sync = new object();
        private readonly DataSet ds = new DataSet("VendorCloud");
        private readonly string file;

        // 会员：与程序的 TBMenberInfo 同列，另加所属店铺
        public readonly DataTable Members;
        public readonly DataTable Types;
        public readonly DataTable Business;
        public readonly DataTable Coupons;
        public readonly DataTable Payments;

        public static readonly string[] MemberColumns = { "MenberID", "MenberName0", "MenberName1", "CardID", "MenberTypeID", "PassWord", "Sex", "Birthday", "phone", "Point", "Amount", "IsUse", "EndDate", "States", "InDate", "InUser", "IsPoint", "IsDiscount", "IsDeposit", "YijiFenxiao", "ErjiFenxiao" };

        public CloudStore(string file)
        {
            this.file = file;
            Members = Table("Member", "Shop");
            foreach (string c in MemberColumns)
                Members.Columns.Add(c).DefaultValue = "";
            Types = Table("MemberType", "Shop", "TypeID", "Name", "Fanwei", "PointRatio", "JoinPoint", "Discount", "IsDeposit", "IsDefault", "Yiji", "Erji", "SMS");
            Business = Table("Business", "Shop", "MenberID", "Time", "Kind", "Money", "Point", "Balance", "PointBalance", "Memo", "InputID", "UserName");
            Coupons = Table("Coupon", "Shop", "Code", "Value", "MinPrice", "EndDate", "Used");
            Payments = Table("Payment", "OutTradeNo", "TradeNo", "Amount", "Paid");
            if (file != null && File.Exists(file))
                ds.ReadXml(file, XmlReadMode.IgnoreSchema);
        }

        private DataTable Table(string name, params string[] columns)
        {
            DataTable t = ds.Tables.Add(name);
            foreach (string c in columns)
                t.Columns.Add(c).DefaultValue = "";
            return t;
        }

        public void Save()
        {
            if (file != null)
                ds.WriteXml(file);
        }

        public static bool Same(object a, string b)
        {
            return string.Equals(Convert.ToString(a).Trim(), (b ?? "").Trim(), StringComparison.OrdinalIgnoreCase);
        }

        public static decimal Num(object value)
        {
            decimal d;
            return decimal.TryParse(Convert.ToString(value), NumberStyles.Number, CultureInfo.InvariantCulture, out d) ? d : 0;
        }

        public static string Text(decimal value)
        {
            return value.ToString("0.##", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 按会员编号、卡号或手机号找本店会员
        /// </summary>
        public DataRow FindMember(string shop, string key)
        {
            if ((key ?? "").Trim() == "")
                return null;
            foreach (DataRow r in Members.Rows)
            {
                if (Same(r["Shop"], shop) && (Same(r["MenberID"], key) || Same(r["CardID"], key) || Same(r["phone"], key)))
                    return r;
            }
            return null;
        }

        public DataRow FindType(string shop, string id)
        {
            foreach (DataRow r in ShopTypes(shop))
            {
                if (Same(r["TypeID"], id))
                    return r;
            }
            return null;
        }

        /// <summary>
        /// 本店的会员类型；店铺第一次使用时建立默认类型“普通会员”
        /// </summary>
        public DataRow[] ShopTypes(string shop)
        {
            DataRow[] rows = Array.FindAll(Types.Select(), r => Same(r["Shop"], shop));
            if (rows.Length == 0)
            {
                DataRow r = Types.NewRow();
                r["Shop"] = shop;
                r["TypeID"] = "1";
                r["Name"] = "普通会员";
                r["PointRatio"] = "0";
                r["JoinPoint"] = "0";
                r["Discount"] = "0";
                r["IsDeposit"] = "1";
                r["IsDefault"] = "1";
                r["Yiji"] = "0";
                r["Erji"] = "0";
                r["SMS"] = "0";
                Types.Rows.Add(r);
                rows = new DataRow[] { r };
            }
            return rows;
        }

        /// <summary>
        /// 下一个编号：表中该列最大的数字加一
        /// </summary>
        public static string NextID(DataRow[] rows, string column, int first)
        {
            long max = first - 1;
            foreach (DataRow r in rows)
            {
                long n;
                if (long.TryParse(Convert.ToString(r[column]), out n) && n > max)
                    max = n;
            }
            return (max + 1).ToString();
        }

        public void AddBusiness(DataRow member, string kind, decimal money, decimal point, string memo, string inputID, string user)
        {
            DataRow b = Business.NewRow();
            b["Shop"] = member["Shop"];
            b["MenberID"] = member["MenberID"];
            b["Time"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            b["Kind"] = kind;
            b["Money"] = Text(money);
            b["Point"] = Text(point);
            b["Balance"] = member["Amount"];
            b["PointBalance"] = member["Point"];
            b["Memo"] = memo;
            b["InputID"] = inputID;
            b["UserName"] = user;
            Business.Rows.Add(b);
        }
    }
}
