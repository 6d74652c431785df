using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using IxvaBex;
using TortaVo.Common.Function;

namespace TortaVo.Common.Controls
{
    /// <summary>
    /// 窗体基类：小票与标签打印。打印设置在部门表 TBPlace（Print0）与传菜部表 TBDelivery（Prints）：
    /// 打印机名称或 IP、Print_tp（0 驱动打印机 / 1 网络打印机）、Paper_tp（0 58mm / 1 80mm / 2～7 标签纸）、Print_cnt（份数）；
    /// 部门 "01" 为前台，打印结账单。点菜单、结账单的发送由 IxvaBex.PrintTag 完成。
    /// </summary>
    public partial class BaseForm
    {
        #region 打印表
        /// <summary>
        /// 打印用表：1 结账单（品名、单价×数量、金额）；其它为点菜/传菜单（品名、数量、备注、顺序号）
        /// </summary>
        public DataTable CreatePrintTable(int tp)
        {
            // Columns are untyped text, and callers fill NUM and PC with preformatted strings.
            // PrintCookTag copies rows by index, so the column order matters.
            DataTable dt = new DataTable();
            dt.Columns.Add("NM");
            dt.Columns.Add("NUM");
            if (tp == 1)
            {
                dt.Columns.Add("PC");
            }
            else
            {
                dt.Columns.Add("MSG");
                dt.Columns.Add("ORD");
            }
            return dt;
        }
        #endregion

        #region 点菜单、传菜单
        /// <summary>
        /// 按打印机名称打印（份数由调用方控制）：打印方式与纸张取自使用该打印机的部门或传菜部，
        /// 都没有（如本地打印的空名称）即驱动打印机、58mm
        /// </summary>
        public void PrintAddConsmumTag(string t1, string t2, string memo, string printName, DataTable dt, string barCode)
        {
            string print_tp = "0";
            string paper_tp = "0";
            // Settings come from the first department using this printer name, then from the first
            // delivery point. With neither, print type and paper stay "0". Always one copy.
            DataTable set = SqlHelper.ExecuteTables("SELECT Print_tp,Paper_tp FROM TBPlace WHERE Print0=@Print0", new GPParameter("@Print0", printName));
            if (set.Rows.Count == 0)
            {
                set = SqlHelper.ExecuteTables("SELECT Print_tp,Paper_tp FROM TBDelivery WHERE Prints=@Print0", new GPParameter("@Print0", printName));
            }
            if (set.Rows.Count > 0)
            {
                print_tp = set.Rows[0]["Print_tp"].ToString();
                paper_tp = set.Rows[0]["Paper_tp"].ToString();
            }
            new PrintTag().PrintAddConsmumTag(t1, t2, memo, printName, print_tp, paper_tp, "1", dt, barCode, 0);
        }

        /// <summary>
        /// 整桌一张
        /// </summary>
        public void PrintAddConsmumTagByPage(string t1, string t2, string memo, string printName, string Print_tp, string Paper_tp, string Print_cnt, DataTable dt, string barCode)
        {
            new PrintTag().PrintAddConsmumTag(t1, t2, memo, printName, Print_tp, Paper_tp, Print_cnt, dt, barCode, 0);
        }

        /// <summary>
        /// 一菜一张
        /// </summary>
        public void PrintAddConsmumTagByRow(string t1, string t2, string memo, string printName, string Print_tp, string Paper_tp, string Print_cnt, DataTable dt, string barCode)
        {
            new PrintTag().PrintAddConsmumTag(t1, t2, memo, printName, Print_tp, Paper_tp, Print_cnt, dt, barCode, 1);
        }

        /// <summary>
        /// 扫码点餐通知单（条码前缀 "2"）；标签纸按标签打印
        /// </summary>
        public void PrintScanAddConsmumTag(string t1, string t2, string memo, string printName, string Print_tp, string Paper_tp, string Print_cnt, DataTable dt, string barCode)
        {
            // Paper types other than "0" and "1" are sent through PrintTag; for paper "0" and "1"
            // the bytes are built here.
            if (Paper_tp != "0" && Paper_tp != "1")
            {
                new PrintTag().PrintAddConsmumTag(t1, t2, memo, printName, Print_tp, Paper_tp, Print_cnt, dt, barCode, 0);
                return;
            }
            PrintBytes(printName, Print_tp, Paper_tp, Print_cnt, () => PrinterHelper.PrintScanAddConsmumTag(t1, t2, memo, dt, barCode));
        }
        #endregion

        #region 结账单
        /// <summary>
        /// 结账单（前台打印机）：rp 前两行为单号、台号，其后为金额等
        /// </summary>
        public void PrintCheckOutTag(DataTable dt, string[] rp)
        {
            new PrintTag().PrintCheckOutTag(dt, rp);
        }

        /// <summary>
        /// 扫码点餐结账单（份数由调用方按前台的 Print_cnt 控制）
        /// </summary>
        public void PrintScanCheckOutTag(DataTable dt, string[] rp)
        {
            new PrintTag().PrintCheckOutTag(dt, rp);
        }

        /// <summary>
        /// 桌台结账单：flag "1" 结账后打印（含收款），"2" 结账前的消费清单；
        /// tables 每项 "InputID,TableID,UserID,服务费,餐台名"，param 为结账记录的参数（按参数名取值），
        /// change 找零，memos 备注，user 为会员 "姓名≡卡余额≡单位余额" 或其它说明
        /// </summary>
        public void PrintCheckOutTagS(string flag, ArrayList tables, string guestCount, GPParameter[] param, DataTable dtConsum, string change, string memos, string user)
        {
            List<string> rp = new List<string>();
            string names = "";
            foreach (object table in tables)
            {
                // Each entry needs at least five comma-separated fields or this throws. The fifth
                // is the table name, and the names are joined with commas.
                names += (names == "" ? "" : ",") + table.ToString().Split(',')[4];
            }
            // A name missing from param gives an empty value, and the label is still printed.
            rp.Add("账单号：" + GetParamVal(param, "InputID") + (flag == "2" ? "（预结单）" : ""));
            rp.Add("餐台号：" + names + "   [" + guestCount + "位]");
            rp.Add("消费总额：" + GetParamVal(param, "ConsumPrice"));
            AddMoney(rp, "服  务  费：", GetParamVal(param, "Service"));
            AddMoney(rp, "应收金额：", GetParamVal(param, "SumShould"));
            AddMoney(rp, "折扣金额：", GetParamVal(param, "CardDisCount"));
            AddMoney(rp, "优惠金额：", GetParamVal(param, "SuiyiDisCount"));
            // Only flag "1" prints payment lines and change; flag "2" instead marks the bill
            // number as a pre-bill.
            if (flag == "1")
            {
                AddMoney(rp, "会员卡支付：", GetParamVal(param, "ReceivedCard"));
                AddMoney(rp, "积分支付：", GetParamVal(param, "ReceivedTicket"));
                AddMoney(rp, "卡券支付：", GetParamVal(param, "ReceivedIC"));
                AddMoney(rp, "挂账金额：", GetParamVal(param, "ReceivedCredit"));
                AddMoney(rp, "现金实收：", GetParamVal(param, "ReceivedCash"));
                AddMoney(rp, "找      零：", change);
            }
            if (memos.Trim() != "")
            {
                rp.Add("备注：" + memos);
            }
            // The member text needs at least two ≡ fields, and only the first two are printed.
            if (user.IndexOf('≡') > -1)
            {
                rp.Add("会员：" + user.Split('≡')[0]);
                rp.Add("会员余额：" + user.Split('≡')[1]);
            }
            else if (user.Trim() != "")
            {
                rp.Add(user);
            }
            new PrintTag().PrintCheckOutTag(GetCheckOutTable(dtConsum), rp.ToArray());
        }

        /// <summary>
        /// 快餐结账单：flg 0 现金 1 会员卡 2 挂账 3 微信 4 支付宝 5 其它；djMoney 卡券、cashMoney 现金（其它支付时），
        /// payTxt 支付说明，memberInfo 为会员消费提交串 "店号≡卡号≡积分≡余额≌…"
        /// </summary>
        public void PrintCheckOutTagB(DataTable dtConsum, string inputID, string tableID, string price, decimal disCount, string payMoney, int flg, bool isCard, string djMoney, string cashMoney, string payTxt, string memberInfo)
        {
            string[] payName = new string[] { "现金", "会员卡", "挂账", "微信支付", "支付宝支付", "其它支付" };
            List<string> rp = new List<string>();
            rp.Add("账单号：" + inputID);
            rp.Add(GetTableLine(tableID, inputID));
            rp.Add("消费总额：" + price);
            AddMoney(rp, "优惠金额：", disCount.ToString());
            // Unlike the AddMoney lines, the paid amount is printed even when it is zero.
            rp.Add("实收金额：" + payMoney);
            // A flg outside 0 to 5 prints no payment method line.
            if (flg >= 0 && flg < payName.Length)
            {
                rp.Add("支付方式：" + payName[flg]);
            }
            if (flg == 5)
            {
                AddMoney(rp, "卡券金额：", djMoney);
                AddMoney(rp, "现      金：", cashMoney);
            }
            if (payTxt.Trim() != "")
            {
                rp.Add("备注：" + payTxt);
            }
            // Only the text before the first ≌ is used, and it needs at least four ≡ fields. The
            // first field is not printed.
            if (flg == 1 && isCard && memberInfo.IndexOf('≡') > -1)
            {
                string[] member = memberInfo.Split('≌')[0].Split('≡');
                rp.Add("会员卡号：" + member[1]);
                rp.Add("剩余积分：" + member[2]);
                rp.Add("卡内余额：" + member[3]);
            }
            new PrintTag().PrintCheckOutTag(GetCheckOutTable(dtConsum), rp.ToArray());
        }

        /// <summary>
        /// 手机点餐结账单：各支付方式的金额，会员 "姓名≡积分≡余额"，orderType 2 为外卖（电话、地址）
        /// </summary>
        public void PrintCheckOutTagAPP(DataTable dtConsum, string inputID, string tableID, string price, decimal disCount, string cashMoney, bool isMember, string cardMoney, string memberInfo, string wxMoney, string aliMoney,
            string icMoney, string icCardNo, decimal fee, string other, string tel, string address, decimal orderType)
        {
            List<string> rp = new List<string>();
            rp.Add("账单号：" + inputID);
            rp.Add(GetTableLine(tableID, inputID));
            rp.Add("消费总额：" + price);
            AddMoney(rp, "优惠金额：", disCount.ToString());
            AddMoney(rp, "现金支付：", cashMoney);
            AddMoney(rp, "微信支付：", wxMoney);
            AddMoney(rp, "支付宝支付：", aliMoney);
            if (isMember)
            {
                AddMoney(rp, "会员卡支付：", cardMoney);
            }
            AddMoney(rp, "卡券支付(" + icCardNo + ")：", icMoney);
            // Needs at least three ≡ fields: name, points and balance.
            if (memberInfo.IndexOf('≡') > -1)
            {
                string[] member = memberInfo.Split('≡');
                rp.Add("会员：" + member[0]);
                rp.Add("剩余积分：" + member[1]);
                rp.Add("卡内余额：" + member[2]);
            }
            if (orderType == 2)
            {
                rp.Add("外卖电话：" + tel);
                rp.Add("送餐地址：" + address);
            }
            new PrintTag().PrintCheckOutTag(GetCheckOutTable(dtConsum), rp.ToArray());
        }

        /// <summary>
        /// 微信/支付宝付款码单（前台打印机）：payFlg "1" 微信，其它支付宝
        /// </summary>
        public void PrintWeixinPayTag(DataTable dt, string[] rp, Image img, string payFlg)
        {
            PrintFrontBytes(() => PrinterHelper.PrintWeixinPayTag(ParamInfo.SHOP_NM, rp, dt, img, payFlg));
        }
        #endregion

        #region 提示单、会员凭证
        /// <summary>
        /// 提示单（点菜失败、服务铃等）
        /// </summary>
        public void PrintMessageTag(string title, string titleS, string printName, string Print_tp, string Paper_tp, string Print_cnt)
        {
            PrintBytes(printName, Print_tp, Paper_tp, Print_cnt, () => PrinterHelper.PrintMessageTag(title, titleS));
        }

        /// <summary>
        /// 带内容的提示单（厨房超时报表）
        /// </summary>
        public void PrintMessageTag(string title, string titleS, string message, string printName, string Print_tp, string Paper_tp, string Print_cnt)
        {
            PrintBytes(printName, Print_tp, Paper_tp, Print_cnt, () => PrinterHelper.PrintMessageTag1(title, titleS, message));
        }

        /// <summary>
        /// 会员存取款、转账凭证（前台打印机）
        /// </summary>
        public void PrintMemberMoney(string title, string[] rp)
        {
            PrintFrontBytes(() => PrinterHelper.PrintMemberMoney(title, rp));
        }
        #endregion

        #region 交款证、排队单、结账单查询（前台打印机）
        public void PrintEndWorkTag(string[] rp)
        {
            PrintFrontBytes(() => PrinterHelper.PrintEndWorkTag(rp));
        }

        public void PrintPaiduiTag(string title, string[] rp, Image img)
        {
            PrintFrontBytes(() => PrinterHelper.PrintPaiduiTag(title, rp, img));
        }

        public void PrintCountListTag(DataTable dt, string[] rp)
        {
            PrintFrontBytes(() => PrinterHelper.PrintCountListTag(dt, rp));
        }
        #endregion

        #region 发送
        /// <summary>
        /// 按打印设置发送小票字节（同 PrintTag）："不打印" 不发送，"本地打印" 为默认打印机；
        /// 纸张 0 每行 32 字节，其它 48 字节；Print_tp "1" 为网络打印机 IP:9100，否则驱动打印机
        /// </summary>
        private void PrintBytes(string printName, string Print_tp, string Paper_tp, string Print_cnt, Func<byte[]> getBytes)
        {
            // The "不打印" check comes first, so for it no bytes are built or sent.
            if (printName.Trim() == "不打印")
                return;
            if (printName.Trim() == "本地打印")
            {
                printName = "";
            }
            // Paper "0" gives 32 bytes per line; "1" and the label papers give 48. The width is
            // static and set before getBytes runs, so it also stays in effect for later prints.
            PrinterRowUtils.LINE_BYTE_SIZE = Paper_tp == "0" ? 32 : 48;
            byte[] buffer = getBytes();
            if (Print_tp == "1")
            {
                ZebraPrintHelper.TcpIpAddress = printName;
                ZebraPrintHelper.TcpPort = 9100;
                // Print_cnt must parse as an integer or this throws. The address and port are
                // static and shared by every network print.
                ZebraPrintHelper.SendBytesToTcpPrint(buffer, Convert.ToInt32(Print_cnt));
            }
            else
            {
                ZebraPrintHelper.SendBytesToPrinter(printName, buffer, Convert.ToInt32(Print_cnt));
            }
        }

        /// <summary>
        /// 前台（部门 "01"）打印机打印一份
        /// </summary>
        private void PrintFrontBytes(Func<byte[]> getBytes)
        {
            // Needs a row with PlaceID '01'; if there is none, Rows[0] throws.
            DataTable menu = SqlHelper.ExecuteTables("SELECT * FROM TBPlace WHERE PlaceID='01'");
            PrintBytes(menu.Rows[0]["Print0"].ToString(), menu.Rows[0]["Print_tp"].ToString(), menu.Rows[0]["Paper_tp"].ToString(), "1", getBytes);
        }
        #endregion

        #region 结账单内容
        /// <summary>
        /// 消费明细（MenuName、SPrice、Counts、Price 或 CountFlag、BuyFlag）转结账单打印表：退菜、转菜按 PRINTBACK（0、2）打印，赠送、外卖注明
        /// </summary>
        private DataTable GetCheckOutTable(DataTable dtConsum)
        {
            DataTable dt = CreatePrintTable(1);
            foreach (DataRow row in dtConsum.Rows)
            {
                string flag = row["BuyFlag"].ToString().Trim();
                string name = row["MenuName"].ToString();
                // 消费表（TBConsumList）的行没有金额列，按 单价×数量×计数 计
                decimal price = dtConsum.Columns.Contains("Price") ? Convert.ToDecimal(row["Price"]) : Convert.ToDecimal(row["SPrice"]) * Convert.ToDecimal(row["Counts"]) * Convert.ToDecimal(row["CountFlag"]);
                string pc = price.ToString("0.0");
                // Flags 2 and 4 are left off unless PRINTBACK is "0" or "2", and when printed they
                // show 0.0.
                if (flag == "2" || flag == "4")
                {
                    if (ParamInfo.PRINTBACK != "0" && ParamInfo.PRINTBACK != "2")
                        continue;
                    name += flag == "2" ? "(退)" : "(转)";
                    pc = "0.0";
                }
                else if (flag == "3")
                {
                    name += "(赠)";
                    pc = "0.0";
                }
                else if (flag == "6")
                {
                    // Flag 6 is marked but keeps its amount.
                    name += "(外)";
                }
                DataRow dr = dt.NewRow();
                dr["NM"] = name;
                // NUM shows the raw text of SPrice and Counts, unformatted.
                dr["NUM"] = row["SPrice"].ToString() + "×" + row["Counts"].ToString();
                dr["PC"] = pc;
                dt.Rows.Add(dr);
            }
            return dt;
        }

        /// <summary>
        /// 餐台号（PRINTNUMTYPE "0" 且有餐台）或取餐号（单号第 9 位起）
        /// </summary>
        private static string GetTableLine(string tableID, string inputID)
        {
            if (ParamInfo.PRINTNUMTYPE == "0" && tableID != "" && tableID != "0")
            {
                return "餐台号：" + tableID;
            }
            // E.g. a 12-character ID prints its last 4 characters. IDs of 8 characters or fewer
            // are printed whole.
            return "取餐号：" + (inputID.Length > 8 ? inputID.Substring(8) : inputID);
        }

        private static string GetParamVal(GPParameter[] param, string name)
        {
            // A null array throws. Null entries are skipped, names are compared without the
            // leading '@', and the first match wins.
            foreach (GPParameter p in param)
            {
                if (p != null && p.ParameterName.TrimStart('@') == name)
                {
                    return p.getVal();
                }
            }
            return "";
        }

        /// <summary>
        /// 金额大于零才打印
        /// </summary>
        private static void AddMoney(List<string> rp, string title, string money)
        {
            decimal value;
            // Non-numeric, zero and negative amounts print nothing, e.g. "12.34" prints 12.3.
            // Parsing follows the current culture.
            if (decimal.TryParse(money, out value) && value > 0)
            {
                rp.Add(title + value.ToString("0.0"));
            }
        }
        #endregion
    }
}
