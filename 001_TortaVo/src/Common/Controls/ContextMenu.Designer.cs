using System.Windows.Forms;
using System;
namespace TortaVo.Common.Controls
{

    public class ContextMenu : Form
    {
        public ContextMenu()
        {
            InitializeComponent();
        }

        private string flg0_;
        private string flg1_;
        private string selectVal_;

        public string flg0
        {
            get { return flg0_; }
            set { this.flg0_ = value; }
        }

        public string flg1
        {
            get { return flg1_; }
            set { this.flg1_ = value; }
        }

        public string selectVal
        {
            get { return selectVal_; }
            set { this.selectVal_ = value; }
        }

        private void ContextMenu_Load(object sender, EventArgs e)
        {

            if (flg0_ == "0")
            {
                if (flg1_ == "4")
                {
                    this.lb1.Visible = false;
                    this.lb2.Visible = false;
                    this.lb3.Visible = false;
                    this.lb4.Visible = false;
                    this.lb5.Visible = false;
                    this.lb6.Visible = true;
                    this.lb7.Visible = false;
                    this.ln1.Visible = false;
                    this.ln2.Visible = false;
                    this.ln3.Visible = false;
                    this.ln4.Visible = false;
                    this.ln5.Visible = false;
                    this.ln6.Visible = true;
                    this.ln7.Visible = false;
                    this.Height = 142;
                }
                if (flg1_ == "1")
                {
                    this.lb1.Visible = false;
                    this.lb2.Visible = true;
                    this.lb3.Visible = false;
                    this.lb4.Visible = false;
                    this.lb5.Visible = false;
                    this.lb6.Visible = true;
                    this.lb7.Visible = false;
                    this.ln1.Visible = false;
                    this.ln2.Visible = true;
                    this.ln3.Visible = false;
                    this.ln4.Visible = false;
                    this.ln5.Visible = false;
                    this.ln6.Visible = true;
                    this.ln7.Visible = false;
                    this.Height = 213;
                }
                else if (flg1_ == "2")
                {
                    this.lb1.Visible = true;
                    this.lb2.Visible = false;
                    this.lb3.Visible = true;
                    this.lb4.Visible = true;
                    this.lb5.Visible = true;
                    this.lb6.Visible = false;
                    this.lb7.Visible = false;
                    this.ln1.Visible = true;
                    this.ln2.Visible = false;
                    this.ln3.Visible = true;
                    this.ln4.Visible = true;
                    this.ln5.Visible = true;
                    this.ln6.Visible = false;
                    this.ln7.Visible = false;
                    this.Height = 355;
                }
                else if (flg1_ == "3")
                {
                    this.lb1.Visible = false;
                    this.lb2.Visible = true;
                    this.lb3.Visible = false;
                    this.lb4.Visible = false;
                    this.lb5.Visible = false;
                    this.lb6.Visible = false;
                    this.lb7.Visible = false;
                    this.ln1.Visible = false;
                    this.ln2.Visible = true;
                    this.ln3.Visible = false;
                    this.ln4.Visible = false;
                    this.ln5.Visible = false;
                    this.ln6.Visible = false;
                    this.ln7.Visible = false;
                    this.Height = 142;
                }
            }
            else
            {
                if (flg1_ == "4")
                {
                    this.lb1.Visible = false;
                    this.lb2.Visible = false;
                    this.lb3.Visible = false;
                    this.lb4.Visible = false;
                    this.lb5.Visible = false;
                    this.lb6.Visible = true;
                    this.lb7.Visible = false;
                    this.ln1.Visible = false;
                    this.ln2.Visible = false;
                    this.ln3.Visible = false;
                    this.ln4.Visible = false;
                    this.ln5.Visible = false;
                    this.ln6.Visible = true;
                    this.ln7.Visible = false;
                    this.Height = 142;
                }
                if (flg1_ == "1")
                {
                    this.lb1.Visible = false;
                    this.lb2.Visible = false;
                    this.lb3.Visible = true;
                    this.lb4.Visible = false;
                    this.lb5.Visible = false;
                    this.lb6.Visible = false;
                    this.lb7.Visible = false;
                    this.ln1.Visible = false;
                    this.ln2.Visible = false;
                    this.ln3.Visible = true;
                    this.ln4.Visible = false;
                    this.ln5.Visible = false;
                    this.ln6.Visible = false;
                    this.ln7.Visible = false;
                    this.Height = 142;
                }
                if (flg1_ == "2")
                {
                    this.lb1.Visible = false;
                    this.lb2.Visible = false;
                    this.lb3.Visible = true;
                    this.lb4.Visible = true;
                    this.lb5.Visible = false;
                    this.lb6.Visible = false;
                    this.lb7.Visible = true;
                    this.ln1.Visible = false;
                    this.ln2.Visible = false;
                    this.ln3.Visible = true;
                    this.ln4.Visible = true;
                    this.ln5.Visible = false;
                    this.ln6.Visible = false;
                    this.ln7.Visible = true;
                    this.Height = 284;
                }
            }
        }

        private void lb8_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void lb_Click(object sender, EventArgs e)
        {
            this.selectVal_ = ((Label)sender).Name.Substring(2);
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.lb8 = new System.Windows.Forms.Label();
            this.ln7 = new System.Windows.Forms.Label();
            this.lb7 = new System.Windows.Forms.Label();
            this.ln6 = new System.Windows.Forms.Label();
            this.lb6 = new System.Windows.Forms.Label();
            this.ln5 = new System.Windows.Forms.Label();
            this.lb5 = new System.Windows.Forms.Label();
            this.ln4 = new System.Windows.Forms.Label();
            this.lb4 = new System.Windows.Forms.Label();
            this.ln3 = new System.Windows.Forms.Label();
            this.lb3 = new System.Windows.Forms.Label();
            this.ln2 = new System.Windows.Forms.Label();
            this.lb2 = new System.Windows.Forms.Label();
            this.ln1 = new System.Windows.Forms.Label();
            this.lb1 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.lb8);
            this.panel1.Controls.Add(this.ln7);
            this.panel1.Controls.Add(this.lb7);
            this.panel1.Controls.Add(this.ln6);
            this.panel1.Controls.Add(this.lb6);
            this.panel1.Controls.Add(this.ln5);
            this.panel1.Controls.Add(this.lb5);
            this.panel1.Controls.Add(this.ln4);
            this.panel1.Controls.Add(this.lb4);
            this.panel1.Controls.Add(this.ln3);
            this.panel1.Controls.Add(this.lb3);
            this.panel1.Controls.Add(this.ln2);
            this.panel1.Controls.Add(this.lb2);
            this.panel1.Controls.Add(this.ln1);
            this.panel1.Controls.Add(this.lb1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(172, 602);
            this.panel1.TabIndex = 0;
            // 
            // lb8
            // 
            this.lb8.Dock = System.Windows.Forms.DockStyle.Top;
            this.lb8.Location = new System.Drawing.Point(0, 497);
            this.lb8.Name = "lb8";
            this.lb8.Size = new System.Drawing.Size(170, 70);
            this.lb8.TabIndex = 14;
            this.lb8.Text = "取消选取";
            this.lb8.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lb8.Click += new EventHandler(lb8_Click);
            // 
            // ln7
            // 
            this.ln7.BackColor = System.Drawing.Color.Silver;
            this.ln7.Dock = System.Windows.Forms.DockStyle.Top;
            this.ln7.Font = new System.Drawing.Font("SimSun", 1F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ln7.Location = new System.Drawing.Point(0, 496);
            this.ln7.Name = "ln7";
            this.ln7.Size = new System.Drawing.Size(170, 1);
            this.ln7.TabIndex = 13;
            // 
            // lb7
            // 
            this.lb7.Dock = System.Windows.Forms.DockStyle.Top;
            this.lb7.Location = new System.Drawing.Point(0, 426);
            this.lb7.Name = "lb7";
            this.lb7.Size = new System.Drawing.Size(170, 70);
            this.lb7.TabIndex = 12;
            this.lb7.Text = "餐台清台";
            this.lb7.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lb7.Click += new EventHandler(lb_Click);
            // 
            // ln6
            // 
            this.ln6.BackColor = System.Drawing.Color.Silver;
            this.ln6.Dock = System.Windows.Forms.DockStyle.Top;
            this.ln6.Font = new System.Drawing.Font("SimSun", 1F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ln6.Location = new System.Drawing.Point(0, 425);
            this.ln6.Name = "ln6";
            this.ln6.Size = new System.Drawing.Size(170, 1);
            this.ln6.TabIndex = 11;
            // 
            // lb6
            // 
            this.lb6.Dock = System.Windows.Forms.DockStyle.Top;
            this.lb6.Location = new System.Drawing.Point(0, 355);
            this.lb6.Name = "lb6";
            this.lb6.Size = new System.Drawing.Size(170, 70);
            this.lb6.TabIndex = 10;
            this.lb6.Text = "状态设置";
            this.lb6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lb6.Click += new EventHandler(lb_Click);
            // 
            // ln5
            // 
            this.ln5.BackColor = System.Drawing.Color.Silver;
            this.ln5.Dock = System.Windows.Forms.DockStyle.Top;
            this.ln5.Font = new System.Drawing.Font("SimSun", 1F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ln5.Location = new System.Drawing.Point(0, 354);
            this.ln5.Name = "ln5";
            this.ln5.Size = new System.Drawing.Size(170, 1);
            this.ln5.TabIndex = 9;
            // 
            // lb5
            // 
            this.lb5.Dock = System.Windows.Forms.DockStyle.Top;
            this.lb5.Location = new System.Drawing.Point(0, 284);
            this.lb5.Name = "lb5";
            this.lb5.Size = new System.Drawing.Size(170, 70);
            this.lb5.TabIndex = 8;
            this.lb5.Text = "合并账单";
            this.lb5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lb5.Click += new EventHandler(lb_Click);
            // 
            // ln4
            // 
            this.ln4.BackColor = System.Drawing.Color.Silver;
            this.ln4.Dock = System.Windows.Forms.DockStyle.Top;
            this.ln4.Font = new System.Drawing.Font("SimSun", 1F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ln4.Location = new System.Drawing.Point(0, 283);
            this.ln4.Name = "ln4";
            this.ln4.Size = new System.Drawing.Size(170, 1);
            this.ln4.TabIndex = 7;
            // 
            // lb4
            // 
            this.lb4.Dock = System.Windows.Forms.DockStyle.Top;
            this.lb4.Location = new System.Drawing.Point(0, 213);
            this.lb4.Name = "lb4";
            this.lb4.Size = new System.Drawing.Size(170, 70);
            this.lb4.TabIndex = 6;
            this.lb4.Text = "餐台更换";
            this.lb4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lb4.Click += new EventHandler(lb_Click);
            // 
            // ln3
            // 
            this.ln3.BackColor = System.Drawing.Color.Silver;
            this.ln3.Dock = System.Windows.Forms.DockStyle.Top;
            this.ln3.Font = new System.Drawing.Font("SimSun", 1F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ln3.Location = new System.Drawing.Point(0, 212);
            this.ln3.Name = "ln3";
            this.ln3.Size = new System.Drawing.Size(170, 1);
            this.ln3.TabIndex = 5;
            // 
            // lb3
            // 
            this.lb3.Dock = System.Windows.Forms.DockStyle.Top;
            this.lb3.Location = new System.Drawing.Point(0, 142);
            this.lb3.Name = "lb3";
            this.lb3.Size = new System.Drawing.Size(170, 70);
            this.lb3.TabIndex = 4;
            this.lb3.Text = "增加消费";
            this.lb3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lb3.Click += new EventHandler(lb_Click);
            // 
            // ln2
            // 
            this.ln2.BackColor = System.Drawing.Color.Silver;
            this.ln2.Dock = System.Windows.Forms.DockStyle.Top;
            this.ln2.Font = new System.Drawing.Font("SimSun", 1F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ln2.Location = new System.Drawing.Point(0, 141);
            this.ln2.Name = "ln2";
            this.ln2.Size = new System.Drawing.Size(170, 1);
            this.ln2.TabIndex = 3;
            // 
            // lb2
            // 
            this.lb2.Dock = System.Windows.Forms.DockStyle.Top;
            this.lb2.Location = new System.Drawing.Point(0, 71);
            this.lb2.Name = "lb2";
            this.lb2.Size = new System.Drawing.Size(170, 70);
            this.lb2.TabIndex = 2;
            this.lb2.Text = "顾客开单";
            this.lb2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lb2.Click += new EventHandler(lb_Click);
            // 
            // ln1
            // 
            this.ln1.BackColor = System.Drawing.Color.Silver;
            this.ln1.Dock = System.Windows.Forms.DockStyle.Top;
            this.ln1.Font = new System.Drawing.Font("SimSun", 1F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ln1.Location = new System.Drawing.Point(0, 70);
            this.ln1.Name = "ln1";
            this.ln1.Size = new System.Drawing.Size(170, 1);
            this.ln1.TabIndex = 1;
            // 
            // lb1
            // 
            this.lb1.Dock = System.Windows.Forms.DockStyle.Top;
            this.lb1.Location = new System.Drawing.Point(0, 0);
            this.lb1.Name = "lb1";
            this.lb1.Size = new System.Drawing.Size(170, 70);
            this.lb1.TabIndex = 0;
            this.lb1.Text = "顾客结账";
            this.lb1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lb1.Click += new EventHandler(lb_Click);
            // 
            // ContextMenu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Azure;
            this.ClientSize = new System.Drawing.Size(172, 602);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ContextMenu";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "ContextMenu";
            this.Load += new EventHandler(ContextMenu_Load);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label ln1;
        private System.Windows.Forms.Label lb1;
        private System.Windows.Forms.Label ln6;
        private System.Windows.Forms.Label lb6;
        private System.Windows.Forms.Label ln5;
        private System.Windows.Forms.Label lb5;
        private System.Windows.Forms.Label ln4;
        private System.Windows.Forms.Label lb4;
        private System.Windows.Forms.Label ln3;
        private System.Windows.Forms.Label lb3;
        private System.Windows.Forms.Label ln2;
        private System.Windows.Forms.Label lb2;
        private System.Windows.Forms.Label lb8;
        private System.Windows.Forms.Label ln7;
        private System.Windows.Forms.Label lb7;
    }
}
