using System;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;

namespace TortaVo.OBRILIO
{
    /// <summary>
    /// 电子秤称重：从串口 "COM"+CHENG_PORT 读取电子秤不断发来的重量（每行一个以 kg 计的读数，
    /// 如 "ST,GS,+  1.234kg"），显示最新的读数；确定后重量留在 ParamInfo.ZHONG_LIANG，返回 OK。
    /// </summary>
    public class ChengZhong : BaseForm
    {
        private Label lbTitle;
        private Label lbWeight;
        private Button btnOK;
        private Button btnCancel;

        private SerialPort port;
        private Stream stream;
        // 最新读到的重量
        private string weight = "";

        public ChengZhong()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lbTitle = new System.Windows.Forms.Label();
            this.lbWeight = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbTitle
            // 
            this.lbTitle.Location = new System.Drawing.Point(10, 20);
            this.lbTitle.Name = "lbTitle";
            this.lbTitle.Size = new System.Drawing.Size(80, 40);
            this.lbTitle.Text = "重量(kg)";
            this.lbTitle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbWeight
            // 
            this.lbWeight.Font = new System.Drawing.Font("宋体", 18F, System.Drawing.FontStyle.Bold);
            this.lbWeight.Location = new System.Drawing.Point(96, 20);
            this.lbWeight.Name = "lbWeight";
            this.lbWeight.Size = new System.Drawing.Size(190, 40);
            this.lbWeight.Text = "正在读取...";
            this.lbWeight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnOK
            // 
            this.btnOK.Enabled = false;
            this.btnOK.Location = new System.Drawing.Point(96, 80);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 29);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "确定";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(198, 80);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 29);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "取消";
            // 
            // ChengZhong
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(300, 125);
            this.Controls.Add(this.lbTitle);
            this.Controls.Add(this.lbWeight);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChengZhong";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "电子秤称重";
            this.Load += new System.EventHandler(this.ChengZhong_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ChengZhong_FormClosed);
            this.ResumeLayout(false);
        }

        private void ChengZhong_Load(object sender, EventArgs e)
        {
            port = new SerialPort("COM" + ParamInfo.CHENG_PORT, 9600, Parity.None, 8, StopBits.One);
            try
            {
                stream = ComPort.Open(port);
            }
            catch (Exception)
            {
                // 打不开电子秤时只能取消，调用方提示重量获取失败
                lbWeight.Text = "电子秤连接失败！";
                return;
            }
            Thread reader = new Thread(ReadWeight);
            // Background, so a ReadLine blocked on the port cannot keep the process alive.
            reader.IsBackground = true;
            reader.Start(stream);
        }

        /// <summary>
        /// 后台逐行读取电子秤读数，取每行中的数字显示
        /// </summary>
        private void ReadWeight(object s)
        {
            try
            {
                StreamReader reader = new StreamReader((Stream)s, Encoding.ASCII);
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    Match m = Regex.Match(line, @"\d+(\.\d+)?");
                    if (!m.Success)
                    {
                        continue;
                    }
                    // Only the first run of digits is kept, and the sign is not part of it, so
                    // "ST,GS,+  1.234kg" gives "1.234". Leading zeros are dropped.
                    string value = decimal.Parse(m.Value, CultureInfo.InvariantCulture).ToString();
                    // The controls and weight are touched only on the UI thread, so btnOK_Click
                    // reads a whole value.
                    this.BeginInvoke(new Action(() =>
                    {
                        weight = value;
                        lbWeight.Text = value;
                        // OK stays disabled until the first reading arrives, so ZHONG_LIANG is
                        // never set to the empty initial weight.
                        btnOK.Enabled = true;
                    }));
                }
            }
            catch (Exception)
            {
                // 窗口关闭时串口随之关闭，读取到此结束
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            ParamInfo.ZHONG_LIANG = weight;
            this.DialogResult = DialogResult.OK;
        }

        private void ChengZhong_FormClosed(object sender, FormClosedEventArgs e)
        {
            // stream is null when opening failed, and then no reader thread was started.
            if (stream != null)
            {
                stream.Close();
                port.Close();
            }
        }
    }
}
