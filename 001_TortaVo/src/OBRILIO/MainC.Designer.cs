using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TortaVo.Common;
using TortaVo.Common.Controls;
using System.Threading;

namespace TortaVo.OBRILIO
{
    public partial class MainC : GPSkin.Forms.SkinForm
    {

        /// <summary>
        /// Overlay panels are added before panel2 so they draw above it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainC));
            this.picLogo = new System.Windows.Forms.PictureBox();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.timerLogin1 = new System.Windows.Forms.Timer(this.components);
            this.pnlSystem = new System.Windows.Forms.Panel();
            this.pnlSysMenu = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnT08 = new TortaVo.GPSkin.Buttons.GPButton();
            this.btnT07 = new TortaVo.GPSkin.Buttons.GPButton();
            this.btnT06 = new TortaVo.GPSkin.Buttons.GPButton();
            this.btnT05 = new TortaVo.GPSkin.Buttons.GPButton();
            this.btnT03 = new TortaVo.GPSkin.Buttons.GPButton();
            this.btnT04 = new TortaVo.GPSkin.Buttons.GPButton();
            this.btnT02 = new TortaVo.GPSkin.Buttons.GPButton();
            this.btnT01 = new TortaVo.GPSkin.Buttons.GPButton();
            this.btnCloseSys = new TortaVo.GPSkin.Buttons.GPButton();
            this.linkLabel1 = new TortaVo.GPSkin.Buttons.GPButton();
            this.pnlFoot = new System.Windows.Forms.Panel();
            this.panel8 = new System.Windows.Forms.Panel();
            this.label33 = new System.Windows.Forms.Label();
            this.panel7 = new System.Windows.Forms.Panel();
            this.label32 = new System.Windows.Forms.Label();
            this.pnlUser = new System.Windows.Forms.Panel();
            this.lbUser2 = new System.Windows.Forms.Label();
            this.lbUser1 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.gvConsum = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.cMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsNum = new System.Windows.Forms.ToolStripMenuItem();
            this.tsDel = new System.Windows.Forms.ToolStripMenuItem();
            this.tsZeng = new System.Windows.Forms.ToolStripMenuItem();
            this.tsCheng = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.gvList = new System.Windows.Forms.DataGridView();
            this.MenuID0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MenuName0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UnitName0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SPrice0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Stock0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IsGuqing0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IsStock0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CPrice0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MPrice0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Rate0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MenuType0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PlaceID0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UnitID0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ClassID0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ClassName0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IsCompo0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IsDiscount0 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.AutoCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel3 = new System.Windows.Forms.Panel();
            this.btnXD = new System.Windows.Forms.Button();
            this.btnJD = new System.Windows.Forms.Button();
            this.btnGD = new System.Windows.Forms.Button();
            this.lbCount = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.chkCoupon = new System.Windows.Forms.Button();
            this.chkCard = new System.Windows.Forms.Button();
            this.btnWX = new System.Windows.Forms.Button();
            this.btnAli = new System.Windows.Forms.Button();
            this.pnlNum = new System.Windows.Forms.Panel();
            this.btnOK = new System.Windows.Forms.Button();
            this.cmbDisCount = new TortaVo.Common.Controls.GpComboBox();
            this.txtID = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.lbZhaoling = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.txtZhifu = new TortaVo.Common.Controls.NumTextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.lbYouhui = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.txtPrice = new System.Windows.Forms.Label();
            this.txtPriceY = new TortaVo.Common.Controls.NumTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.panel9 = new System.Windows.Forms.Panel();
            this.panel11 = new System.Windows.Forms.Panel();
            this.ad_img = new System.Windows.Forms.PictureBox();
            this.btn3 = new TortaVo.GPSkin.Buttons.GPButton();
            this.btn6 = new TortaVo.GPSkin.Buttons.GPButton();
            this.btn9 = new TortaVo.GPSkin.Buttons.GPButton();
            this.btn10 = new TortaVo.GPSkin.Buttons.GPButton();
            this.yingxiao = new TortaVo.GPSkin.Buttons.GPButton();
            this.btn11 = new TortaVo.GPSkin.Buttons.GPButton();
            this.label5 = new System.Windows.Forms.Label();
            this.pnlCC = new System.Windows.Forms.Panel();
            this.txtPointCC = new System.Windows.Forms.Label();
            this.rdoJF = new System.Windows.Forms.CheckBox();
            this.txtMoneyCC = new System.Windows.Forms.Label();
            this.rdoCC = new System.Windows.Forms.CheckBox();
            this.txtFXCC = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.btnCC = new System.Windows.Forms.Button();
            this.btnOKCC = new System.Windows.Forms.Button();
            this.lbMsgCC = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.txtYSCC = new System.Windows.Forms.Label();
            this.lbYSCC = new System.Windows.Forms.Label();
            this.txtTypeCC = new System.Windows.Forms.Label();
            this.lbTypeCC = new System.Windows.Forms.Label();
            this.txtNameCC = new System.Windows.Forms.Label();
            this.lbNameCC = new System.Windows.Forms.Label();
            this.txtPWCC = new System.Windows.Forms.TextBox();
            this.lbPW = new System.Windows.Forms.Label();
            this.txtCardCC = new System.Windows.Forms.TextBox();
            this.lbCardNum = new System.Windows.Forms.Label();
            this.pnlDJ = new System.Windows.Forms.Panel();
            this.txtKaquan = new TortaVo.Common.Controls.NumTextBox();
            this.chkKaquan = new System.Windows.Forms.CheckBox();
            this.cmbType = new System.Windows.Forms.ComboBox();
            this.lbType = new System.Windows.Forms.Label();
            this.xjDJ = new System.Windows.Forms.Label();
            this.lbXJ = new System.Windows.Forms.Label();
            this.btnOKDJ = new System.Windows.Forms.Button();
            this.txtMemoDJ = new System.Windows.Forms.TextBox();
            this.lbMemoDJ = new System.Windows.Forms.Label();
            this.txtYSDJ = new System.Windows.Forms.Label();
            this.lbYSDJ = new System.Windows.Forms.Label();
            this.txtDJ = new TortaVo.Common.Controls.NumTextBox();
            this.lbDJ = new System.Windows.Forms.Label();
            this.pnlWX = new System.Windows.Forms.Panel();
            this.WxImg = new System.Windows.Forms.PictureBox();
            this.btnQRPrint = new System.Windows.Forms.Button();
            this.WXQX = new System.Windows.Forms.Button();
            this.WXZF = new TortaVo.Common.Controls.NumTextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.WXMSG = new System.Windows.Forms.Label();
            this.txtTM = new System.Windows.Forms.TextBox();
            this.lbPayTitle = new System.Windows.Forms.Label();
            this.WXYS = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.btn12 = new TortaVo.GPSkin.Buttons.GPButton();
            this.worker1 = new System.ComponentModel.BackgroundWorker();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
            this.pnlSystem.SuspendLayout();
            this.panel1.SuspendLayout();
            this.pnlFoot.SuspendLayout();
            this.panel8.SuspendLayout();
            this.panel7.SuspendLayout();
            this.pnlUser.SuspendLayout();
            this.panel2.SuspendLayout();
            this.pnlMain.SuspendLayout();
            this.cMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gvList)).BeginInit();
            this.panel3.SuspendLayout();
            this.pnlNum.SuspendLayout();
            this.panel9.SuspendLayout();
            this.panel11.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ad_img)).BeginInit();
            this.pnlCC.SuspendLayout();
            this.pnlDJ.SuspendLayout();
            this.pnlWX.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.WxImg)).BeginInit();
            this.SuspendLayout();
            // 
            // picLogo
            // 
            this.picLogo.BackColor = System.Drawing.Color.Transparent;
            this.picLogo.Image = global::TortaVo.Properties.Resources.titleBack;
            this.picLogo.Location = new System.Drawing.Point(2, 2);
            this.picLogo.Name = "picLogo";
            this.picLogo.Size = new System.Drawing.Size(208, 44);
            this.picLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picLogo.TabIndex = 1;
            this.picLogo.TabStop = false;
            this.picLogo.MouseClick += new System.Windows.Forms.MouseEventHandler(this.panel3_MouseClick);
            // 
            // timer1
            // 
            this.timer1.Interval = 2000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // timerLogin1
            // 
            this.timerLogin1.Interval = 1000;
            this.timerLogin1.Tick += new System.EventHandler(this.timerLogin1_Tick);
            // 
            // pnlSystem
            // 
            this.pnlSystem.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlSystem.BackColor = System.Drawing.SystemColors.Control;
            this.pnlSystem.Controls.Add(this.pnlSysMenu);
            this.pnlSystem.Controls.Add(this.panel1);
            this.pnlSystem.Location = new System.Drawing.Point(102, 60);
            this.pnlSystem.Name = "pnlSystem";
            this.pnlSystem.Size = new System.Drawing.Size(610, 102);
            this.pnlSystem.TabIndex = 9;
            this.pnlSystem.Visible = false;
            // 
            // pnlSysMenu
            // 
            this.pnlSysMenu.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlSysMenu.Location = new System.Drawing.Point(0, 72);
            this.pnlSysMenu.Name = "pnlSysMenu";
            this.pnlSysMenu.Size = new System.Drawing.Size(610, 30);
            this.pnlSysMenu.TabIndex = 3;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Gainsboro;
            this.panel1.Controls.Add(this.btnT08);
            this.panel1.Controls.Add(this.btnT07);
            this.panel1.Controls.Add(this.btnT06);
            this.panel1.Controls.Add(this.btnT05);
            this.panel1.Controls.Add(this.btnT03);
            this.panel1.Controls.Add(this.btnT04);
            this.panel1.Controls.Add(this.btnT02);
            this.panel1.Controls.Add(this.btnT01);
            this.panel1.Controls.Add(this.btnCloseSys);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(610, 72);
            this.panel1.TabIndex = 2;
            // 
            // btnT08
            // 
            this.btnT08.BackColor = System.Drawing.Color.Transparent;
            this.btnT08.BaseColor = System.Drawing.Color.LightSalmon;
            this.btnT08.ForeColor = System.Drawing.Color.Black;
            this.btnT08.Location = new System.Drawing.Point(504, 18);
            this.btnT08.Name = "btnT08";
            this.btnT08.Radius = 20;
            this.btnT08.Size = new System.Drawing.Size(60, 40);
            this.btnT08.TabIndex = 27;
            this.btnT08.Text = "帮助";
            this.btnT08.UseVisualStyleBackColor = false;
            this.btnT08.Click += new System.EventHandler(this.btnTopMenu_Click);
            // 
            // btnT07
            // 
            this.btnT07.BackColor = System.Drawing.Color.Transparent;
            this.btnT07.BaseColor = System.Drawing.Color.LightSalmon;
            this.btnT07.ForeColor = System.Drawing.Color.Black;
            this.btnT07.Location = new System.Drawing.Point(435, 18);
            this.btnT07.Name = "btnT07";
            this.btnT07.Radius = 20;
            this.btnT07.Size = new System.Drawing.Size(60, 40);
            this.btnT07.TabIndex = 25;
            this.btnT07.Text = "系统维护";
            this.btnT07.UseVisualStyleBackColor = false;
            this.btnT07.Click += new System.EventHandler(this.btnTopMenu_Click);
            // 
            // btnT06
            // 
            this.btnT06.BackColor = System.Drawing.Color.Transparent;
            this.btnT06.BaseColor = System.Drawing.Color.LightSalmon;
            this.btnT06.ForeColor = System.Drawing.Color.Black;
            this.btnT06.Location = new System.Drawing.Point(366, 18);
            this.btnT06.Name = "btnT06";
            this.btnT06.Radius = 20;
            this.btnT06.Size = new System.Drawing.Size(60, 40);
            this.btnT06.TabIndex = 24;
            this.btnT06.Text = "基本设置";
            this.btnT06.UseVisualStyleBackColor = false;
            this.btnT06.Click += new System.EventHandler(this.btnTopMenu_Click);
            // 
            // btnT05
            // 
            this.btnT05.BackColor = System.Drawing.Color.Transparent;
            this.btnT05.BaseColor = System.Drawing.Color.LightSalmon;
            this.btnT05.ForeColor = System.Drawing.Color.Black;
            this.btnT05.Location = new System.Drawing.Point(297, 18);
            this.btnT05.Name = "btnT05";
            this.btnT05.Radius = 20;
            this.btnT05.Size = new System.Drawing.Size(60, 40);
            this.btnT05.TabIndex = 23;
            this.btnT05.Text = "云端管理";
            this.btnT05.UseVisualStyleBackColor = false;
            this.btnT05.Click += new System.EventHandler(this.btnTopMenu_Click);
            // 
            // btnT03
            // 
            this.btnT03.BackColor = System.Drawing.Color.Transparent;
            this.btnT03.BaseColor = System.Drawing.Color.LightSalmon;
            this.btnT03.ForeColor = System.Drawing.Color.Black;
            this.btnT03.Location = new System.Drawing.Point(159, 18);
            this.btnT03.Name = "btnT03";
            this.btnT03.Radius = 20;
            this.btnT03.Size = new System.Drawing.Size(60, 40);
            this.btnT03.TabIndex = 22;
            this.btnT03.Text = "库存管理";
            this.btnT03.UseVisualStyleBackColor = false;
            this.btnT03.Click += new System.EventHandler(this.btnTopMenu_Click);
            // 
            // btnT04
            // 
            this.btnT04.BackColor = System.Drawing.Color.Transparent;
            this.btnT04.BaseColor = System.Drawing.Color.LightSalmon;
            this.btnT04.ForeColor = System.Drawing.Color.Black;
            this.btnT04.Location = new System.Drawing.Point(228, 18);
            this.btnT04.Name = "btnT04";
            this.btnT04.Radius = 20;
            this.btnT04.Size = new System.Drawing.Size(60, 40);
            this.btnT04.TabIndex = 21;
            this.btnT04.Text = "考勤管理";
            this.btnT04.UseVisualStyleBackColor = false;
            this.btnT04.Click += new System.EventHandler(this.btnTopMenu_Click);
            // 
            // btnT02
            // 
            this.btnT02.BackColor = System.Drawing.Color.Transparent;
            this.btnT02.BaseColor = System.Drawing.Color.LightSalmon;
            this.btnT02.ForeColor = System.Drawing.Color.Black;
            this.btnT02.Location = new System.Drawing.Point(90, 18);
            this.btnT02.Name = "btnT02";
            this.btnT02.Radius = 20;
            this.btnT02.Size = new System.Drawing.Size(60, 40);
            this.btnT02.TabIndex = 20;
            this.btnT02.Text = "会员管理";
            this.btnT02.UseVisualStyleBackColor = false;
            this.btnT02.Click += new System.EventHandler(this.btnTopMenu_Click);
            // 
            // btnT01
            // 
            this.btnT01.BackColor = System.Drawing.Color.Transparent;
            this.btnT01.BaseColor = System.Drawing.Color.LightCoral;
            this.btnT01.ForeColor = System.Drawing.Color.Black;
            this.btnT01.Location = new System.Drawing.Point(21, 18);
            this.btnT01.Name = "btnT01";
            this.btnT01.Radius = 20;
            this.btnT01.Size = new System.Drawing.Size(60, 40);
            this.btnT01.TabIndex = 19;
            this.btnT01.Text = "查询统计";
            this.btnT01.UseVisualStyleBackColor = false;
            this.btnT01.Click += new System.EventHandler(this.btnTopMenu_Click);
            // 
            // btnCloseSys
            // 
            this.btnCloseSys.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCloseSys.BackColor = System.Drawing.Color.Transparent;
            this.btnCloseSys.BackStyle = GPSkin.Buttons.BackStyle.Normal;
            this.btnCloseSys.BaseColor = System.Drawing.Color.Red;
            this.btnCloseSys.BasePosition = 0F;
            this.btnCloseSys.DrawBorder = false;
            this.btnCloseSys.ForeColor = System.Drawing.Color.White;
            this.btnCloseSys.IsGlass = false;
            this.btnCloseSys.Location = new System.Drawing.Point(526, 11);
            this.btnCloseSys.Name = "btnCloseSys";
            this.btnCloseSys.Radius = 44;
            this.btnCloseSys.Size = new System.Drawing.Size(71, 50);
            this.btnCloseSys.TabIndex = 18;
            this.btnCloseSys.Text = "关闭";
            this.btnCloseSys.UseVisualStyleBackColor = false;
            this.btnCloseSys.Click += new System.EventHandler(this.btnCloseSys_Click);
            // 
            // linkLabel1
            // 
            this.linkLabel1.BackColor = System.Drawing.Color.Transparent;
            this.linkLabel1.BaseColor = System.Drawing.Color.Red;
            this.linkLabel1.DrawBorder = false;
            this.linkLabel1.ForeColor = System.Drawing.Color.White;
            this.linkLabel1.IsGlass = false;
            this.linkLabel1.Location = new System.Drawing.Point(8, 5);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Radius = 20;
            this.linkLabel1.Size = new System.Drawing.Size(90, 22);
            this.linkLabel1.TabIndex = 17;
            this.linkLabel1.Text = "申请认证";
            this.linkLabel1.UseVisualStyleBackColor = false;
            this.linkLabel1.Click += new System.EventHandler(this.linkLabel1_LinkClicked);
            // 
            // pnlFoot
            // 
            this.pnlFoot.BackColor = System.Drawing.Color.LightSkyBlue;
            this.pnlFoot.Controls.Add(this.panel8);
            this.pnlFoot.Controls.Add(this.panel7);
            this.pnlFoot.Controls.Add(this.pnlUser);
            this.pnlFoot.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlFoot.Location = new System.Drawing.Point(0, 700);
            this.pnlFoot.Name = "pnlFoot";
            this.pnlFoot.Size = new System.Drawing.Size(1095, 25);
            this.pnlFoot.TabIndex = 7;
            // 
            // panel8
            // 
            this.panel8.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panel8.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel8.Controls.Add(this.label33);
            this.panel8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel8.ForeColor = System.Drawing.Color.Black;
            this.panel8.Location = new System.Drawing.Point(476, 0);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(619, 25);
            this.panel8.TabIndex = 4;
            // 
            // label33
            // 
            this.label33.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label33.ForeColor = System.Drawing.Color.Black;
            this.label33.Location = new System.Drawing.Point(5, 6);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(609, 13);
            this.label33.TabIndex = 2;
            // 
            // panel7
            // 
            this.panel7.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panel7.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel7.Controls.Add(this.label32);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel7.Location = new System.Drawing.Point(125, 0);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(351, 25);
            this.panel7.TabIndex = 3;
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.ForeColor = System.Drawing.Color.Red;
            this.label32.Location = new System.Drawing.Point(7, 6);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(335, 12);
            this.label32.TabIndex = 2;
            this.label32.Text = "删除：Del    秤重：<-    数量：->  赠送：F9   钱箱：F10";
            // 
            // pnlUser
            // 
            this.pnlUser.BackColor = System.Drawing.Color.WhiteSmoke;
            this.pnlUser.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlUser.Controls.Add(this.lbUser2);
            this.pnlUser.Controls.Add(this.lbUser1);
            this.pnlUser.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlUser.Location = new System.Drawing.Point(0, 0);
            this.pnlUser.Name = "pnlUser";
            this.pnlUser.Size = new System.Drawing.Size(125, 25);
            this.pnlUser.TabIndex = 0;
            // 
            // lbUser2
            // 
            this.lbUser2.AutoSize = true;
            this.lbUser2.ForeColor = System.Drawing.Color.Black;
            this.lbUser2.Location = new System.Drawing.Point(68, 5);
            this.lbUser2.Name = "lbUser2";
            this.lbUser2.Size = new System.Drawing.Size(0, 12);
            this.lbUser2.TabIndex = 2;
            // 
            // lbUser1
            // 
            this.lbUser1.AutoSize = true;
            this.lbUser1.ForeColor = System.Drawing.Color.Black;
            this.lbUser1.Location = new System.Drawing.Point(11, 6);
            this.lbUser1.Name = "lbUser1";
            this.lbUser1.Size = new System.Drawing.Size(53, 12);
            this.lbUser1.TabIndex = 1;
            this.lbUser1.Text = "操作员：";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.pnlMain);
            this.panel2.Controls.Add(this.pnlFoot);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(3, 60);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1095, 725);
            this.panel2.TabIndex = 2;
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = System.Drawing.Color.WhiteSmoke;
            this.pnlMain.Controls.Add(this.gvConsum);
            this.pnlMain.Controls.Add(this.gvList);
            this.pnlMain.Controls.Add(this.panel3);
            this.pnlMain.Controls.Add(this.pnlNum);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(1095, 700);
            this.pnlMain.TabIndex = 8;
            // 
            // gvConsum
            // 
            this.gvConsum.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.gvConsum.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5,
            this.columnHeader6});
            this.gvConsum.ContextMenuStrip = this.cMenu;
            this.gvConsum.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gvConsum.FullRowSelect = true;
            this.gvConsum.GridLines = true;
            this.gvConsum.HideSelection = false;
            this.gvConsum.Location = new System.Drawing.Point(108, 0);
            this.gvConsum.MultiSelect = false;
            this.gvConsum.Name = "gvConsum";
            this.gvConsum.ShowGroups = false;
            this.gvConsum.Size = new System.Drawing.Size(987, 440);
            this.gvConsum.SmallImageList = this.imageList1;
            this.gvConsum.TabIndex = 111;
            this.gvConsum.UseCompatibleStateImageBehavior = false;
            this.gvConsum.View = System.Windows.Forms.View.Details;
            this.gvConsum.KeyUp += new System.Windows.Forms.KeyEventHandler(this.gvConsum_KeyUp);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "菜品名称";
            this.columnHeader1.Width = 150;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "菜品单价";
            this.columnHeader2.Width = 80;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "折后单价";
            this.columnHeader3.Width = 80;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "数量";
            this.columnHeader4.Width = 80;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "金额";
            this.columnHeader5.Width = 80;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "计量单位";
            this.columnHeader6.Width = 487;
            // 
            // cMenu
            // 
            this.cMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsNum,
            this.tsDel,
            this.tsZeng,
            this.tsCheng});
            this.cMenu.Name = "contextMenuStrip1";
            this.cMenu.Size = new System.Drawing.Size(101, 92);
            this.cMenu.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.cMenu_ItemClicked);
            this.cMenu.Opening += new System.ComponentModel.CancelEventHandler(this.cMenu_Opening);
            // 
            // tsNum
            // 
            this.tsNum.Name = "tsNum";
            this.tsNum.Size = new System.Drawing.Size(100, 22);
            this.tsNum.Text = "数量";
            // 
            // tsDel
            // 
            this.tsDel.Name = "tsDel";
            this.tsDel.Size = new System.Drawing.Size(100, 22);
            this.tsDel.Text = "删除";
            // 
            // tsZeng
            // 
            this.tsZeng.Name = "tsZeng";
            this.tsZeng.Size = new System.Drawing.Size(100, 22);
            this.tsZeng.Text = "赠送";
            // 
            // tsCheng
            // 
            this.tsCheng.Name = "tsCheng";
            this.tsCheng.Size = new System.Drawing.Size(100, 22);
            this.tsCheng.Text = "秤重";
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 30);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // gvList
            // 
            this.gvList.AllowUserToAddRows = false;
            this.gvList.AllowUserToDeleteRows = false;
            this.gvList.AllowUserToOrderColumns = true;
            this.gvList.BackgroundColor = System.Drawing.Color.AliceBlue;
            this.gvList.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.WhiteSmoke;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.gvList.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.gvList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.gvList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.MenuID0,
            this.MenuName0,
            this.UnitName0,
            this.SPrice0,
            this.Stock0,
            this.IsGuqing0,
            this.IsStock0,
            this.CPrice0,
            this.MPrice0,
            this.Rate0,
            this.MenuType0,
            this.PlaceID0,
            this.UnitID0,
            this.ClassID0,
            this.ClassName0,
            this.IsCompo0,
            this.IsDiscount0,
            this.AutoCol});
            this.gvList.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.gvList.EnableHeadersVisualStyles = false;
            this.gvList.Location = new System.Drawing.Point(108, 440);
            this.gvList.MultiSelect = false;
            this.gvList.Name = "gvList";
            this.gvList.ReadOnly = true;
            this.gvList.RowHeadersVisible = false;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.Lime;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.Black;
            this.gvList.RowsDefaultCellStyle = dataGridViewCellStyle2;
            this.gvList.RowTemplate.Height = 23;
            this.gvList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gvList.Size = new System.Drawing.Size(987, 113);
            this.gvList.TabIndex = 110;
            this.gvList.Visible = false;
            // 
            // MenuID0
            // 
            this.MenuID0.DataPropertyName = "MenuID0";
            this.MenuID0.HeaderText = "编号";
            this.MenuID0.Name = "MenuID0";
            this.MenuID0.ReadOnly = true;
            this.MenuID0.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.MenuID0.Width = 60;
            // 
            // MenuName0
            // 
            this.MenuName0.DataPropertyName = "MenuName0";
            this.MenuName0.HeaderText = "名称";
            this.MenuName0.Name = "MenuName0";
            this.MenuName0.ReadOnly = true;
            this.MenuName0.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.MenuName0.Width = 120;
            // 
            // UnitName0
            // 
            this.UnitName0.DataPropertyName = "UnitName0";
            this.UnitName0.HeaderText = "单位";
            this.UnitName0.Name = "UnitName0";
            this.UnitName0.ReadOnly = true;
            this.UnitName0.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.UnitName0.Width = 55;
            // 
            // SPrice0
            // 
            this.SPrice0.DataPropertyName = "SPrice0";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle3.Format = "N1";
            dataGridViewCellStyle3.NullValue = "0";
            this.SPrice0.DefaultCellStyle = dataGridViewCellStyle3;
            this.SPrice0.HeaderText = "单价";
            this.SPrice0.Name = "SPrice0";
            this.SPrice0.ReadOnly = true;
            this.SPrice0.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.SPrice0.Width = 55;
            // 
            // Stock0
            // 
            this.Stock0.DataPropertyName = "Stock0";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle4.Format = "N1";
            dataGridViewCellStyle4.NullValue = "0";
            this.Stock0.DefaultCellStyle = dataGridViewCellStyle4;
            this.Stock0.HeaderText = "库存";
            this.Stock0.Name = "Stock0";
            this.Stock0.ReadOnly = true;
            this.Stock0.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Stock0.Width = 55;
            // 
            // IsGuqing0
            // 
            this.IsGuqing0.DataPropertyName = "IsGuqing0";
            this.IsGuqing0.HeaderText = "IsGuqing";
            this.IsGuqing0.Name = "IsGuqing0";
            this.IsGuqing0.ReadOnly = true;
            this.IsGuqing0.Visible = false;
            // 
            // IsStock0
            // 
            this.IsStock0.DataPropertyName = "IsStock0";
            this.IsStock0.HeaderText = "IsStock";
            this.IsStock0.Name = "IsStock0";
            this.IsStock0.ReadOnly = true;
            this.IsStock0.Visible = false;
            // 
            // CPrice0
            // 
            this.CPrice0.DataPropertyName = "CPrice0";
            this.CPrice0.HeaderText = "CPrice";
            this.CPrice0.Name = "CPrice0";
            this.CPrice0.ReadOnly = true;
            this.CPrice0.Visible = false;
            // 
            // MPrice0
            // 
            this.MPrice0.DataPropertyName = "MPrice0";
            this.MPrice0.HeaderText = "MPrice";
            this.MPrice0.Name = "MPrice0";
            this.MPrice0.ReadOnly = true;
            this.MPrice0.Visible = false;
            // 
            // Rate0
            // 
            this.Rate0.DataPropertyName = "Rate0";
            this.Rate0.HeaderText = "Rate";
            this.Rate0.Name = "Rate0";
            this.Rate0.ReadOnly = true;
            this.Rate0.Visible = false;
            // 
            // MenuType0
            // 
            this.MenuType0.DataPropertyName = "MenuType0";
            this.MenuType0.HeaderText = "MenuType";
            this.MenuType0.Name = "MenuType0";
            this.MenuType0.ReadOnly = true;
            this.MenuType0.Visible = false;
            // 
            // PlaceID0
            // 
            this.PlaceID0.DataPropertyName = "PlaceID0";
            this.PlaceID0.HeaderText = "PlaceID";
            this.PlaceID0.Name = "PlaceID0";
            this.PlaceID0.ReadOnly = true;
            this.PlaceID0.Visible = false;
            // 
            // UnitID0
            // 
            this.UnitID0.DataPropertyName = "UnitID0";
            this.UnitID0.HeaderText = "UnitID";
            this.UnitID0.Name = "UnitID0";
            this.UnitID0.ReadOnly = true;
            this.UnitID0.Visible = false;
            // 
            // ClassID0
            // 
            this.ClassID0.DataPropertyName = "ClassID0";
            this.ClassID0.HeaderText = "ClassID0";
            this.ClassID0.Name = "ClassID0";
            this.ClassID0.ReadOnly = true;
            this.ClassID0.Visible = false;
            // 
            // ClassName0
            // 
            this.ClassName0.DataPropertyName = "ClassName0";
            this.ClassName0.HeaderText = "ClassName0";
            this.ClassName0.Name = "ClassName0";
            this.ClassName0.ReadOnly = true;
            this.ClassName0.Visible = false;
            // 
            // IsCompo0
            // 
            this.IsCompo0.DataPropertyName = "IsCompo0";
            this.IsCompo0.HeaderText = "IsCompo0";
            this.IsCompo0.Name = "IsCompo0";
            this.IsCompo0.ReadOnly = true;
            this.IsCompo0.Visible = false;
            // 
            // IsDiscount0
            // 
            this.IsDiscount0.DataPropertyName = "IsDiscount0";
            this.IsDiscount0.HeaderText = "IsDiscount";
            this.IsDiscount0.Name = "IsDiscount0";
            this.IsDiscount0.ReadOnly = true;
            this.IsDiscount0.Visible = false;
            // 
            // AutoCol
            // 
            this.AutoCol.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.AutoCol.HeaderText = "";
            this.AutoCol.Name = "AutoCol";
            this.AutoCol.ReadOnly = true;
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.panel3.Controls.Add(this.btnXD);
            this.panel3.Controls.Add(this.btnJD);
            this.panel3.Controls.Add(this.btnGD);
            this.panel3.Controls.Add(this.lbCount);
            this.panel3.Controls.Add(this.label8);
            this.panel3.Controls.Add(this.linkLabel1);
            this.panel3.Controls.Add(this.chkCoupon);
            this.panel3.Controls.Add(this.chkCard);
            this.panel3.Controls.Add(this.btnWX);
            this.panel3.Controls.Add(this.btnAli);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(108, 553);
            this.panel3.TabIndex = 103;
            this.panel3.MouseClick += new System.Windows.Forms.MouseEventHandler(this.panel3_MouseClick);
            // 
            // btnXD
            // 
            this.btnXD.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnXD.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.btnXD.FlatAppearance.BorderColor = System.Drawing.Color.LightSteelBlue;
            this.btnXD.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnXD.ForeColor = System.Drawing.SystemColors.Highlight;
            this.btnXD.Location = new System.Drawing.Point(8, 335);
            this.btnXD.Name = "btnXD";
            this.btnXD.Size = new System.Drawing.Size(90, 25);
            this.btnXD.TabIndex = 209;
            this.btnXD.Text = "撤销订单";
            this.btnXD.UseVisualStyleBackColor = false;
            this.btnXD.Click += new System.EventHandler(this.btnXD_Click);
            // 
            // btnJD
            // 
            this.btnJD.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnJD.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.btnJD.FlatAppearance.BorderColor = System.Drawing.Color.LightSteelBlue;
            this.btnJD.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnJD.ForeColor = System.Drawing.SystemColors.Highlight;
            this.btnJD.Location = new System.Drawing.Point(8, 366);
            this.btnJD.Name = "btnJD";
            this.btnJD.Size = new System.Drawing.Size(90, 25);
            this.btnJD.TabIndex = 208;
            this.btnJD.Text = "解单(F12)";
            this.btnJD.UseVisualStyleBackColor = false;
            this.btnJD.Click += new System.EventHandler(this.btnJD_Click);
            // 
            // btnGD
            // 
            this.btnGD.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnGD.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.btnGD.FlatAppearance.BorderColor = System.Drawing.Color.LightSteelBlue;
            this.btnGD.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnGD.ForeColor = System.Drawing.SystemColors.Highlight;
            this.btnGD.Location = new System.Drawing.Point(8, 397);
            this.btnGD.Name = "btnGD";
            this.btnGD.Size = new System.Drawing.Size(90, 25);
            this.btnGD.TabIndex = 207;
            this.btnGD.Text = "挂单(F11)";
            this.btnGD.UseVisualStyleBackColor = false;
            this.btnGD.Click += new System.EventHandler(this.btnGD_Click);
            // 
            // lbCount
            // 
            this.lbCount.BackColor = System.Drawing.Color.Transparent;
            this.lbCount.Font = new System.Drawing.Font("黑体", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbCount.ForeColor = System.Drawing.Color.Black;
            this.lbCount.Location = new System.Drawing.Point(8, 62);
            this.lbCount.Name = "lbCount";
            this.lbCount.Size = new System.Drawing.Size(79, 24);
            this.lbCount.TabIndex = 205;
            this.lbCount.Text = "0.0";
            this.lbCount.Visible = false;
            // 
            // label8
            // 
            this.label8.BackColor = System.Drawing.Color.Transparent;
            this.label8.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label8.ForeColor = System.Drawing.Color.DarkGreen;
            this.label8.Location = new System.Drawing.Point(6, 39);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(93, 23);
            this.label8.TabIndex = 206;
            this.label8.Text = "总件数：";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label8.Visible = false;
            // 
            // chkCoupon
            // 
            this.chkCoupon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkCoupon.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.chkCoupon.FlatAppearance.BorderColor = System.Drawing.Color.LightSteelBlue;
            this.chkCoupon.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chkCoupon.ForeColor = System.Drawing.SystemColors.Highlight;
            this.chkCoupon.Location = new System.Drawing.Point(8, 521);
            this.chkCoupon.Name = "chkCoupon";
            this.chkCoupon.Size = new System.Drawing.Size(91, 25);
            this.chkCoupon.TabIndex = 193;
            this.chkCoupon.Text = "其  它(F5)";
            this.chkCoupon.UseVisualStyleBackColor = false;
            this.chkCoupon.Click += new System.EventHandler(this.chkCoupon_Click);
            // 
            // chkCard
            // 
            this.chkCard.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkCard.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.chkCard.FlatAppearance.BorderColor = System.Drawing.Color.LightSteelBlue;
            this.chkCard.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chkCard.ForeColor = System.Drawing.SystemColors.Highlight;
            this.chkCard.Location = new System.Drawing.Point(8, 428);
            this.chkCard.Name = "chkCard";
            this.chkCard.Size = new System.Drawing.Size(90, 25);
            this.chkCard.TabIndex = 192;
            this.chkCard.Text = "会员卡(F8)";
            this.chkCard.UseVisualStyleBackColor = false;
            this.chkCard.Click += new System.EventHandler(this.chkCard_Click);
            // 
            // btnWX
            // 
            this.btnWX.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnWX.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.btnWX.FlatAppearance.BorderColor = System.Drawing.Color.LightSteelBlue;
            this.btnWX.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnWX.ForeColor = System.Drawing.SystemColors.Highlight;
            this.btnWX.Location = new System.Drawing.Point(8, 459);
            this.btnWX.Name = "btnWX";
            this.btnWX.Size = new System.Drawing.Size(90, 25);
            this.btnWX.TabIndex = 194;
            this.btnWX.Text = "微  信(F7)";
            this.btnWX.UseVisualStyleBackColor = false;
            this.btnWX.Click += new System.EventHandler(this.btnWX_Click);
            // 
            // btnAli
            // 
            this.btnAli.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnAli.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.btnAli.FlatAppearance.BorderColor = System.Drawing.Color.LightSteelBlue;
            this.btnAli.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAli.ForeColor = System.Drawing.SystemColors.Highlight;
            this.btnAli.Location = new System.Drawing.Point(8, 490);
            this.btnAli.Name = "btnAli";
            this.btnAli.Size = new System.Drawing.Size(90, 25);
            this.btnAli.TabIndex = 195;
            this.btnAli.Text = "支付宝(F6)";
            this.btnAli.UseVisualStyleBackColor = false;
            this.btnAli.Click += new System.EventHandler(this.btnAli_Click);
            // 
            // pnlNum
            // 
            this.pnlNum.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.pnlNum.Controls.Add(this.btnOK);
            this.pnlNum.Controls.Add(this.cmbDisCount);
            this.pnlNum.Controls.Add(this.txtID);
            this.pnlNum.Controls.Add(this.label12);
            this.pnlNum.Controls.Add(this.lbZhaoling);
            this.pnlNum.Controls.Add(this.label11);
            this.pnlNum.Controls.Add(this.txtZhifu);
            this.pnlNum.Controls.Add(this.label9);
            this.pnlNum.Controls.Add(this.lbYouhui);
            this.pnlNum.Controls.Add(this.label6);
            this.pnlNum.Controls.Add(this.txtPrice);
            this.pnlNum.Controls.Add(this.txtPriceY);
            this.pnlNum.Controls.Add(this.label2);
            this.pnlNum.Controls.Add(this.label1);
            this.pnlNum.Controls.Add(this.label4);
            this.pnlNum.Controls.Add(this.panel9);
            this.pnlNum.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlNum.Location = new System.Drawing.Point(0, 553);
            this.pnlNum.Name = "pnlNum";
            this.pnlNum.Size = new System.Drawing.Size(1095, 147);
            this.pnlNum.TabIndex = 102;
            this.pnlNum.MouseClick += new System.Windows.Forms.MouseEventHandler(this.panel3_MouseClick);
            // 
            // btnOK
            // 
            this.btnOK.BackColor = System.Drawing.Color.DarkGreen;
            this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOK.ForeColor = System.Drawing.Color.White;
            this.btnOK.Location = new System.Drawing.Point(529, 104);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(76, 33);
            this.btnOK.TabIndex = 211;
            this.btnOK.Text = "结账(空格)";
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // cmbDisCount
            // 
            this.cmbDisCount.BackColor = System.Drawing.Color.Khaki;
            this.cmbDisCount.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cmbDisCount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDisCount.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cmbDisCount.FormattingEnabled = true;
            this.cmbDisCount.ItemHeight = 20;
            this.cmbDisCount.Location = new System.Drawing.Point(416, 5);
            this.cmbDisCount.Name = "cmbDisCount";
            this.cmbDisCount.Size = new System.Drawing.Size(190, 26);
            this.cmbDisCount.TabIndex = 210;
            this.cmbDisCount.SelectedIndexChanged += new System.EventHandler(this.cmbDisCount_SelectedIndexChanged);
            // 
            // txtID
            // 
            this.txtID.BackColor = System.Drawing.Color.Khaki;
            this.txtID.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtID.Font = new System.Drawing.Font("宋体", 16F);
            this.txtID.Location = new System.Drawing.Point(75, 111);
            this.txtID.Name = "txtID";
            this.txtID.Size = new System.Drawing.Size(219, 25);
            this.txtID.TabIndex = 0;
            this.txtID.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtID_KeyUp);
            this.txtID.MouseClick += new System.Windows.Forms.MouseEventHandler(this.txtID_MouseClick);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.BackColor = System.Drawing.Color.Transparent;
            this.label12.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Bold);
            this.label12.ForeColor = System.Drawing.Color.DarkGreen;
            this.label12.Location = new System.Drawing.Point(3, 115);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(77, 14);
            this.label12.TabIndex = 209;
            this.label12.Text = "条码(F2):";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbZhaoling
            // 
            this.lbZhaoling.AutoSize = true;
            this.lbZhaoling.BackColor = System.Drawing.Color.Transparent;
            this.lbZhaoling.Font = new System.Drawing.Font("黑体", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbZhaoling.ForeColor = System.Drawing.Color.Black;
            this.lbZhaoling.Location = new System.Drawing.Point(411, 113);
            this.lbZhaoling.Name = "lbZhaoling";
            this.lbZhaoling.Size = new System.Drawing.Size(49, 24);
            this.lbZhaoling.TabIndex = 207;
            this.lbZhaoling.Text = "0.0";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.BackColor = System.Drawing.Color.Transparent;
            this.label11.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Bold);
            this.label11.ForeColor = System.Drawing.Color.DarkGreen;
            this.label11.Location = new System.Drawing.Point(372, 118);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(45, 14);
            this.label11.TabIndex = 208;
            this.label11.Text = "找零:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtZhifu
            // 
            this.txtZhifu.BackColor = System.Drawing.Color.Khaki;
            this.txtZhifu.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtZhifu.Font = new System.Drawing.Font("微软雅黑", 28F, System.Drawing.FontStyle.Bold);
            this.txtZhifu.ForeColor = System.Drawing.Color.Black;
            this.txtZhifu.Location = new System.Drawing.Point(416, 39);
            this.txtZhifu.Margin = new System.Windows.Forms.Padding(0);
            this.txtZhifu.Name = "txtZhifu";
            this.txtZhifu.Size = new System.Drawing.Size(190, 50);
            this.txtZhifu.TabIndex = 206;
            this.txtZhifu.Text = "0.0";
            this.txtZhifu.TextChanged += new System.EventHandler(this.txtZhifu_TextChanged);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.BackColor = System.Drawing.Color.Transparent;
            this.label9.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Bold);
            this.label9.ForeColor = System.Drawing.Color.DarkGreen;
            this.label9.Location = new System.Drawing.Point(340, 65);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(77, 14);
            this.label9.TabIndex = 205;
            this.label9.Text = "支付(F4):";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbYouhui
            // 
            this.lbYouhui.AutoSize = true;
            this.lbYouhui.BackColor = System.Drawing.Color.Transparent;
            this.lbYouhui.Font = new System.Drawing.Font("黑体", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbYouhui.ForeColor = System.Drawing.Color.Black;
            this.lbYouhui.Location = new System.Drawing.Point(242, 6);
            this.lbYouhui.Name = "lbYouhui";
            this.lbYouhui.Size = new System.Drawing.Size(49, 24);
            this.lbYouhui.TabIndex = 203;
            this.lbYouhui.Text = "0.0";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Bold);
            this.label6.ForeColor = System.Drawing.Color.DarkGreen;
            this.label6.Location = new System.Drawing.Point(169, 10);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(75, 14);
            this.label6.TabIndex = 204;
            this.label6.Text = "优惠金额:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtPrice
            // 
            this.txtPrice.AutoSize = true;
            this.txtPrice.BackColor = System.Drawing.Color.Transparent;
            this.txtPrice.Font = new System.Drawing.Font("黑体", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtPrice.ForeColor = System.Drawing.Color.Black;
            this.txtPrice.Location = new System.Drawing.Point(75, 5);
            this.txtPrice.Name = "txtPrice";
            this.txtPrice.Size = new System.Drawing.Size(49, 24);
            this.txtPrice.TabIndex = 21;
            this.txtPrice.Text = "0.0";
            // 
            // txtPriceY
            // 
            this.txtPriceY.BackColor = System.Drawing.Color.Khaki;
            this.txtPriceY.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtPriceY.Font = new System.Drawing.Font("微软雅黑", 28F, System.Drawing.FontStyle.Bold);
            this.txtPriceY.ForeColor = System.Drawing.Color.Red;
            this.txtPriceY.Location = new System.Drawing.Point(75, 46);
            this.txtPriceY.Margin = new System.Windows.Forms.Padding(0);
            this.txtPriceY.Name = "txtPriceY";
            this.txtPriceY.Size = new System.Drawing.Size(219, 50);
            this.txtPriceY.TabIndex = 202;
            this.txtPriceY.Text = "0.0";
            this.txtPriceY.TextChanged += new System.EventHandler(this.txtPriceY_TextChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Bold);
            this.label2.ForeColor = System.Drawing.Color.DarkGreen;
            this.label2.Location = new System.Drawing.Point(5, 10);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(75, 14);
            this.label2.TabIndex = 200;
            this.label2.Text = "消费总额:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Bold);
            this.label1.ForeColor = System.Drawing.Color.DarkGreen;
            this.label1.Location = new System.Drawing.Point(340, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(75, 14);
            this.label1.TabIndex = 197;
            this.label1.Text = "打折方案:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Bold);
            this.label4.ForeColor = System.Drawing.Color.DarkGreen;
            this.label4.Location = new System.Drawing.Point(3, 65);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(77, 14);
            this.label4.TabIndex = 106;
            this.label4.Text = "实收(F3):";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panel9
            // 
            this.panel9.Controls.Add(this.panel11);
            this.panel9.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel9.Location = new System.Drawing.Point(906, 0);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(189, 147);
            this.panel9.TabIndex = 199;
            // 
            // panel11
            // 
            this.panel11.BackColor = System.Drawing.Color.Transparent;
            this.panel11.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel11.ForeColor = System.Drawing.Color.Black;
            this.panel11.Location = new System.Drawing.Point(0, -3);
            this.panel11.Controls.Add(this.ad_img);
            this.panel11.Name = "panel11";
            this.panel11.Size = new System.Drawing.Size(189, 150);
            this.panel11.TabIndex = 5;
            // 
            // ad_img
            // 
            this.ad_img.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ad_img.Image = ((System.Drawing.Image)(resources.GetObject("ad_img.Image")));
            this.ad_img.Location = new System.Drawing.Point(0, 0);
            this.ad_img.Name = "ad_img";
            this.ad_img.Size = new System.Drawing.Size(189, 146);
            this.ad_img.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.ad_img.TabIndex = 3;
            this.ad_img.TabStop = false;
            this.ad_img.Click += new System.EventHandler(this.ad_img_Click);
            // 
            // btn3
            // 
            this.btn3.BackColor = System.Drawing.Color.Transparent;
            this.btn3.BackgroundImage = global::TortaVo.Properties.Resources.SongCan1;
            this.btn3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btn3.BaseColor = System.Drawing.Color.Transparent;
            this.btn3.ForeColor = System.Drawing.Color.White;
            this.btn3.IsGlass = false;
            this.btn3.Location = new System.Drawing.Point(219, 6);
            this.btn3.Name = "btn3";
            this.btn3.Radius = 20;
            this.btn3.Size = new System.Drawing.Size(60, 50);
            this.btn3.TabIndex = 19;
            this.btn3.UseVisualStyleBackColor = false;
            this.btn3.Click += new System.EventHandler(this.btnLeft_Click);
            // 
            // btn6
            // 
            this.btn6.BackColor = System.Drawing.Color.Transparent;
            this.btn6.BackgroundImage = global::TortaVo.Properties.Resources.Chaxun1;
            this.btn6.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btn6.BaseColor = System.Drawing.Color.Transparent;
            this.btn6.ForeColor = System.Drawing.Color.White;
            this.btn6.IsGlass = false;
            this.btn6.Location = new System.Drawing.Point(284, 6);
            this.btn6.Name = "btn6";
            this.btn6.Radius = 20;
            this.btn6.Size = new System.Drawing.Size(60, 50);
            this.btn6.TabIndex = 21;
            this.btn6.UseVisualStyleBackColor = false;
            this.btn6.Click += new System.EventHandler(this.btnLeft_Click);
            // 
            // btn9
            // 
            this.btn9.BackColor = System.Drawing.Color.Transparent;
            this.btn9.BackgroundImage = global::TortaVo.Properties.Resources.Jiaoban1;
            this.btn9.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btn9.BaseColor = System.Drawing.Color.Transparent;
            this.btn9.ForeColor = System.Drawing.Color.White;
            this.btn9.IsGlass = false;
            this.btn9.Location = new System.Drawing.Point(349, 6);
            this.btn9.Name = "btn9";
            this.btn9.Radius = 20;
            this.btn9.Size = new System.Drawing.Size(60, 50);
            this.btn9.TabIndex = 22;
            this.btn9.UseVisualStyleBackColor = false;
            this.btn9.Click += new System.EventHandler(this.btnLeft_Click);
            // 
            // btn10
            // 
            this.btn10.BackColor = System.Drawing.Color.Transparent;
            this.btn10.BackgroundImage = global::TortaVo.Properties.Resources.chongzhi;
            this.btn10.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btn10.BaseColor = System.Drawing.Color.Transparent;
            this.btn10.ForeColor = System.Drawing.Color.White;
            this.btn10.IsGlass = false;
            this.btn10.Location = new System.Drawing.Point(414, 6);
            this.btn10.Name = "btn10";
            this.btn10.Radius = 20;
            this.btn10.Size = new System.Drawing.Size(60, 50);
            this.btn10.TabIndex = 23;
            this.btn10.UseVisualStyleBackColor = false;
            this.btn10.Click += new System.EventHandler(this.btnLeft_Click);
            // 
            // yingxiao
            // 
            this.yingxiao.BackColor = System.Drawing.Color.Transparent;
            this.yingxiao.BackgroundImage = global::TortaVo.Properties.Resources.Yingxiao;
            this.yingxiao.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.yingxiao.BaseColor = System.Drawing.Color.Transparent;
            this.yingxiao.ForeColor = System.Drawing.Color.White;
            this.yingxiao.IsGlass = false;
            this.yingxiao.Location = new System.Drawing.Point(479, 6);
            this.yingxiao.Name = "yingxiao";
            this.yingxiao.Radius = 20;
            this.yingxiao.Size = new System.Drawing.Size(60, 50);
            this.yingxiao.TabIndex = 24;
            this.yingxiao.UseVisualStyleBackColor = false;
            this.yingxiao.Click += new System.EventHandler(this.btnLeft_Click);
            // 
            // btn11
            // 
            this.btn11.BackColor = System.Drawing.Color.Transparent;
            this.btn11.BackgroundImage = global::TortaVo.Properties.Resources.paotui;
            this.btn11.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btn11.BaseColor = System.Drawing.Color.Transparent;
            this.btn11.ForeColor = System.Drawing.Color.White;
            this.btn11.IsGlass = false;
            this.btn11.Location = new System.Drawing.Point(544, 7);
            this.btn11.Name = "btn11";
            this.btn11.Radius = 20;
            this.btn11.Size = new System.Drawing.Size(60, 50);
            this.btn11.TabIndex = 25;
            this.btn11.UseVisualStyleBackColor = false;
            this.btn11.Click += new System.EventHandler(this.btnLeft_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Font = new System.Drawing.Font("宋体", 8F);
            this.label5.ForeColor = System.Drawing.Color.Red;
            this.label5.Location = new System.Drawing.Point(3, 46);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(0, 11);
            this.label5.TabIndex = 28;
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlCC
            // 
            this.pnlCC.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pnlCC.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.pnlCC.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlCC.Controls.Add(this.txtPointCC);
            this.pnlCC.Controls.Add(this.rdoJF);
            this.pnlCC.Controls.Add(this.txtMoneyCC);
            this.pnlCC.Controls.Add(this.rdoCC);
            this.pnlCC.Controls.Add(this.txtFXCC);
            this.pnlCC.Controls.Add(this.label10);
            this.pnlCC.Controls.Add(this.btnCC);
            this.pnlCC.Controls.Add(this.btnOKCC);
            this.pnlCC.Controls.Add(this.lbMsgCC);
            this.pnlCC.Controls.Add(this.label13);
            this.pnlCC.Controls.Add(this.txtYSCC);
            this.pnlCC.Controls.Add(this.lbYSCC);
            this.pnlCC.Controls.Add(this.txtTypeCC);
            this.pnlCC.Controls.Add(this.lbTypeCC);
            this.pnlCC.Controls.Add(this.txtNameCC);
            this.pnlCC.Controls.Add(this.lbNameCC);
            this.pnlCC.Controls.Add(this.txtPWCC);
            this.pnlCC.Controls.Add(this.lbPW);
            this.pnlCC.Controls.Add(this.txtCardCC);
            this.pnlCC.Controls.Add(this.lbCardNum);
            this.pnlCC.Location = new System.Drawing.Point(320, 247);
            this.pnlCC.Name = "pnlCC";
            this.pnlCC.Size = new System.Drawing.Size(405, 232);
            this.pnlCC.TabIndex = 189;
            this.pnlCC.Visible = false;
            // 
            // txtPointCC
            // 
            this.txtPointCC.AllowDrop = true;
            this.txtPointCC.AutoSize = true;
            this.txtPointCC.ForeColor = System.Drawing.Color.Red;
            this.txtPointCC.Location = new System.Drawing.Point(294, 89);
            this.txtPointCC.Name = "txtPointCC";
            this.txtPointCC.Size = new System.Drawing.Size(23, 12);
            this.txtPointCC.TabIndex = 37;
            this.txtPointCC.Text = "0.0";
            // 
            // rdoJF
            // 
            this.rdoJF.AutoSize = true;
            this.rdoJF.Location = new System.Drawing.Point(223, 87);
            this.rdoJF.Name = "rdoJF";
            this.rdoJF.Size = new System.Drawing.Size(84, 16);
            this.rdoJF.TabIndex = 190;
            this.rdoJF.Text = "积分余额：";
            this.rdoJF.UseVisualStyleBackColor = true;
            this.rdoJF.CheckedChanged += new System.EventHandler(this.rdoJF_CheckedChanged);
            // 
            // txtMoneyCC
            // 
            this.txtMoneyCC.AllowDrop = true;
            this.txtMoneyCC.AutoSize = true;
            this.txtMoneyCC.ForeColor = System.Drawing.Color.Red;
            this.txtMoneyCC.Location = new System.Drawing.Point(117, 88);
            this.txtMoneyCC.Name = "txtMoneyCC";
            this.txtMoneyCC.Size = new System.Drawing.Size(23, 12);
            this.txtMoneyCC.TabIndex = 35;
            this.txtMoneyCC.Text = "0.0";
            // 
            // rdoCC
            // 
            this.rdoCC.AutoSize = true;
            this.rdoCC.Location = new System.Drawing.Point(46, 86);
            this.rdoCC.Name = "rdoCC";
            this.rdoCC.Size = new System.Drawing.Size(84, 16);
            this.rdoCC.TabIndex = 189;
            this.rdoCC.Text = "现金余额：";
            this.rdoCC.UseVisualStyleBackColor = true;
            this.rdoCC.CheckedChanged += new System.EventHandler(this.rdoCC_CheckedChanged);
            // 
            // txtFXCC
            // 
            this.txtFXCC.AutoSize = true;
            this.txtFXCC.Font = new System.Drawing.Font("Arial Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtFXCC.ForeColor = System.Drawing.Color.Red;
            this.txtFXCC.Location = new System.Drawing.Point(110, 129);
            this.txtFXCC.Name = "txtFXCC";
            this.txtFXCC.Size = new System.Drawing.Size(44, 27);
            this.txtFXCC.TabIndex = 188;
            this.txtFXCC.Text = "0.0";
            // 
            // label10
            // 
            this.label10.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label10.ForeColor = System.Drawing.Color.DarkGreen;
            this.label10.Location = new System.Drawing.Point(25, 133);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(102, 23);
            this.label10.TabIndex = 187;
            this.label10.Text = "消费总额：";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnCC
            // 
            this.btnCC.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.btnCC.FlatAppearance.BorderColor = System.Drawing.Color.LightSteelBlue;
            this.btnCC.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCC.ForeColor = System.Drawing.SystemColors.Highlight;
            this.btnCC.Location = new System.Drawing.Point(337, 9);
            this.btnCC.Name = "btnCC";
            this.btnCC.Size = new System.Drawing.Size(51, 22);
            this.btnCC.TabIndex = 186;
            this.btnCC.Text = "查询";
            this.btnCC.UseVisualStyleBackColor = false;
            this.btnCC.Click += new System.EventHandler(this.btnCC_Click);
            // 
            // btnOKCC
            // 
            this.btnOKCC.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.btnOKCC.FlatAppearance.BorderColor = System.Drawing.Color.LightSteelBlue;
            this.btnOKCC.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOKCC.ForeColor = System.Drawing.SystemColors.Highlight;
            this.btnOKCC.Location = new System.Drawing.Point(308, 185);
            this.btnOKCC.Name = "btnOKCC";
            this.btnOKCC.Size = new System.Drawing.Size(79, 33);
            this.btnOKCC.TabIndex = 185;
            this.btnOKCC.Text = "确  定";
            this.btnOKCC.UseVisualStyleBackColor = false;
            this.btnOKCC.Click += new System.EventHandler(this.btnOKCC_Click);
            // 
            // lbMsgCC
            // 
            this.lbMsgCC.AllowDrop = true;
            this.lbMsgCC.AutoSize = true;
            this.lbMsgCC.Font = new System.Drawing.Font("宋体", 10F);
            this.lbMsgCC.ForeColor = System.Drawing.Color.Red;
            this.lbMsgCC.Location = new System.Drawing.Point(5, 198);
            this.lbMsgCC.Name = "lbMsgCC";
            this.lbMsgCC.Size = new System.Drawing.Size(147, 14);
            this.lbMsgCC.TabIndex = 44;
            this.lbMsgCC.Text = "默认密码000000免输入";
            // 
            // label13
            // 
            this.label13.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label13.Location = new System.Drawing.Point(3, 109);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(397, 1);
            this.label13.TabIndex = 40;
            // 
            // txtYSCC
            // 
            this.txtYSCC.AutoSize = true;
            this.txtYSCC.Font = new System.Drawing.Font("Arial Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtYSCC.ForeColor = System.Drawing.Color.Red;
            this.txtYSCC.Location = new System.Drawing.Point(295, 129);
            this.txtYSCC.Name = "txtYSCC";
            this.txtYSCC.Size = new System.Drawing.Size(44, 27);
            this.txtYSCC.TabIndex = 39;
            this.txtYSCC.Text = "0.0";
            // 
            // lbYSCC
            // 
            this.lbYSCC.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbYSCC.ForeColor = System.Drawing.Color.DarkGreen;
            this.lbYSCC.Location = new System.Drawing.Point(210, 133);
            this.lbYSCC.Name = "lbYSCC";
            this.lbYSCC.Size = new System.Drawing.Size(102, 23);
            this.lbYSCC.TabIndex = 38;
            this.lbYSCC.Text = "应收金额：";
            this.lbYSCC.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtTypeCC
            // 
            this.txtTypeCC.AllowDrop = true;
            this.txtTypeCC.AutoSize = true;
            this.txtTypeCC.ForeColor = System.Drawing.Color.Black;
            this.txtTypeCC.Location = new System.Drawing.Point(274, 57);
            this.txtTypeCC.Name = "txtTypeCC";
            this.txtTypeCC.Size = new System.Drawing.Size(41, 12);
            this.txtTypeCC.TabIndex = 33;
            this.txtTypeCC.Text = "存储卡";
            // 
            // lbTypeCC
            // 
            this.lbTypeCC.ForeColor = System.Drawing.Color.DarkGreen;
            this.lbTypeCC.Location = new System.Drawing.Point(211, 55);
            this.lbTypeCC.Name = "lbTypeCC";
            this.lbTypeCC.Size = new System.Drawing.Size(60, 18);
            this.lbTypeCC.TabIndex = 32;
            this.lbTypeCC.Text = "卡类型：";
            this.lbTypeCC.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtNameCC
            // 
            this.txtNameCC.AllowDrop = true;
            this.txtNameCC.AutoSize = true;
            this.txtNameCC.ForeColor = System.Drawing.Color.Black;
            this.txtNameCC.Location = new System.Drawing.Point(89, 55);
            this.txtNameCC.Name = "txtNameCC";
            this.txtNameCC.Size = new System.Drawing.Size(41, 12);
            this.txtNameCC.TabIndex = 31;
            this.txtNameCC.Text = "王小虎";
            // 
            // lbNameCC
            // 
            this.lbNameCC.ForeColor = System.Drawing.Color.DarkGreen;
            this.lbNameCC.Location = new System.Drawing.Point(26, 54);
            this.lbNameCC.Name = "lbNameCC";
            this.lbNameCC.Size = new System.Drawing.Size(60, 18);
            this.lbNameCC.TabIndex = 30;
            this.lbNameCC.Text = "姓名：";
            this.lbNameCC.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtPWCC
            // 
            this.txtPWCC.Location = new System.Drawing.Point(248, 10);
            this.txtPWCC.Name = "txtPWCC";
            this.txtPWCC.PasswordChar = '*';
            this.txtPWCC.Size = new System.Drawing.Size(83, 21);
            this.txtPWCC.TabIndex = 29;
            this.txtPWCC.Text = "000000";
            // 
            // lbPW
            // 
            this.lbPW.ForeColor = System.Drawing.Color.DarkGreen;
            this.lbPW.Location = new System.Drawing.Point(186, 13);
            this.lbPW.Name = "lbPW";
            this.lbPW.Size = new System.Drawing.Size(59, 18);
            this.lbPW.TabIndex = 28;
            this.lbPW.Text = "密码";
            this.lbPW.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCardCC
            // 
            this.txtCardCC.BackColor = System.Drawing.SystemColors.Window;
            this.txtCardCC.Location = new System.Drawing.Point(61, 10);
            this.txtCardCC.Name = "txtCardCC";
            this.txtCardCC.Size = new System.Drawing.Size(116, 21);
            this.txtCardCC.TabIndex = 27;
            // 
            // lbCardNum
            // 
            this.lbCardNum.ForeColor = System.Drawing.Color.DarkGreen;
            this.lbCardNum.Location = new System.Drawing.Point(4, 13);
            this.lbCardNum.Name = "lbCardNum";
            this.lbCardNum.Size = new System.Drawing.Size(60, 18);
            this.lbCardNum.TabIndex = 1;
            this.lbCardNum.Text = "手机/卡号";
            this.lbCardNum.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pnlDJ
            // 
            this.pnlDJ.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pnlDJ.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.pnlDJ.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlDJ.Controls.Add(this.txtKaquan);
            this.pnlDJ.Controls.Add(this.chkKaquan);
            this.pnlDJ.Controls.Add(this.cmbType);
            this.pnlDJ.Controls.Add(this.lbType);
            this.pnlDJ.Controls.Add(this.xjDJ);
            this.pnlDJ.Controls.Add(this.lbXJ);
            this.pnlDJ.Controls.Add(this.btnOKDJ);
            this.pnlDJ.Controls.Add(this.txtMemoDJ);
            this.pnlDJ.Controls.Add(this.lbMemoDJ);
            this.pnlDJ.Controls.Add(this.txtYSDJ);
            this.pnlDJ.Controls.Add(this.lbYSDJ);
            this.pnlDJ.Controls.Add(this.txtDJ);
            this.pnlDJ.Controls.Add(this.lbDJ);
            this.pnlDJ.Location = new System.Drawing.Point(308, 229);
            this.pnlDJ.Name = "pnlDJ";
            this.pnlDJ.Size = new System.Drawing.Size(438, 261);
            this.pnlDJ.TabIndex = 190;
            this.pnlDJ.Visible = false;
            // 
            // txtKaquan
            // 
            this.txtKaquan.Enabled = false;
            this.txtKaquan.Font = new System.Drawing.Font("Arial Black", 11F, System.Drawing.FontStyle.Bold);
            this.txtKaquan.ForeColor = System.Drawing.Color.Black;
            this.txtKaquan.Location = new System.Drawing.Point(43, 107);
            this.txtKaquan.Name = "txtKaquan";
            this.txtKaquan.Size = new System.Drawing.Size(280, 28);
            this.txtKaquan.TabIndex = 191;
            // 
            // chkKaquan
            // 
            this.chkKaquan.AutoSize = true;
            this.chkKaquan.Font = new System.Drawing.Font("宋体", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.chkKaquan.ForeColor = System.Drawing.Color.DarkGreen;
            this.chkKaquan.Location = new System.Drawing.Point(329, 112);
            this.chkKaquan.Name = "chkKaquan";
            this.chkKaquan.Size = new System.Drawing.Size(90, 19);
            this.chkKaquan.TabIndex = 190;
            this.chkKaquan.Text = "电子卡券";
            this.chkKaquan.UseVisualStyleBackColor = true;
            this.chkKaquan.CheckedChanged += new System.EventHandler(this.chkKaquan_CheckedChanged);
            // 
            // cmbType
            // 
            this.cmbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbType.Font = new System.Drawing.Font("宋体", 12F);
            this.cmbType.FormattingEnabled = true;
            this.cmbType.Items.AddRange(new object[] {
            "现金",
            "微信/支付宝",
            "团购平台"});
            this.cmbType.Location = new System.Drawing.Point(302, 11);
            this.cmbType.Name = "cmbType";
            this.cmbType.Size = new System.Drawing.Size(116, 24);
            this.cmbType.TabIndex = 27;
            // 
            // lbType
            // 
            this.lbType.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbType.ForeColor = System.Drawing.Color.DarkGreen;
            this.lbType.Location = new System.Drawing.Point(212, 12);
            this.lbType.Name = "lbType";
            this.lbType.Size = new System.Drawing.Size(102, 23);
            this.lbType.TabIndex = 189;
            this.lbType.Text = "支付方式：";
            this.lbType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // xjDJ
            // 
            this.xjDJ.AutoSize = true;
            this.xjDJ.Font = new System.Drawing.Font("Arial Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.xjDJ.ForeColor = System.Drawing.Color.Black;
            this.xjDJ.Location = new System.Drawing.Point(303, 57);
            this.xjDJ.Name = "xjDJ";
            this.xjDJ.Size = new System.Drawing.Size(70, 27);
            this.xjDJ.TabIndex = 188;
            this.xjDJ.Text = "300.0";
            // 
            // lbXJ
            // 
            this.lbXJ.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbXJ.ForeColor = System.Drawing.Color.DarkGreen;
            this.lbXJ.Location = new System.Drawing.Point(212, 60);
            this.lbXJ.Name = "lbXJ";
            this.lbXJ.Size = new System.Drawing.Size(102, 23);
            this.lbXJ.TabIndex = 187;
            this.lbXJ.Text = "现金支付：";
            this.lbXJ.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnOKDJ
            // 
            this.btnOKDJ.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.btnOKDJ.FlatAppearance.BorderColor = System.Drawing.Color.LightSteelBlue;
            this.btnOKDJ.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOKDJ.ForeColor = System.Drawing.SystemColors.Highlight;
            this.btnOKDJ.Location = new System.Drawing.Point(339, 213);
            this.btnOKDJ.Name = "btnOKDJ";
            this.btnOKDJ.Size = new System.Drawing.Size(79, 33);
            this.btnOKDJ.TabIndex = 186;
            this.btnOKDJ.Text = "确  定";
            this.btnOKDJ.UseVisualStyleBackColor = false;
            this.btnOKDJ.Click += new System.EventHandler(this.btnOKDJ_Click);
            // 
            // txtMemoDJ
            // 
            this.txtMemoDJ.Location = new System.Drawing.Point(43, 146);
            this.txtMemoDJ.Multiline = true;
            this.txtMemoDJ.Name = "txtMemoDJ";
            this.txtMemoDJ.Size = new System.Drawing.Size(373, 46);
            this.txtMemoDJ.TabIndex = 47;
            this.txtMemoDJ.Text = "结账抹零";
            // 
            // lbMemoDJ
            // 
            this.lbMemoDJ.AutoSize = true;
            this.lbMemoDJ.Location = new System.Drawing.Point(15, 150);
            this.lbMemoDJ.Name = "lbMemoDJ";
            this.lbMemoDJ.Size = new System.Drawing.Size(29, 12);
            this.lbMemoDJ.TabIndex = 48;
            this.lbMemoDJ.Text = "备注";
            // 
            // txtYSDJ
            // 
            this.txtYSDJ.AutoSize = true;
            this.txtYSDJ.Font = new System.Drawing.Font("Arial Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtYSDJ.ForeColor = System.Drawing.Color.Red;
            this.txtYSDJ.Location = new System.Drawing.Point(89, 11);
            this.txtYSDJ.Name = "txtYSDJ";
            this.txtYSDJ.Size = new System.Drawing.Size(44, 27);
            this.txtYSDJ.TabIndex = 46;
            this.txtYSDJ.Text = "0.0";
            // 
            // lbYSDJ
            // 
            this.lbYSDJ.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbYSDJ.ForeColor = System.Drawing.Color.DarkGreen;
            this.lbYSDJ.Location = new System.Drawing.Point(4, 15);
            this.lbYSDJ.Name = "lbYSDJ";
            this.lbYSDJ.Size = new System.Drawing.Size(102, 23);
            this.lbYSDJ.TabIndex = 45;
            this.lbYSDJ.Text = "应收金额：";
            this.lbYSDJ.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDJ
            // 
            this.txtDJ.Font = new System.Drawing.Font("Arial Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDJ.ForeColor = System.Drawing.Color.Red;
            this.txtDJ.Location = new System.Drawing.Point(94, 54);
            this.txtDJ.Name = "txtDJ";
            this.txtDJ.Size = new System.Drawing.Size(115, 34);
            this.txtDJ.TabIndex = 42;
            this.txtDJ.Text = "0.0";
            this.txtDJ.TextChanged += new System.EventHandler(this.txtDJ_TextChanged);
            // 
            // lbDJ
            // 
            this.lbDJ.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbDJ.ForeColor = System.Drawing.Color.DarkGreen;
            this.lbDJ.Location = new System.Drawing.Point(8, 60);
            this.lbDJ.Name = "lbDJ";
            this.lbDJ.Size = new System.Drawing.Size(98, 23);
            this.lbDJ.TabIndex = 41;
            this.lbDJ.Text = "支付金额：";
            this.lbDJ.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pnlWX
            // 
            this.pnlWX.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pnlWX.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.pnlWX.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlWX.Controls.Add(this.WxImg);
            this.pnlWX.Controls.Add(this.btnQRPrint);
            this.pnlWX.Controls.Add(this.WXQX);
            this.pnlWX.Controls.Add(this.WXZF);
            this.pnlWX.Controls.Add(this.label14);
            this.pnlWX.Controls.Add(this.WXMSG);
            this.pnlWX.Controls.Add(this.txtTM);
            this.pnlWX.Controls.Add(this.lbPayTitle);
            this.pnlWX.Controls.Add(this.WXYS);
            this.pnlWX.Controls.Add(this.label15);
            this.pnlWX.Location = new System.Drawing.Point(257, 205);
            this.pnlWX.Name = "pnlWX";
            this.pnlWX.Size = new System.Drawing.Size(515, 325);
            this.pnlWX.TabIndex = 188;
            this.pnlWX.Visible = false;
            // 
            // WxImg
            // 
            this.WxImg.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.WxImg.Image = global::TortaVo.Properties.Resources.NoPay;
            this.WxImg.Location = new System.Drawing.Point(204, 9);
            this.WxImg.Name = "WxImg";
            this.WxImg.Size = new System.Drawing.Size(300, 298);
            this.WxImg.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.WxImg.TabIndex = 44;
            this.WxImg.TabStop = false;
            // 
            // btnQRPrint
            // 
            this.btnQRPrint.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.btnQRPrint.FlatAppearance.BorderColor = System.Drawing.Color.LightSteelBlue;
            this.btnQRPrint.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnQRPrint.ForeColor = System.Drawing.SystemColors.Highlight;
            this.btnQRPrint.Location = new System.Drawing.Point(107, 260);
            this.btnQRPrint.Name = "btnQRPrint";
            this.btnQRPrint.Size = new System.Drawing.Size(90, 33);
            this.btnQRPrint.TabIndex = 191;
            this.btnQRPrint.Text = "打印支付码";
            this.btnQRPrint.UseVisualStyleBackColor = false;
            this.btnQRPrint.Click += new System.EventHandler(this.btnQRPrint_Click);
            // 
            // WXQX
            // 
            this.WXQX.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.WXQX.FlatAppearance.BorderColor = System.Drawing.Color.LightSteelBlue;
            this.WXQX.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.WXQX.ForeColor = System.Drawing.SystemColors.Highlight;
            this.WXQX.Location = new System.Drawing.Point(11, 260);
            this.WXQX.Name = "WXQX";
            this.WXQX.Size = new System.Drawing.Size(90, 33);
            this.WXQX.TabIndex = 190;
            this.WXQX.Text = "取  消";
            this.WXQX.UseVisualStyleBackColor = false;
            this.WXQX.Click += new System.EventHandler(this.WXQX_Click);
            // 
            // WXZF
            // 
            this.WXZF.Font = new System.Drawing.Font("Arial Black", 18F, System.Drawing.FontStyle.Bold);
            this.WXZF.ForeColor = System.Drawing.Color.Black;
            this.WXZF.Location = new System.Drawing.Point(96, 153);
            this.WXZF.Name = "WXZF";
            this.WXZF.Size = new System.Drawing.Size(98, 41);
            this.WXZF.TabIndex = 57;
            this.WXZF.Text = "0.0";
            // 
            // label14
            // 
            this.label14.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label14.ForeColor = System.Drawing.Color.DarkGreen;
            this.label14.Location = new System.Drawing.Point(5, 162);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(102, 23);
            this.label14.TabIndex = 56;
            this.label14.Text = "实收金额：";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // WXMSG
            // 
            this.WXMSG.AutoSize = true;
            this.WXMSG.Font = new System.Drawing.Font("宋体", 12F);
            this.WXMSG.ForeColor = System.Drawing.Color.Red;
            this.WXMSG.Location = new System.Drawing.Point(10, 10);
            this.WXMSG.Name = "WXMSG";
            this.WXMSG.Size = new System.Drawing.Size(0, 16);
            this.WXMSG.TabIndex = 52;
            // 
            // txtTM
            // 
            this.txtTM.Location = new System.Drawing.Point(420, 161);
            this.txtTM.Name = "txtTM";
            this.txtTM.Size = new System.Drawing.Size(52, 21);
            this.txtTM.TabIndex = 51;
            // 
            // lbPayTitle
            // 
            this.lbPayTitle.AutoSize = true;
            this.lbPayTitle.Font = new System.Drawing.Font("隶书", 21F, System.Drawing.FontStyle.Bold);
            this.lbPayTitle.Location = new System.Drawing.Point(11, 35);
            this.lbPayTitle.Name = "lbPayTitle";
            this.lbPayTitle.Size = new System.Drawing.Size(128, 28);
            this.lbPayTitle.TabIndex = 46;
            this.lbPayTitle.Text = "微信支付";
            // 
            // WXYS
            // 
            this.WXYS.AutoSize = true;
            this.WXYS.Font = new System.Drawing.Font("Arial Black", 18F, System.Drawing.FontStyle.Bold);
            this.WXYS.ForeColor = System.Drawing.Color.Red;
            this.WXYS.Location = new System.Drawing.Point(91, 85);
            this.WXYS.Name = "WXYS";
            this.WXYS.Size = new System.Drawing.Size(55, 33);
            this.WXYS.TabIndex = 39;
            this.WXYS.Text = "0.0";
            // 
            // label15
            // 
            this.label15.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label15.ForeColor = System.Drawing.Color.DarkGreen;
            this.label15.Location = new System.Drawing.Point(5, 91);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(102, 23);
            this.label15.TabIndex = 38;
            this.label15.Text = "应收金额：";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btn12
            // 
            this.btn12.BackColor = System.Drawing.Color.Transparent;
            this.btn12.BackgroundImage = global::TortaVo.Properties.Resources.gengduo;
            this.btn12.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btn12.BaseColor = System.Drawing.Color.Transparent;
            this.btn12.ForeColor = System.Drawing.Color.White;
            this.btn12.IsGlass = false;
            this.btn12.Location = new System.Drawing.Point(611, 7);
            this.btn12.Name = "btn12";
            this.btn12.Radius = 20;
            this.btn12.Size = new System.Drawing.Size(60, 50);
            this.btn12.TabIndex = 192;
            this.btn12.UseVisualStyleBackColor = false;
            this.btn12.Click += new System.EventHandler(this.btnLeft_Click);
            // 
            // worker1
            // 
            this.worker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.worker1_DoWork);
            this.worker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.worker1_RunWorkerCompleted);
            // 
            // MainC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1101, 788);
            this.Controls.Add(this.pnlSystem);
            this.Controls.Add(this.picLogo);
            this.Controls.Add(this.pnlCC);
            this.Controls.Add(this.btn12);
            this.Controls.Add(this.pnlDJ);
            this.Controls.Add(this.pnlWX);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.yingxiao);
            this.Controls.Add(this.btn10);
            this.Controls.Add(this.btn11);
            this.Controls.Add(this.btn9);
            this.Controls.Add(this.btn6);
            this.Controls.Add(this.btn3);
            this.Controls.Add(this.panel2);
            this.ForeColor = System.Drawing.Color.Black;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainC";
            this.Text = "高品收银系统";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.MainC_Load);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.panel3_MouseClick);
            this.Activated += new System.EventHandler(this.MainC_Activated);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainC_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainC_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
            this.pnlSystem.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.pnlFoot.ResumeLayout(false);
            this.panel8.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            this.pnlUser.ResumeLayout(false);
            this.pnlUser.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.pnlMain.ResumeLayout(false);
            this.cMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gvList)).EndInit();
            this.panel3.ResumeLayout(false);
            this.pnlNum.ResumeLayout(false);
            this.pnlNum.PerformLayout();
            this.panel9.ResumeLayout(false);
            this.panel11.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ad_img)).EndInit();
            this.pnlCC.ResumeLayout(false);
            this.pnlCC.PerformLayout();
            this.pnlDJ.ResumeLayout(false);
            this.pnlDJ.PerformLayout();
            this.pnlWX.ResumeLayout(false);
            this.pnlWX.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.WxImg)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #region 控件
        private PictureBox picLogo;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Timer timerLogin1;
        private Panel pnlSystem;
        private Panel pnlSysMenu;
        private Panel panel1;
        private TortaVo.GPSkin.Buttons.GPButton btnT08;
        private TortaVo.GPSkin.Buttons.GPButton btnT07;
        private TortaVo.GPSkin.Buttons.GPButton btnT06;
        private TortaVo.GPSkin.Buttons.GPButton btnT05;
        private TortaVo.GPSkin.Buttons.GPButton btnT03;
        private TortaVo.GPSkin.Buttons.GPButton btnT04;
        private TortaVo.GPSkin.Buttons.GPButton btnT02;
        private TortaVo.GPSkin.Buttons.GPButton btnT01;
        private TortaVo.GPSkin.Buttons.GPButton btnCloseSys;
        private TortaVo.GPSkin.Buttons.GPButton linkLabel1;
        private Panel pnlFoot;
        private Panel panel8;
        private Label label33;
        private Panel panel7;
        private Label label32;
        private Panel pnlUser;
        private Label lbUser2;
        private Label lbUser1;
        private Panel panel2;
        private Panel pnlMain;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader4;
        private ColumnHeader columnHeader5;
        private ColumnHeader columnHeader6;
        private ContextMenuStrip cMenu;
        private ToolStripMenuItem tsNum;
        private ToolStripMenuItem tsDel;
        private ToolStripMenuItem tsZeng;
        private ToolStripMenuItem tsCheng;
        private ImageList imageList1;
        private DataGridView gvList;
        private DataGridViewTextBoxColumn MenuID0;
        private DataGridViewTextBoxColumn SPrice0;
        private DataGridViewTextBoxColumn Stock0;
        private DataGridViewTextBoxColumn IsGuqing0;
        private DataGridViewTextBoxColumn IsStock0;
        private DataGridViewTextBoxColumn CPrice0;
        private DataGridViewTextBoxColumn MPrice0;
        private DataGridViewTextBoxColumn Rate0;
        private DataGridViewTextBoxColumn MenuType0;
        private DataGridViewTextBoxColumn PlaceID0;
        private DataGridViewTextBoxColumn UnitID0;
        private DataGridViewTextBoxColumn ClassID0;
        private DataGridViewTextBoxColumn ClassName0;
        private DataGridViewTextBoxColumn IsCompo0;
        private DataGridViewTextBoxColumn IsDiscount0;
        private DataGridViewTextBoxColumn AutoCol;
        private Panel panel3;
        private Button btnXD;
        private Button btnJD;
        private Label lbCount;
        private Label label8;
        private Button chkCoupon;
        private Button chkCard;
        private Button btnWX;
        private Button btnAli;
        private Panel pnlNum;
        private Button btnOK;
        private TextBox txtID;
        private Label label12;
        private Label label11;
        private Label label9;
        private Label lbYouhui;
        private Label label6;
        private Label label2;
        private Label label1;
        private Label label4;
        private Panel panel9;
        private Panel panel11;
        private PictureBox ad_img;
        private TortaVo.GPSkin.Buttons.GPButton btn3;
        private TortaVo.GPSkin.Buttons.GPButton btn6;
        private TortaVo.GPSkin.Buttons.GPButton btn9;
        private TortaVo.GPSkin.Buttons.GPButton btn10;
        private TortaVo.GPSkin.Buttons.GPButton yingxiao;
        private TortaVo.GPSkin.Buttons.GPButton btn11;
        private Label label5;
        private Panel pnlCC;
        private Label txtPointCC;
        private Label txtMoneyCC;
        private Label txtFXCC;
        private Label label10;
        private Button btnCC;
        private Button btnOKCC;
        private Label lbMsgCC;
        private Label label13;
        private Label lbYSCC;
        private Label txtTypeCC;
        private Label lbTypeCC;
        private Label txtNameCC;
        private Label lbNameCC;
        private TextBox txtPWCC;
        private Label lbPW;
        private TextBox txtCardCC;
        private Label lbCardNum;
        private Panel pnlDJ;
        private TortaVo.Common.Controls.NumTextBox txtKaquan;
        private CheckBox chkKaquan;
        private Label lbType;
        private Label lbXJ;
        private Button btnOKDJ;
        private Label lbMemoDJ;
        private Label txtYSDJ;
        private Label lbYSDJ;
        private Label lbDJ;
        private Button btnQRPrint;
        private Button WXQX;
        private Label label14;
        private TextBox txtTM;
        private Label lbPayTitle;
        private Label WXYS;
        private Label label15;
        private TortaVo.GPSkin.Buttons.GPButton btn12;
        private System.ComponentModel.BackgroundWorker worker1;
        #endregion
    }
}
