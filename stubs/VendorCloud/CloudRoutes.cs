// 替代品：厂商云端的 HTTP 路径，按程序提交的字段与它解析回复的格式写成。
//  - 会员、会员类型、积分、密码、存取款与会员消费：在 CloudStore 中按请求修改并回复；
//  - 电子卡券：CloudStore 中的卡券，核销后记为已用；
//  - 收款二维码、付款码支付、代理商开通、注册：计费/开通的替代，一律未付款或拒绝；
//  - 同步数据：回复“没有新数据”；广告与小程序码：空白图片；浏览器中显示的页面：由存储生成的简单 HTML；
//  - /VendorCloud/Push：本替代品自己的路径，把订单、呼叫、支付结果报文转发给已连接的程序。
using System;
using System.Collections.Generic;
using System.Data;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using DRAMEVAN_Library.Enmu;
using DRAMEVAN_Library.Protocol;

namespace VendorCloud
{
    public class CloudRoutes
    {
        // 透明的空白图片
        private static readonly byte[] Blank = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAEklEQVR4nGNgGAWjYBSMAggAAAQQAAFVN1rQAAAAAElFTkSuQmCC");
        private const string V2 = "/shops/haocanyin_v2/";
        private readonly CloudServer server;
        private readonly CloudStore store;
        private readonly Dictionary<string, Func<HttpRequest, string>> posts = new Dictionary<string, Func<HttpRequest, string>>(StringComparer.OrdinalIgnoreCase);

        public CloudRoutes(CloudServer server)
        {
            this.server = server;
            store = server.Store;
            // 会员
            posts[V2 + "GetMenberInfo/0"] = GetMenberInfo;
            posts[V2 + "SaveMenberInfo/0"] = SaveMenberInfo;
            posts[V2 + "GetMenberType/0"] = GetMenberType;
            posts[V2 + "SaveMenberType/0"] = SaveMenberType;
            posts[V2 + "GetMenberInfoByCardMoney/0"] = r => Brief(r.Form["sid"], r.Form["mid"], "Amount");
            posts[V2 + "SaveCardMoney/0"] = SaveCardMoney;
            posts[V2 + "GetMenberInfoByPoint/0"] = r => Brief(r.Form["sid"], r.Form["cid"], "Point");
            posts[V2 + "SetMemberPoint/0"] = SetMemberPoint;
            posts[V2 + "GetMenberInfoByChangePW/0"] = r => Brief(r.Form["sid"], r.Form["mid"], "PassWord");
            posts[V2 + "ChangeMemberPassword/0"] = ChangeMemberPassword;
            posts["/Shops/Haocanyin/GetMemberInfo/0"] = DownMemberInfo;
            posts["/Shops/Haocanyin/UploadMemberInfo/0"] = UploadMemberInfo;
            posts[V2 + "GetMenberInfoByCard/0"] = r => Record(r.Form["sid"], r.Form["cid"]);
            posts[V2 + "GetMenberInfoByID/0"] = r => Record(r.Form["sid"], r.Form["mid"]);
            posts[V2 + "AddMemberConsum/0"] = AddMemberConsum;
            posts[V2 + "DelMemberConsum/0"] = DelMemberConsum;
            // 电子卡券
            posts[V2 + "GetDianziCoupon/0"] = GetDianziCoupon;
            posts["/Shops/Zalnotia_V2/GetDianziCoupon/0"] = GetDianziCoupon;
            posts[V2 + "SetDianziCoupon/0"] = SetDianziCoupon;
            posts["/Shops/Zalnotia_V2/SetDianziCoupon/0"] = SetDianziCoupon;
            // 计费与开通
            posts["/NativePay/GetWxPayQrCode/0"] = PayQrCode;
            posts["/PreCreate/AliPayQrCode/0"] = PayQrCode;
            posts["/MicroPay/Run/0"] = r => "1错误：商户未开通微信收款";
            posts["/BarcodePay/AliPayBarCode/0"] = r => "2错误：商户未开通支付宝收款";
            posts["/NativePay/UpdateConsum/0"] = UpdateConsum;
            posts[V2 + "SetAgentPay/0"] = r => "1";
            posts[V2 + "Register/0"] = r => "云端暂不受理注册，请与服务商联系！";
            posts[V2 + "GetShopYunInfo/0"] = r => "0|0";
            posts[V2 + "SetSMSNotice/0"] = r => "NO";
            // 同步：没有新数据
            posts[V2 + "DownConsumData/0"] = r => "§§§";
            posts[V2 + "DownChainMenuInfo/0"] = r => "";
            posts[V2 + "DownChainBaseInfo/0"] = r => "§§§§§§§§";
            // 图片
            posts[V2 + "GuangGao_img/0"] = r => Convert.ToBase64String(Blank);
            posts[V2 + "XCXQRCodeCreate/0"] = r => Convert.ToBase64String(Blank);
            // 通知顾客（取餐、扫码点餐结果、外卖状态、扫码订单）
            foreach (string path in new string[] { "/Shops/Zalnotia_V2/ScanQRQucan/0", V2 + "ScanQRQucan/0", "/Shops/Zalnotia_V2/ScanDiancan/0", "/Shops/Zalnotia_V2/UpdateState/0", V2 + "ScanQROrder/0" })
                posts[path] = Notice;
            posts["/VendorCloud/Push"] = Push;
        }

        public HttpReply Handle(HttpRequest r)
        {
            string path = r.Path.ToLower();
            if (path.EndsWith(".jpg") || path == "/pay/qrimage/0")
                return new HttpReply("") { Body = Blank, ContentType = "image/png" };
            if (r.Method == "POST" && posts.ContainsKey(r.Path))
            {
                lock (store.Sync)
                    return new HttpReply(posts[r.Path](r));
            }
            if (r.Method == "GET")
            {
                lock (store.Sync)
                {
                    string html = Page(r, path);
                    if (html != null)
                        return new HttpReply(html) { ContentType = "text/html; charset=utf-8" };
                }
            }
            return new HttpReply("") { Code = 404 };
        }

        private static string[] Var(HttpRequest r)
        {
            return (r.Form["var_data"] ?? "").Split('≌');
        }

        #region 会员
        /// <summary>
        /// 会员类型“编号=名称”列表，“↑”后为会员的各字段（与 TBMenberInfo 同序）
        /// </summary>
        private string GetMenberInfo(HttpRequest r)
        {
            List<string> types = new List<string>();
            foreach (DataRow t in store.ShopTypes(r.Form["sid"]))
                types.Add(t["TypeID"] + "=" + t["Name"]);
            DataRow m = store.FindMember(r.Form["sid"], r.Form["mid"]);
            return string.Join("≌", types.ToArray()) + "↑" + (m == null ? "" : Fields(m));
        }

        private static string Fields(DataRow m)
        {
            List<string> f = new List<string>();
            foreach (string c in CloudStore.MemberColumns)
                f.Add(Convert.ToString(m[c]));
            return string.Join("≌", f.ToArray());
        }

        /// <summary>
        /// 店铺≌编号≌名称≌名称≌卡号≌类型≌密码≌性别≌生日≌手机≌状态≌有效日期；编号为空是新会员
        /// </summary>
        private string SaveMenberInfo(HttpRequest r)
        {
            string[] v = Var(r);
            if (v.Length < 12)
                return "会员信息有误！";
            DataRow type = store.FindType(v[0], v[5]);
            if (type == null)
                return "会员类型有误！";
            DataRow same = store.FindMember(v[0], v[4]);
            DataRow m;
            if (v[1].Trim() == "")
            {
                if (same != null)
                    return "会员卡号已经存在！";
                m = store.Members.NewRow();
                m["Shop"] = v[0];
                m["MenberID"] = CloudStore.NextID(store.Members.Select(), "MenberID", 10000001);
                m["CardID"] = v[4];
                m["PassWord"] = v[6];
                m["Point"] = CloudStore.Text(CloudStore.Num(type["JoinPoint"]));
                m["Amount"] = "0";
                m["InDate"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                store.Members.Rows.Add(m);
            }
            else
            {
                m = store.FindMember(v[0], v[1]);
                if (m == null)
                    return "会员信息有误！";
            }
            m["MenberName0"] = v[2];
            m["MenberName1"] = v[3];
            m["MenberTypeID"] = v[5];
            m["Sex"] = v[7];
            m["Birthday"] = v[8];
            m["phone"] = v[9];
            m["IsUse"] = v[10];
            m["EndDate"] = v[11];
            m["IsPoint"] = type["PointRatio"];
            m["IsDiscount"] = type["Discount"];
            m["IsDeposit"] = type["IsDeposit"];
            store.Save();
            return "OK";
        }

        /// <summary>
        /// 短信余数≌名称≌积分范围≌积分比例≌入会积分≌打折≌储值≌默认≌一级≌二级≌短信
        /// </summary>
        private string GetMenberType(HttpRequest r)
        {
            DataRow t = store.FindType(r.Form["sid"], r.Form["mid"]);
            if (t == null)
                return "0≌≌≌≌≌≌≌≌≌≌";
            return "0≌" + t["Name"] + "≌" + t["Fanwei"] + "≌" + t["PointRatio"] + "≌" + t["JoinPoint"] + "≌" + t["Discount"] + "≌" + t["IsDeposit"] + "≌" + t["IsDefault"] + "≌" + t["Yiji"] + "≌" + t["Erji"] + "≌" + t["SMS"];
        }

        /// <summary>
        /// 店铺≌编号≌名称≌积分范围≌积分比例≌入会积分≌打折≌储值≌默认≌一级≌二级≌短信；编号为空是新类型
        /// </summary>
        private string SaveMenberType(HttpRequest r)
        {
            string[] v = Var(r);
            if (v.Length < 12 || v[2].Trim() == "")
                return "会员类型信息有误！";
            decimal d;
            if (!decimal.TryParse(v[4], out d) || !decimal.TryParse(v[5], out d))
                return "积分比例或入会积分有误！";
            DataRow[] all = store.ShopTypes(v[0]);
            foreach (DataRow o in all)
            {
                if (CloudStore.Same(o["Name"], v[2]) && !CloudStore.Same(o["TypeID"], v[1]))
                    return "会员类型名称已经存在！";
            }
            DataRow t;
            if (v[1].Trim() == "")
            {
                t = store.Types.NewRow();
                t["Shop"] = v[0];
                t["TypeID"] = CloudStore.NextID(all, "TypeID", 1);
                store.Types.Rows.Add(t);
            }
            else
            {
                t = store.FindType(v[0], v[1]);
                if (t == null)
                    return "会员类型有误！";
            }
            string[] cols = { "Name", "Fanwei", "PointRatio", "JoinPoint", "Discount", "IsDeposit", "IsDefault", "Yiji", "Erji", "SMS" };
            for (int i = 0; i < cols.Length; i++)
                t[cols[i]] = v[i + 2];
            // 默认类型只有一个
            if (v[8] == "1")
            {
                foreach (DataRow o in all)
                {
                    if (o != t)
                        o["IsDefault"] = "0";
                }
            }
            store.Save();
            return "OK";
        }

        /// <summary>
        /// 编号≌名称≌卡号≌手机≌指定字段（余额、积分或密码）；找不到为空
        /// </summary>
        private string Brief(string shop, string key, string column)
        {
            DataRow m = store.FindMember(shop, key);
            if (m == null)
                return "";
            return m["MenberID"] + "≌" + m["MenberName0"] + "≌" + m["CardID"] + "≌" + m["phone"] + "≌" + m[column];
        }

        /// <summary>
        /// 存款（flg 1，pw 为赠送金额）或取款（flg 2，pw 为会员密码）；成功回复 OK|新余额
        /// </summary>
        private string SaveCardMoney(HttpRequest r)
        {
            DataRow m = store.FindMember(r.Form["sid"], r.Form["mid"]);
            if (m == null)
                return "会员信息有误！";
            if (Convert.ToString(m["IsUse"]) == "1")
                return "会员卡已停用！";
            decimal money = CloudStore.Num(r.Form["money"]);
            decimal amount = CloudStore.Num(m["Amount"]);
            if (r.Form["flg"] == "1")
            {
                decimal bonus = CloudStore.Num(r.Form["pw"]);
                m["Amount"] = CloudStore.Text(amount + money + bonus);
                store.AddBusiness(m, "存款", money + bonus, 0, "存款" + CloudStore.Text(money) + "，赠送" + CloudStore.Text(bonus), "", r.Form["unm"]);
            }
            else
            {
                if (!CloudStore.Same(m["PassWord"], r.Form["pw"]))
                    return "会员密码不正确！";
                if (money > amount)
                    return "会员余额不足！";
                m["Amount"] = CloudStore.Text(amount - money);
                store.AddBusiness(m, "取款", -money, 0, "取款", "", r.Form["unm"]);
            }
            store.Save();
            return "OK|" + m["Amount"];
        }

        /// <summary>
        /// goods 为“赠送积分”时加积分，否则为兑换物品扣积分；成功回复 OK|卡号§积分§余额（写卡用）
        /// </summary>
        private string SetMemberPoint(HttpRequest r)
        {
            DataRow m = store.FindMember(r.Form["sid"], r.Form["mid"]);
            if (m == null)
                return "会员信息有误！";
            decimal point = CloudStore.Num(r.Form["point"]);
            decimal have = CloudStore.Num(m["Point"]);
            if (r.Form["goods"] != "赠送积分")
            {
                if (point > have)
                    return "会员积分不足！";
                point = -point;
            }
            m["Point"] = CloudStore.Text(have + point);
            store.AddBusiness(m, "积分", 0, point, r.Form["goods"], "", r.Form["unm"]);
            store.Save();
            return "OK|" + m["CardID"] + "§" + m["Point"] + "§" + m["Amount"];
        }

        /// <summary>
        /// 店铺≌会员编号≌新密码；成功回复空
        /// </summary>
        private string ChangeMemberPassword(HttpRequest r)
        {
            string[] v = Var(r);
            DataRow m = v.Length < 3 ? null : store.FindMember(v[0], v[1]);
            if (m == null)
                return "会员信息有误！";
            m["PassWord"] = v[2];
            store.Save();
            return "";
        }

        /// <summary>
        /// 连锁会员下载：店铺≌编号或卡号或手机号 → TBMenberInfo 的 21 个字段；找不到为空
        /// </summary>
        private string DownMemberInfo(HttpRequest r)
        {
            string[] v = Var(r);
            DataRow m = v.Length < 2 ? null : store.FindMember(v[0], v[1]);
            return m == null ? "" : Fields(m);
        }

        /// <summary>
        /// 连锁会员上传：店铺≌TBMenberInfo 的 21 个字段；成功回复空
        /// </summary>
        private string UploadMemberInfo(HttpRequest r)
        {
            string[] v = Var(r);
            if (v.Length < 22 || v[1].Trim() == "")
                return "会员信息有误！";
            DataRow same = store.FindMember(v[0], v[4]);
            if (same != null && !CloudStore.Same(same["MenberID"], v[1]))
                return "会员卡号已经存在！";
            DataRow m = null;
            foreach (DataRow o in store.Members.Rows)
            {
                if (CloudStore.Same(o["Shop"], v[0]) && CloudStore.Same(o["MenberID"], v[1]))
                    m = o;
            }
            if (m == null)
            {
                m = store.Members.NewRow();
                m["Shop"] = v[0];
                store.Members.Rows.Add(m);
            }
            for (int i = 0; i < CloudStore.MemberColumns.Length; i++)
                m[CloudStore.MemberColumns[i]] = v[i + 1];
            store.Save();
            return "";
        }

        /// <summary>
        /// 结账用的会员记录：0 编号 1 名称 2 卡号 3 手机 4 密码 5 类型编号 6 类型名称 7 小票上的会员 8 积分 9 余额
        /// 10 停用 11 有效日期 12 性别 13 积分比例 14 打折 15 储值 16 一级 17 二级 18 积分范围；找不到为空
        /// </summary>
        private string Record(string shop, string key)
        {
            DataRow m = store.FindMember(shop, key);
            if (m == null)
                return "";
            DataRow t = store.FindType(shop, Convert.ToString(m["MenberTypeID"])) ?? store.Types.NewRow();
            object[] f = { m["MenberID"], m["MenberName0"], m["CardID"], m["phone"], m["PassWord"], m["MenberTypeID"], t["Name"],
                m["MenberName0"] + "(" + m["CardID"] + ")", m["Point"], m["Amount"], m["IsUse"], m["EndDate"], m["Sex"],
                Zero(t["PointRatio"]), Zero(t["Discount"]), Zero(t["IsDeposit"]), Zero(m["YijiFenxiao"]), Zero(m["ErjiFenxiao"]), t["Fanwei"] };
            return string.Join("≌", Array.ConvertAll(f, Convert.ToString));
        }

        private static string Zero(object value)
        {
            return Convert.ToString(value) == "" ? "0" : Convert.ToString(value);
        }

        /// <summary>
        /// 会员消费：店铺≡会员≡新积分≡新余额≌消费记录（≡ 分隔，[6] 为账单号）[≌会员]；成功回复 OK
        /// </summary>
        private string AddMemberConsum(HttpRequest r)
        {
            string[] v = Var(r);
            string[] head = v[0].Split('≡');
            DataRow m = head.Length < 4 ? null : store.FindMember(head[0], head[1]);
            if (m == null)
                return "会员信息有误！";
            decimal point = CloudStore.Num(head[2]);
            decimal amount = CloudStore.Num(head[3]);
            if (point < 0 || amount < 0)
                return "会员余额不足！";
            decimal usedMoney = CloudStore.Num(m["Amount"]) - amount;
            decimal usedPoint = CloudStore.Num(m["Point"]) - point;
            m["Point"] = CloudStore.Text(point);
            m["Amount"] = CloudStore.Text(amount);
            string[] rec = (v.Length > 1 ? v[1] : "").Split('≡');
            store.AddBusiness(m, "消费", -usedMoney, -usedPoint, v.Length > 1 ? v[1] : "", rec.Length > 6 ? rec[6] : "", "");
            store.Save();
            return "OK";
        }

        /// <summary>
        /// 退单：店铺≌会员≌退回积分≌退回金额≌账单号；删去该账单的消费记录
        /// </summary>
        private string DelMemberConsum(HttpRequest r)
        {
            string[] v = Var(r);
            DataRow m = v.Length < 5 ? null : store.FindMember(v[0], v[1]);
            if (m == null)
                return "会员信息有误！";
            m["Point"] = CloudStore.Text(CloudStore.Num(m["Point"]) + CloudStore.Num(v[2]));
            m["Amount"] = CloudStore.Text(CloudStore.Num(m["Amount"]) + CloudStore.Num(v[3]));
            foreach (DataRow b in store.Business.Select())
            {
                if (CloudStore.Same(b["MenberID"], v[1]) && b["Kind"].ToString() == "消费" && v[4] != "" && CloudStore.Same(b["InputID"], v[4]))
                    b.Delete();
            }
            store.Business.AcceptChanges();
            store.Save();
            return "OK";
        }
        #endregion

        #region 电子卡券
        private DataRow FindCoupon(string shop, string code)
        {
            foreach (DataRow c in store.Coupons.Rows)
            {
                if (CloudStore.Same(c["Shop"], shop) && CloudStore.Same(c["Code"], code))
                    return c;
            }
            return null;
        }

        /// <summary>
        /// 店铺≌卡券号，price 为消费额：无效为空，过期 DT，已用 XF，未到最低消费 MIN，否则为券面金额
        /// </summary>
        private string GetDianziCoupon(HttpRequest r)
        {
            string[] v = Var(r);
            DataRow c = v.Length < 2 ? null : FindCoupon(v[0], v[1]);
            if (c == null)
                return "";
            string end = Convert.ToString(c["EndDate"]);
            if (end != "" && end != "00000000" && string.CompareOrdinal(end, DateTime.Now.ToString("yyyyMMdd")) < 0)
                return "DT";
            if (Convert.ToString(c["Used"]) == "1")
                return "XF";
            if (CloudStore.Num(r.Form["price"]) < CloudStore.Num(c["MinPrice"]))
                return "MIN";
            return Convert.ToString(c["Value"]);
        }

        private string SetDianziCoupon(HttpRequest r)
        {
            string[] v = Var(r);
            DataRow c = v.Length < 2 ? null : FindCoupon(v[0], v[1]);
            if (c == null)
                return "";
            c["Used"] = "1";
            store.Save();
            return "OK";
        }
        #endregion

        #region 计费
        /// <summary>
        /// 收款二维码：1≌店铺≌单号≌金额 为购买软件，2≌… 为店铺收款。记下待付款的单号，
        /// 回复二维码图片地址（空白图片，无人能付款；付款结果只能经 /VendorCloud/Push 交来）。
        /// </summary>
        private string PayQrCode(HttpRequest r)
        {
            string[] v = Var(r);
            if (v.Length < 4)
                return "错误：参数有误";
            DataRow p = store.Payments.NewRow();
            p["OutTradeNo"] = v[2];
            p["Amount"] = v[3];
            p["Paid"] = "0";
            store.Payments.Rows.Add(p);
            store.Save();
            string url = "http://" + (r.Host ?? "localhost") + "/Pay/QrImage/0?no=" + WebUtility.UrlEncode(v[2]);
            return v[0] == "1" ? url + "≌云端暂不受理在线购买，请与服务商联系" : url;
        }

        /// <summary>
        /// update TBPayList set trade_no='账单' where out_trade_no='单号'：只对已付款的单号有效，成功回复空
        /// </summary>
        private string UpdateConsum(HttpRequest r)
        {
            Match mt = Regex.Match(r.Form["var_data"] ?? "", @"trade_no\s*=\s*'([^']*)'.*out_trade_no\s*=\s*'([^']*)'", RegexOptions.IgnoreCase);
            if (mt.Success)
            {
                foreach (DataRow p in store.Payments.Rows)
                {
                    if (p["OutTradeNo"].ToString() == mt.Groups[2].Value && p["Paid"].ToString() == "1")
                    {
                        p["TradeNo"] = mt.Groups[1].Value;
                        store.Save();
                        return "";
                    }
                }
            }
            return "未找到已付款的支付记录！";
        }
        #endregion

        private string Notice(HttpRequest r)
        {
            Console.WriteLine("通知顾客 " + r.Path + " " + r.Form);
            return "OK";
        }

        /// <summary>
        /// kind=Presence（type、id、status）或 kind=Message（messagetype、content），发给已连接的程序，回复发到的个数。
        /// 支付结果（content 为渠道 1/2 加单号）同时把该单记为已付款。
        /// </summary>
        private string Push(HttpRequest r)
        {
            object element;
            if (r.Form["kind"] == "Message")
            {
                Message msg = new Message { from = "server", Content = r.Form["content"] ?? "" };
                msg.MessageType = (MessageType)Enum.Parse(typeof(MessageType), r.Form["messagetype"]);
                if (msg.MessageType == MessageType.WxPay && msg.Content.Length > 1 && msg.Content.IndexOf("错误：") < 0)
                {
                    foreach (DataRow p in store.Payments.Rows)
                    {
                        if (p["OutTradeNo"].ToString() == msg.Content.Substring(1))
                            p["Paid"] = "1";
                    }
                    store.Save();
                }
                element = msg;
            }
            else
            {
                element = new Presence { from = "server", id = r.Form["id"] ?? "", Status = r.Form["status"] ?? "", type = (type)Enum.Parse(typeof(type), r.Form["type"]) };
            }
            return server.Push(element).ToString();
        }

        #region 页面
        private string Page(HttpRequest r, string path)
        {
            string sid = r.Form["sid"], mid = r.Form["mid"] ?? "";
            if (path == V2 + "menbercardmoney/0")
                return Table("会员存取款记录", sid, mid, "存款", "取款");
            if (path == V2 + "menbersetpoint/0")
                return Table("会员积分记录", sid, mid, "积分", null);
            if (path == V2 + "memberconsum/0")
                return Table("会员消费记录", sid, mid, "消费", null, r.Form["dt1"], r.Form["dt2"]);
            if (path == "/coupon" || path == "/shops/coupons/systemlogin/0")
            {
                StringBuilder sb = new StringBuilder("<tr><th>卡券号</th><th>金额</th><th>最低消费</th><th>有效日期</th><th>状态</th></tr>");
                foreach (DataRow c in store.Coupons.Rows)
                {
                    if (r.Form["c_uid"] == null || CloudStore.Same(c["Shop"], r.Form["c_uid"]))
                        sb.Append(Row(c["Code"], c["Value"], c["MinPrice"], c["EndDate"], c["Used"].ToString() == "1" ? "已使用" : "未使用"));
                }
                return Html("电子卡券", sb.ToString());
            }
            if (path == "/job" || path == "/about" || path.StartsWith("/haocanyin/") || path == "/malls/systemlogin/0")
                return Html("云端服务", "<tr><td>本机云端替代服务，没有此页面的内容。</td></tr>");
            return null;
        }

        /// <summary>
        /// 会员业务记录表：mid 为 0 或空时列出本店全部会员；dt1、dt2 为 yyyyMMddHH 时只列该时段
        /// </summary>
        private string Table(string title, string sid, string mid, string kind1, string kind2, string dt1 = null, string dt2 = null)
        {
            StringBuilder sb = new StringBuilder("<tr><th>时间</th><th>会员</th><th>业务</th><th>金额</th><th>积分</th><th>余额</th><th>积分余额</th><th>说明</th></tr>");
            foreach (DataRow b in store.Business.Rows)
            {
                string kind = b["Kind"].ToString(), hour = b["Time"].ToString().Replace("-", "").Replace(" ", "").Replace(":", "").Substring(0, 10);
                if (!CloudStore.Same(b["Shop"], sid) || (kind != kind1 && kind != kind2))
                    continue;
                if (mid != "" && mid != "0" && !CloudStore.Same(b["MenberID"], mid))
                    continue;
                if ((dt1 != null && string.CompareOrdinal(hour, dt1) < 0) || (dt2 != null && string.CompareOrdinal(hour, dt2) > 0))
                    continue;
                DataRow m = store.FindMember(sid, b["MenberID"].ToString());
                sb.Append(Row(b["Time"], m == null ? b["MenberID"] : m["MenberName0"] + "(" + m["CardID"] + ")", kind, b["Money"], b["Point"], b["Balance"], b["PointBalance"], b["Memo"]));
            }
            return Html(title, sb.ToString());
        }

        private static string Row(params object[] cells)
        {
            StringBuilder sb = new StringBuilder("<tr>");
            foreach (object c in cells)
                sb.Append("<td>" + WebUtility.HtmlEncode(Convert.ToString(c)) + "</td>");
            return sb.Append("</tr>").ToString();
        }

        private static string Html(string title, string rows)
        {
            return "<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + title + "</title></head><body><h3>" + title
                + "</h3><table border=\"1\" cellspacing=\"0\" cellpadding=\"4\">" + rows + "</table></body></html>";
        }
        #endregion
    }
}
