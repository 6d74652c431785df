using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;

namespace TortaVo.OBRILIO
{
    /// <summary>
    /// 交班：当前收银员本营业日已结账账单的合计（按结账方式分列）与商品销售明细；交班时在前台打印机打印交款证
    /// （PrintEndWorkTag）并返回 OK，主界面随后要求重新登录
    /// </summary>
    public class EndWork : BaseForm
    {
        private TextBox txtInfo;
        private Button btnOK;
        private Button btnCancel;

        private string[] rp = new string[0];

        public EndWork()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.txtInfo = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txtInfo
            // 
            this.txtInfo.Location = new System.Drawing.Point(10, 10);
            this.txtInfo.Multiline = true;
            this.txtInfo.Name = "txtInfo";
            this.txtInfo.ReadOnly = true;
            this.txtInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtInfo.Size = new System.Drawing.Size(360, 380);
            this.txtInfo.TabStop = false;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(190, 400);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(85, 29);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "交  班";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(285, 400);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(85, 29);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "取  消";
            // 
            // EndWork
            // 
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(380, 440);
            this.Controls.Add(this.txtInfo);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EndWork";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "交班";
            this.Load += new System.EventHandler(this.EndWork_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void EndWork_Load(object sender, EventArgs e)
        {
            // Server time sets both the business day and the handover time, so a wrong local clock
            // does not shift them.
            DateTime now = gf.GetServerTime();
            string where = "EndUserID=@EndUserID AND EndWorkTime=@EndWorkTime";
            // The same where is reused in the goods subquery below, so both parameters have to be
            // passed again there.
            DataRow t = ConsumListS.GetTotals(where, new GPParameter("@EndUserID", ParamInfo.USER_ID), new GPParameter("@EndWorkTime", now.ToString("yyyyMMdd")));

            // 商品销售明细：品名、数量、金额（赠送的数量计入，金额不计）
            DataTable goods = SqlHelper.ExecuteTables("SELECT MenuName,SUM(Counts) Counts,SUM(SPrice*Counts*CountFlag) Price FROM TBEndConsumList WHERE InputID IN (SELECT InputID FROM TBCheckIn WHERE IsSettle=1 AND " + where + ") GROUP BY MenuName ORDER BY MenuName",
                new GPParameter("@EndUserID", ParamInfo.USER_ID), new GPParameter("@EndWorkTime", now.ToString("yyyyMMdd")));
            List<string> sales = new List<string>();
            foreach (DataRow dr in goods.Rows)
            {
                // Each line reads like "Tea  ×2.0  16.0".
                sales.Add(dr["MenuName"] + "  ×" + Convert.ToDecimal(dr["Counts"]).ToString("0.0") + "  " + Convert.ToDecimal(dr["Price"]).ToString("0.0"));
            }

            // The order of rp is what PrintEndWorkTag reads. "--" marks a separator, and the last
            // entry holds all sales lines joined by "|", so a menu name containing "|" splits.
            rp = new string[] {
                "收 银 员：" + ParamInfo.USER_NAME,
                "营业日期：" + now.ToString("yyyy-MM-dd"),
                "交班时间：" + now.ToString("yyyy-MM-dd HH:mm"),
                "账 单 数：" + t["Cnt"],
                "消费总额：" + ConsumListS.Money(t, "ConsumPrice"),
                "优惠金额：" + ConsumListS.Money(t, "DisCount"),
                "赠送金额：" + ConsumListS.Money(t, "Zeng"),
                "--",
                "现    金：" + ConsumListS.Money(t, "Cash"),
                "会 员 卡：" + ConsumListS.Money(t, "Card"),
                "卡    券：" + ConsumListS.Money(t, "IC"),
                "挂    账：" + ConsumListS.Money(t, "Credit"),
                "微    信：" + ConsumListS.Money(t, "Weixin"),
                "支 付 宝：" + ConsumListS.Money(t, "Ali"),
                "--",
                "应交现金：" + ConsumListS.Money(t, "Cash"),
                "交 款 人：" + ParamInfo.USER_NAME,
                "接 款 人：",
                string.Join("|", sales.ToArray()) };

            List<string> lines = new List<string>();
            // The last entry is skipped here, because the sales lines are shown one per line after
            // the rule.
            for (int i = 0; i < rp.Length - 1; i++)
            {
                lines.Add(rp[i] == "--" ? "------------------------------" : rp[i]);
            }
            lines.Add("------------------------------");
            lines.AddRange(sales);
            txtInfo.Text = string.Join("\r\n", lines.ToArray());
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            PrintEndWorkTag(rp);
            // OK is set only after PrintEndWorkTag returns. The caller then asks for a new login.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
