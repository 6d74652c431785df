/*
 * Lets the user pay to raise the product to a higher level, either by scanning a QR code fetched
 * from the cloud service or by entering an agent number. The Load handler reads the shared login
 * level, registration flag and trial flag from ParamInfo. It labels the current level, disables
 * targets that do not apply and fetches a first code. Each option handler refreshes the price text
 * and the code through getQRCode when its button becomes checked. btnOK_Click posts the shop and
 * agent numbers on their own and reports the reply code.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using System.Data.SqlClient;

namespace TortaVo.OBRILIO
{
    public class BuyService : TortaVo.Common.Controls.BaseForm
    {
        /// <summary>
        /// Red line showing the upgrade price or the prompt to register; Load and every option
        /// handler rewrite it.
        /// </summary>
        private System.Windows.Forms.Label lbMsg2;
        private System.Windows.Forms.PictureBox AliImg;
        /// <summary>
        /// Shows the second part of the payment service reply; only the trial-level branches make
        /// it visible, and every option handler hides it first.
        /// </summary>
        private System.Windows.Forms.Label lbMsg; 
        private System.Windows.Forms.LinkLabel lkzhuce;
        private System.Windows.Forms.RadioButton rdoZY;
        private System.Windows.Forms.RadioButton rdoWL;
        private System.Windows.Forms.RadioButton rdoDL;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.PictureBox pictureBox1;
        /// <summary>
        /// Holds the QR image loaded from the first part of the service reply; rdoDL_CheckedChanged
        /// toggles its visibility.
        /// </summary>
        private System.Windows.Forms.PictureBox WxImg;
        private System.Windows.Forms.Label lbVersion;
        private System.Windows.Forms.RadioButton rdoQJ;
        private System.Windows.Forms.Label label1;
         
        private System.ComponentModel.IContainer components = null;
         
        public BuyService()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handles level values 0 to 3; any other value matches no branch and leaves the designer
        /// texts and the pre-checked rdoZY as they are. Prices go to getQRCode in hundredths of a
        /// yuan, so 188 yuan is sent as "18800".
        /// </summary>
        private void BuyService_Load(object sender, System.EventArgs e)
        { 
            if (TortaVo.Common.Function.ParamInfo.LOGIN_GUBUM == 0)
            {
                lbVersion.Text = "当前版本是免费版！";
                // Unregistered free users can pick no target and get no code; the register link is
                // the only path open to them.
                if (TortaVo.Common.Function.ParamInfo.REG_YN == 0)//注册版				   
                {
                    lkzhuce.Visible = true;
                    rdoZY.Enabled = false;
                    rdoQJ.Enabled = false;
                    rdoWL.Enabled = false;
                    rdoDL.Enabled = false;
                    lbMsg2.Text = "您还没有注册，请先注册！";               
                }
                else
                {                    
                    lbMsg2.Text = "免费版升级专业版需要支付188元";
                    getQRCode("18800");
                }
            }
            else if (TortaVo.Common.Function.ParamInfo.LOGIN_GUBUM == 3)
            {
                // With the trial flag at 0, every option is locked and no code is fetched, so
                // WxImg keeps its designer image.
                if (TortaVo.Common.Function.ParamInfo.TEST_YN == 0)
                {
                    lbVersion.Text = "当前版本是旗舰版！";
                    rdoZY.Enabled = false;
                    rdoQJ.Enabled = false;
                    rdoWL.Enabled = false;
                    rdoDL.Enabled = false;
                    lbMsg2.Text = "";
                }
                else
                {
                    lbVersion.Text = "当前版本是试用版！";
                    lbMsg2.Text = "试用版升级专业版需要支付188元";
                    lbMsg.Visible = true;
                    getQRCode("18800"); 
                }
            }
            else if (TortaVo.Common.Function.ParamInfo.LOGIN_GUBUM == 1)
            {
                lbVersion.Text = "当前版本是专业版！";
                rdoZY.Enabled = false;
                rdoDL.Enabled = false;

                // Checking rdoWL unchecks rdoZY and raises rdoWL_CheckedChanged, which for this
                // level already sets the same text and fetches the same code before the lines
                // below repeat it.
                rdoWL.Checked = true;
                lbMsg2.Text = "专业版升级网络版需要支付200元";
                getQRCode("20000");
            }
            else if (TortaVo.Common.Function.ParamInfo.LOGIN_GUBUM == 2)
            {
                lbVersion.Text = "当前版本是网络版！";
                rdoZY.Enabled = false;
                rdoDL.Enabled = false;
                rdoWL.Enabled = false;
                // This likewise raises rdoQJ_CheckedChanged, whose level-2 branch sets this same
                // text and code.
                rdoQJ.Checked = true;
                lbMsg2.Text = "网络版升级旗舰版需要支付1000元";
                getQRCode("100000");
            }
        }

        /// <summary>
        /// Posts one form field made of four parts joined by '≌': a literal 1, VPN_ID, the current
        /// time and the price. It expects a UTF-8 reply of the form image-location≌text. The hh in
        /// the time format is the 12-hour clock, so 2 pm is written as 02.
        /// </summary>
        private void getQRCode(string prc)
        {
            System.Net.WebClient wc = new System.Net.WebClient();
            wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded");

            System.Collections.Specialized.NameValueCollection data = new System.Collections.Specialized.NameValueCollection();
            data.Add("var_data", "1≌" + Common.Function.ParamInfo.VPN_ID + "≌" + DateTime.Now.ToString("yyyyMMddhhmmss") + "≌" + prc);

            Byte[] rData;
            String rText;
            try
            {
                rData = wc.UploadValues(Common.Function.ParamInfo.HTTPS + Common.Function.ParamInfo.MSW_IP + "/NativePay/GetWxPayQrCode/0", "POST", data);
                rText = System.Text.Encoding.UTF8.GetString(rData);
                // lbMsg is set before the image loads; a reply without '≌' splits into one part,
                // so index 1 throws and the catch below runs.
                lbMsg.Text = rText.Split('≌')[1];
                // PictureBox.Load fetches the image synchronously from the location in part 0, so
                // the form waits until the fetch completes.
                WxImg.Load(rText.Split('≌')[0]);
            }
            catch (Exception)
            {
                // A network failure, a malformed reply and a bad image all end here with the same
                // message, and the previous QR image stays in place.
                MessageBox.Show("云端服务器连接失败,请检查您的网络是否畅通后，请重新试一下");
            } 
        }

        /// <summary>
        /// Wired to lkzhuce, which Load shows only for an unregistered free user, so on that path
        /// the Register dialog opens; levels 2, 3 and 4 would open a new BuyService dialog instead.
        /// </summary>
        private void linkLabel7_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        { 
            if (Common.Function.ParamInfo.LOGIN_GUBUM == 2 || Common.Function.ParamInfo.LOGIN_GUBUM == 3 || Common.Function.ParamInfo.LOGIN_GUBUM == 4)
            {
                new BuyService().ShowDialog();
            }
            else
            {
                new Register().ShowDialog(); 
            }
        }
         
        /// <summary>
        /// Agent route: sends the shop number and the trimmed agent number through LoadingYun and
        /// maps the reply. Replies "1", "2" and "3" name an error; any other reply, an empty one
        /// included, is shown as success.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // Whitespace-only input counts as empty and stops before any request is made.
            if (textBox1.Text.Trim() == "")
            {
                System.Windows.Forms.MessageBox.Show("请输入代理商编号！");
                return;
            }

            System.Collections.Specialized.NameValueCollection data = new System.Collections.Specialized.NameValueCollection();
            data.Add("shopId", Common.Function.ParamInfo.SHOP_ID);
            data.Add("agentId", textBox1.Text.Trim());
            string rData = "";
            try
            {
                rData = LoadingYun(data, Common.Function.ParamInfo.HTTPS + Common.Function.ParamInfo.MSW_IP + "/Shops/Haocanyin_V2/SetAgentPay/0");
             
                if (rData == "1")
                {
                    System.Windows.Forms.MessageBox.Show("代理商编号有误！");
                }
                else if (rData == "2")
                {
                    System.Windows.Forms.MessageBox.Show("代理商编剩余库存不足！");
                }
                else if (rData == "3")
                {
                    System.Windows.Forms.MessageBox.Show("商家编号有误！");
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("申请网络认证成功！");
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the request show their own message, not the fixed connection
                // text that getQRCode uses.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Each option handler also runs when its button is unchecked, so the Checked test lets
        /// only the newly selected button act. Only registered free users and trial users get a
        /// price and a code here.
        /// </summary>
        private void rdoZY_CheckedChanged(object sender, System.EventArgs e)
        {
            if (rdoZY.Checked)
            {
                lbMsg.Visible = false;
                if (TortaVo.Common.Function.ParamInfo.LOGIN_GUBUM == 0)
                {
                    if (TortaVo.Common.Function.ParamInfo.REG_YN == 1)
                    {
                        lbMsg2.Text = "免费版升级专业版需要支付188元";
                        getQRCode("18800");
                    }
                }
                else if (TortaVo.Common.Function.ParamInfo.LOGIN_GUBUM == 3)
                {
                    if (TortaVo.Common.Function.ParamInfo.TEST_YN == 1)
                    {
                        lbMsg2.Text = "试用版升级专业版需要支付188元"; 
                        lbMsg.Visible = true;
                        getQRCode("18800");
                    }
                }
            }
        }

        /// <summary>
        /// Besides the free and trial branches, level 1 gets the professional-to-network price;
        /// Load disables this option for level 2.
        /// </summary>
        private void rdoWL_CheckedChanged(object sender, System.EventArgs e)
        {
            if (rdoWL.Checked)
            {
                lbMsg.Visible = false;
                if (TortaVo.Common.Function.ParamInfo.LOGIN_GUBUM == 0)
                {
                    if (TortaVo.Common.Function.ParamInfo.REG_YN == 1)
                    {
                        lbMsg2.Text = "免费版升级网络版需要支付388元";
                        getQRCode("38800");
                    }
                }
                else if (TortaVo.Common.Function.ParamInfo.LOGIN_GUBUM == 3)
                {
                    if (TortaVo.Common.Function.ParamInfo.TEST_YN == 1)
                    {
                        lbMsg2.Text = "试用版升级网络版需要支付388元";
                        lbMsg.Visible = true;
                        getQRCode("38800");
                    }
                }
                else if (TortaVo.Common.Function.ParamInfo.LOGIN_GUBUM == 1)
                {
                    lbMsg2.Text = "专业版升级网络版需要支付200元";
                    getQRCode("20000");
                }
            }
        }

        /// <summary>
        /// Covers levels 0 to 2 plus trial; the level-2 branch is the one reached when Load checks
        /// rdoQJ.
        /// </summary>
        private void rdoQJ_CheckedChanged(object sender, System.EventArgs e)
        {
            if (rdoQJ.Checked)
            {
                lbMsg.Visible = false;
                if (TortaVo.Common.Function.ParamInfo.LOGIN_GUBUM == 0)
                {
                    if (TortaVo.Common.Function.ParamInfo.REG_YN == 1)
                    {
                        lbMsg2.Text = "免费版升级旗舰版需要支付1388元";
                        getQRCode("138800");
                    }
                }
                else if (TortaVo.Common.Function.ParamInfo.LOGIN_GUBUM == 3)
                {
                    if (TortaVo.Common.Function.ParamInfo.TEST_YN == 1)
                    {
                        lbMsg2.Text = "试用版升级旗舰版需要支付1388元";
                        lbMsg.Visible = true;
                        getQRCode("138800");
                    }
                }
                else if (TortaVo.Common.Function.ParamInfo.LOGIN_GUBUM == 1)
                {
                    lbMsg2.Text = "专业版升级旗舰版需要支付1200元";
                    getQRCode("120000");
                }
                else if (TortaVo.Common.Function.ParamInfo.LOGIN_GUBUM == 2)
                {
                    lbMsg2.Text = "网络版升级旗舰版需要支付1000元";
                    getQRCode("100000");
                }
            }
        }

        /// <summary>
        /// The agent option fetches no code. WxImg lies over textBox1 and btnOK, so hiding it
        /// reveals the agent route, and picking another option covers it again.
        /// </summary>
        private void rdoDL_CheckedChanged(object sender, System.EventArgs e)
        {
            if (rdoDL.Checked)
            {
                WxImg.Visible = false;
            }
            else
            {
                WxImg.Visible = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout: rdoZY starts checked, and lkzhuce, lbMsg and AliImg start hidden. WxImg
        /// is added ahead of textBox1 and btnOK, so it sits above them.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BuyService));
            this.lbMsg2 = new System.Windows.Forms.Label();
            this.AliImg = new System.Windows.Forms.PictureBox();
            this.lbMsg = new System.Windows.Forms.Label();
            this.lkzhuce = new System.Windows.Forms.LinkLabel();
            this.rdoZY = new System.Windows.Forms.RadioButton();
            this.rdoWL = new System.Windows.Forms.RadioButton();
            this.rdoDL = new System.Windows.Forms.RadioButton();
            this.label3 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.WxImg = new System.Windows.Forms.PictureBox();
            this.lbVersion = new System.Windows.Forms.Label();
            this.rdoQJ = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.AliImg)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.WxImg)).BeginInit();
            this.SuspendLayout();
            // 
            // lbMsg2
            // 
            this.lbMsg2.AutoSize = true;
            this.lbMsg2.Font = new System.Drawing.Font("宋体", 11F, System.Drawing.FontStyle.Bold);
            this.lbMsg2.ForeColor = System.Drawing.Color.Red;
            this.lbMsg2.Location = new System.Drawing.Point(21, 54);
            this.lbMsg2.Name = "lbMsg2";
            this.lbMsg2.Size = new System.Drawing.Size(103, 15);
            this.lbMsg2.TabIndex = 7;
            this.lbMsg2.Text = "微信扫描下方";
            // 
            // AliImg
            // 
            this.AliImg.Image = TortaVo.Properties.Resources.PRINT_TAGE_XCX;
            this.AliImg.Location = new System.Drawing.Point(596, 278);
            this.AliImg.Name = "AliImg";
            this.AliImg.Size = new System.Drawing.Size(32, 34);
            this.AliImg.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.AliImg.TabIndex = 8;
            this.AliImg.TabStop = false;
            this.AliImg.Visible = false;
            // 
            // lbMsg
            // 
            this.lbMsg.AutoSize = true;
            this.lbMsg.Font = new System.Drawing.Font("宋体", 11F, System.Drawing.FontStyle.Bold);
            this.lbMsg.ForeColor = System.Drawing.Color.Black;
            this.lbMsg.Location = new System.Drawing.Point(168, 23);
            this.lbMsg.Name = "lbMsg";
            this.lbMsg.Size = new System.Drawing.Size(55, 15);
            this.lbMsg.TabIndex = 16;
            this.lbMsg.Text = "微信扫";
            this.lbMsg.Visible = false;
            // 
            // lkzhuce
            // 
            this.lkzhuce.AutoSize = true;
            this.lkzhuce.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lkzhuce.LinkColor = System.Drawing.Color.Blue;
            this.lkzhuce.Location = new System.Drawing.Point(169, 24);
            this.lkzhuce.Name = "lkzhuce";
            this.lkzhuce.Size = new System.Drawing.Size(57, 12);
            this.lkzhuce.TabIndex = 162;
            this.lkzhuce.TabStop = true;
            this.lkzhuce.Text = "马上注册";
            this.lkzhuce.Visible = false;
            this.lkzhuce.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel7_LinkClicked);
            // 
            // rdoZY
            // 
            this.rdoZY.AutoSize = true;
            this.rdoZY.Checked = true;
            this.rdoZY.Font = new System.Drawing.Font("宋体", 11F, System.Drawing.FontStyle.Bold);
            this.rdoZY.ForeColor = System.Drawing.Color.Green;
            this.rdoZY.Location = new System.Drawing.Point(480, 19);
            this.rdoZY.Name = "rdoZY";
            this.rdoZY.Size = new System.Drawing.Size(105, 19);
            this.rdoZY.TabIndex = 165;
            this.rdoZY.TabStop = true;
            this.rdoZY.Text = "升级专业版";
            this.rdoZY.UseVisualStyleBackColor = true;
            this.rdoZY.CheckedChanged += new System.EventHandler(this.rdoZY_CheckedChanged);
            // 
            // rdoWL
            // 
            this.rdoWL.AutoSize = true;
            this.rdoWL.Font = new System.Drawing.Font("宋体", 11F, System.Drawing.FontStyle.Bold);
            this.rdoWL.ForeColor = System.Drawing.Color.Green;
            this.rdoWL.Location = new System.Drawing.Point(602, 19);
            this.rdoWL.Name = "rdoWL";
            this.rdoWL.Size = new System.Drawing.Size(105, 19);
            this.rdoWL.TabIndex = 166;
            this.rdoWL.Text = "升级网络版";
            this.rdoWL.UseVisualStyleBackColor = true;
            this.rdoWL.CheckedChanged += new System.EventHandler(this.rdoWL_CheckedChanged);
            // 
            // rdoDL
            // 
            this.rdoDL.AutoSize = true;
            this.rdoDL.Font = new System.Drawing.Font("宋体", 11F, System.Drawing.FontStyle.Bold);
            this.rdoDL.ForeColor = System.Drawing.Color.Green;
            this.rdoDL.Location = new System.Drawing.Point(602, 52);
            this.rdoDL.Name = "rdoDL";
            this.rdoDL.Size = new System.Drawing.Size(73, 19);
            this.rdoDL.TabIndex = 167;
            this.rdoDL.Text = "代理版";
            this.rdoDL.UseVisualStyleBackColor = true;
            this.rdoDL.CheckedChanged += new System.EventHandler(this.rdoDL_CheckedChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("宋体", 11F, System.Drawing.FontStyle.Bold);
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.Location = new System.Drawing.Point(477, 102);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(87, 15);
            this.label3.TabIndex = 168;
            this.label3.Text = "代理商编号";
            // 
            // textBox1
            // 
            this.textBox1.Font = new System.Drawing.Font("宋体", 12F);
            this.textBox1.Location = new System.Drawing.Point(480, 121);
            this.textBox1.Name = "textBox1";
            this.textBox1.PasswordChar = '*';
            this.textBox1.Size = new System.Drawing.Size(225, 26);
            this.textBox1.TabIndex = 169;
            // 
            // btnOK
            // 
            this.btnOK.BackColor = System.Drawing.Color.FromArgb(192, 255, 192);
            this.btnOK.FlatAppearance.BorderColor = System.Drawing.Color.LightSteelBlue;
            this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOK.ForeColor = System.Drawing.SystemColors.Highlight;
            this.btnOK.Location = new System.Drawing.Point(596, 167);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(109, 35);
            this.btnOK.TabIndex = 190;
            this.btnOK.Text = "确认申请";
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = TortaVo.Properties.Resources.sys_version;
            this.pictureBox1.Location = new System.Drawing.Point(24, 88);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(417, 233);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 191;
            this.pictureBox1.TabStop = false;
            // 
            // WxImg
            // 
            this.WxImg.Image = TortaVo.Properties.Resources.haocanyin;
            this.WxImg.Location = new System.Drawing.Point(480, 88);
            this.WxImg.Name = "WxImg";
            this.WxImg.Size = new System.Drawing.Size(227, 229);
            this.WxImg.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.WxImg.TabIndex = 192;
            this.WxImg.TabStop = false;
            // 
            // lbVersion
            // 
            this.lbVersion.AutoSize = true;
            this.lbVersion.Font = new System.Drawing.Font("宋体", 11F, System.Drawing.FontStyle.Bold);
            this.lbVersion.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lbVersion.Location = new System.Drawing.Point(21, 23);
            this.lbVersion.Name = "lbVersion";
            this.lbVersion.Size = new System.Drawing.Size(135, 15);
            this.lbVersion.TabIndex = 193;
            this.lbVersion.Text = "当前版本是免费版";
            // 
            // rdoQJ
            // 
            this.rdoQJ.AutoSize = true;
            this.rdoQJ.Font = new System.Drawing.Font("宋体", 11F, System.Drawing.FontStyle.Bold);
            this.rdoQJ.ForeColor = System.Drawing.Color.Green;
            this.rdoQJ.Location = new System.Drawing.Point(480, 52);
            this.rdoQJ.Name = "rdoQJ";
            this.rdoQJ.Size = new System.Drawing.Size(105, 19);
            this.rdoQJ.TabIndex = 194;
            this.rdoQJ.Text = "升级旗舰版";
            this.rdoQJ.UseVisualStyleBackColor = true;
            this.rdoQJ.CheckedChanged += new System.EventHandler(this.rdoQJ_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 11F, System.Drawing.FontStyle.Bold);
            this.label1.ForeColor = System.Drawing.Color.Green;
            this.label1.Location = new System.Drawing.Point(544, 329);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(103, 15);
            this.label1.TabIndex = 195;
            this.label1.Text = "微信扫描支付";
            // 
            // BuyService
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(725, 358);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.rdoQJ);
            this.Controls.Add(this.lbVersion);
            this.Controls.Add(this.WxImg);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.rdoDL);
            this.Controls.Add(this.rdoWL);
            this.Controls.Add(this.rdoZY);
            this.Controls.Add(this.lkzhuce);
            this.Controls.Add(this.lbMsg);
            this.Controls.Add(this.AliImg);
            this.Controls.Add(this.lbMsg2);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "BuyService";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "申请网络认证";
            this.Load += new System.EventHandler(this.BuyService_Load);
            ((System.ComponentModel.ISupportInitialize)(this.AliImg)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.WxImg)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
