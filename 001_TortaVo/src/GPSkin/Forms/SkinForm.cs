using System;
using System.Collections.Specialized;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using TortaVo.Common.Controls;
using TortaVo.Common.Function;
using TortaVo.GPSkin.Buttons;

namespace TortaVo.GPSkin.Forms
{
    /// <summary>
    /// 主窗体的皮肤基类（双缓冲绘制）
    /// </summary>
    public class SkinForm : Form
    {
        public SkinForm()
        {
            this.DoubleBuffered = true;
            this.Padding = new Padding(3, 60, 3, 3);
            BaseForm.KeepZOrder(this);
        }

        /// <summary>
        /// 随字体缩放窗体时内边距也按比例缩放（.NET 的 ScaleControl 会缩放，Mono 的只缩放位置和大小）
        /// </summary>
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            Padding before = this.Padding;
            base.ScaleControl(factor, specified);
            if (this.Padding == before)
            {
                this.Padding = new Padding((int)Math.Round(before.Left * factor.Width), (int)Math.Round(before.Top * factor.Height),
                    (int)Math.Round(before.Right * factor.Width), (int)Math.Round(before.Bottom * factor.Height));
            }
        }

        #region << 设置系统菜单 >>
        
        /// <summary>
        /// 在系统菜单面板中按权限排列子窗体按钮（"HP" 为帮助页），与收银主窗体 MainC 的菜单相同
        /// </summary>
        protected void SetMenuInfo(Panel pnlSysMenu, String flag)
        {
            try
            {
                pnlSysMenu.Controls.Clear();
                

                // "HP" builds the fixed help page instead of a permission-based menu.
                if (flag == "HP")
                {

                    GPButton box = new GPButton();
                    box.Size = new System.Drawing.Size(110, 60);
                    box.Text = "硬件说明";
                    box.BaseColor = Color.YellowGreen;
                    box.Location = new System.Drawing.Point(50, 100);
                    box.Tag = "1002";
                    box.Click += new EventHandler(ShowHelp);
                    pnlSysMenu.Controls.Add(box);

                     box = new GPButton();
                    box.Size = new System.Drawing.Size(110, 60);
                    box.Text = "基本功能说明";
                    box.BaseColor = Color.YellowGreen;
                    box.Location = new System.Drawing.Point(180, 100);
                    box.Tag = "2001";
                    box.Click += new EventHandler(ShowHelp);
                    pnlSysMenu.Controls.Add(box);

                    box = new GPButton();
                    box.Size = new System.Drawing.Size(110, 60);
                    box.Text = "会员说明";
                    box.BaseColor = Color.YellowGreen;
                    box.Location = new System.Drawing.Point(310, 100);
                    box.Tag = "3001";
                    box.Click += new EventHandler(ShowHelp);
                    pnlSysMenu.Controls.Add(box);

                    box = new GPButton();
                    box.Size = new System.Drawing.Size(110, 60);
                    box.Text = "库存说明";
                    box.BaseColor = Color.YellowGreen;
                    box.Location = new System.Drawing.Point(440, 100);
                    box.Tag = "4001";
                    box.Click += new EventHandler(ShowHelp);
                    pnlSysMenu.Controls.Add(box);

                    box = new GPButton();
                    box.Size = new System.Drawing.Size(110, 60);
                    box.Text = "前台说明";
                    box.BaseColor = Color.YellowGreen;
                    box.Location = new System.Drawing.Point(570, 100);
                    box.Tag = "8001";
                    box.Click += new EventHandler(ShowHelp);
                    pnlSysMenu.Controls.Add(box);

                    box = new GPButton();
                    box.Size = new System.Drawing.Size(110, 60);
                    box.Text = "关于我们";
                    box.BaseColor = Color.YellowGreen;
                    box.Location = new System.Drawing.Point(700, 100);
                    box.Tag = "gywm";
                    box.Click += new EventHandler(ShowHelp);
                    pnlSysMenu.Controls.Add(box);

                  
                    PictureBox pictureBox1 = new PictureBox();
                    pictureBox1.Image = TortaVo.Properties.Resources.haocanyin;//主界面二维码                   
                    pictureBox1.Location = new System.Drawing.Point(300, 200);
                    pictureBox1.Name = "pictureBox1";
                    pictureBox1.Size = new System.Drawing.Size(120, 120);
                    pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
                    pnlSysMenu.Controls.Add(pictureBox1);

                    Label label = new Label();
                    label.AutoSize = true;
                    label.ForeColor = System.Drawing.SystemColors.HotTrack;
                    label.Location = new System.Drawing.Point(290, 330);
                    label.Name = "label3";
                    label.Size = new System.Drawing.Size(173, 12);
                    label.Text = "扫描上方二维码连接客服";
                    pnlSysMenu.Controls.Add(label);
                }
                else {
                    
                    // Single quotes are doubled for the SQL literals, and a null flag becomes an
                    // empty string.
                    string safeFlag = ("" + flag).Replace("'", "''");

                    DataTable dtMenu;
                    // Lists the entries under the chosen group. MenuTire must start with flag, and
                    // the flag + "0000" entry is left out. The ORDER BY sets the on-screen order
                    // of the buttons.
                    dtMenu = SqlHelper.ExecuteTables("SELECT MenuTire, MenuTitle0 , MenuTitle1, MenuPath, Keys " +
                        "FROM TBProgram WHERE SystemFlag=0 AND UseYn=0 and MenuTire like '" + safeFlag + "%' and MenuTire<>'" + safeFlag + "0000' ORDER BY MenuTire");

                    DataTable dtPower;
                    dtPower = SqlHelper.ExecuteTables("SELECT MenuTire FROM TBUserPower WHERE UserID='" + ("" + ParamInfo.USER_ID).Replace("'", "''") + "' ORDER BY MenuTire");

                    int rowTop = 100;
                    int column = 0;

                    int placed = 0;

                   

                    for (int i = 0; i < dtMenu.Rows.Count; i++)
                    {
                        // Starts a new row once six buttons have been placed. placed counts only
                        // buttons that passed the filters below, so skipped entries leave no gap.
                        // Columns sit at x = 130 * column + 50 (50, 180 … 700) and rows step down
                        // 100 px from y = 100.
                        if (placed % 6 == 0 && placed>0)
                        {
                            rowTop += 100;
                            column = 0;
                        }


                        if (ParamInfo.SYS_TYPE == "2")
                        {
                            if (dtMenu.Rows[i]["MenuPath"].ToString().Trim().IndexOf("UnitM") > 0 ||
                              dtMenu.Rows[i]["MenuPath"].ToString().Trim().IndexOf("MoreM") > 0 ||
                              dtMenu.Rows[i]["MenuPath"].ToString().Trim().IndexOf("GoodsM") > 0 ||
                              dtMenu.Rows[i]["MenuPath"].ToString().Trim().IndexOf("SetMenuM") > 0 ||
                               dtMenu.Rows[i]["MenuPath"].ToString().Trim().IndexOf("HotMenuM") > 0 ||
                                dtMenu.Rows[i]["MenuPath"].ToString().Trim().IndexOf("ConsumablesM") > 0 ||
                                 dtMenu.Rows[i]["MenuPath"].ToString().Trim().IndexOf("RawM") > 0 ||
                                 dtMenu.Rows[i]["MenuPath"].ToString().Trim().IndexOf("RingM") > 0
                              ) continue;

                        }
                        else
                        {
                            // Outside SYS_TYPE "2", any entry whose path contains AllocationM
                            // after its first character is not shown.
                            if (dtMenu.Rows[i]["MenuPath"].ToString().Trim().IndexOf("AllocationM") > 0) continue;


                        }

                        if (ParamInfo.MSW_IP == "vendor-cloud.example")
                        {
                            if (dtMenu.Rows[i]["MenuPath"].ToString().Trim().IndexOf("Guanggao") > 0 ||
                              dtMenu.Rows[i]["MenuPath"].ToString().Trim().IndexOf("JopM") > 0 ||
                              dtMenu.Rows[i]["MenuPath"].ToString().Trim().IndexOf("Tuangou") > 0 ||
                             dtMenu.Rows[i]["MenuPath"].ToString().Trim().IndexOf("CouponM") > 0
                              ) continue;
                            placed++;
                        }
                        else {
                            placed++;
                        }
                        GPButton box = new GPButton();
                        box.Text = dtMenu.Rows[i]["MenuTitle0"].ToString();
                        box.Size = new System.Drawing.Size(110, 60);
                        box.BaseColor = Color.YellowGreen;
                        box.Location = new System.Drawing.Point(130 * column+50 , rowTop);
                        box.Tag = "TortaVo.IXVELIN." + dtMenu.Rows[i]["MenuPath"].ToString().Trim();
                        box.Click += new EventHandler(ShowSubForm);

                        // A button stays visible but disabled when the user has no TBUserPower row
                        // with the same MenuTire.
                        if (dtPower.Select("MenuTire='" + dtMenu.Rows[i]["MenuTire"].ToString() + "'").Length == 0)
                        {                            
                           box.Enabled = false;
                          
                        }
                       
                            pnlSysMenu.Controls.Add(box);
                       

                        column++;
                        
                    }

                    if (flag == "07")
                    {
                        // The QR image is cached in the working directory. It is fetched again
                        // only when the file is missing, SHOP_ID is empty, or SHOP_ID equals this
                        // fixed value.
                        if (File.Exists("PRINT_TAGE_XCX.JPG") && (ParamInfo.SHOP_ID != "" && ParamInfo.SHOP_ID != "13800000000"))
                        { }
                        else {
                            
                            NameValueCollection nvCollection = new NameValueCollection();

                            nvCollection.Add("var_data", ParamInfo.VPN_ID);


                            BaseForm bf = new BaseForm();

                            // The service returns the image as Base64 text. FromBase64String
                            // throws on anything else, and the catch at the end of the method
                            // reports it.
                            string qrCodeBase64 = bf.LoadingYun(nvCollection,ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Shops/Haocanyin_V2/XCXQRCodeCreate/0?sid=" + ParamInfo.SHOP_ID);
                            byte[] bytes = Convert.FromBase64String(qrCodeBase64);
                            using (MemoryStream ms = new MemoryStream(bytes, 0, bytes.Length))
                            {
                                ms.Write(bytes, 0, bytes.Length);

                                System.Drawing.Image.FromStream(ms, true).Save("PRINT_TAGE_XCX.JPG");
                            }
                        }
                        PictureBox pictureBox1 = new PictureBox();
                        // Loads from the file path. If the file was never written, this throws and
                        // the catch shows the error instead of the menu image.
                        pictureBox1.Load("PRINT_TAGE_XCX.JPG");
                        pictureBox1.Location = new System.Drawing.Point(320, 30);
                        pictureBox1.Name = "pictureBox1";
                        pictureBox1.Size = new System.Drawing.Size(200, 200);
                        pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
                        pnlSysMenu.Controls.Add(pictureBox1);

                        Label label = new Label();
                        label.AutoSize = true;
                        label.ForeColor = System.Drawing.SystemColors.HotTrack;
                        label.Location = new System.Drawing.Point(310, 240);
                        label.Name = "label3";
                        label.Size = new System.Drawing.Size(173, 12);
                        label.Font = new System.Drawing.Font("宋体", 22F);
                        label.Text = "本店免费小程序";
                        pnlSysMenu.Controls.Add(label);
                    }
                
                }
               
            }
            catch (Exception err)
            { MessageBox.Show(err.Message, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error); ; }
        }

        protected void ShowHelp(object sender, EventArgs e)
        {
            // "gywm" opens the About dialog. Any other Tag is appended to the help page URL.
            if ((sender as GPButton).Tag.ToString()=="gywm")
            {
                new TortaVo.IXVELIN.Systems.frmAbout().ShowDialog();
            }else{
            System.Diagnostics.Process.Start(ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Haocanyin/View" + (sender as GPButton).Tag.ToString());
            }
        }

        #endregion
        
        #region << 打开子窗体 >>
        
        protected void ShowSubForm(object sender, EventArgs e)
        {
            try
            {
                // Any open MDI child is closed before a module opens, so only one module window is
                // shown at a time.
                for (int i = 0; i < MdiChildren.Length; i++)
                {
                    MdiChildren[i].Close();
                }
                GPButton box = (GPButton)sender;

                if (box.Tag.ToString().Equals(string.Empty))
                {
                    return;
                }

                // Only the text after the last '.' of the type name is compared. These entries
                // open web pages or messages and return before any form is created.
                if (box.Tag.ToString().Trim().Substring(box.Tag.ToString().Trim().LastIndexOf(".") + 1) == "CouponM")
                {
                    // LOGIN_GUBUM above 1 opens the general coupon page. Otherwise the page is
                    // opened with this shop's id.
                    if (ParamInfo.LOGIN_GUBUM > 1)
                    {
                        System.Diagnostics.Process.Start(ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Coupon");
                    }
                    else
                    {
                        System.Diagnostics.Process.Start(ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Shops/Coupons/systemLogin/0?c_uid=" + ParamInfo.SHOP_ID);
                    }
                    
                    return;
                }

                if (box.Tag.ToString().Trim().Substring(box.Tag.ToString().Trim().LastIndexOf(".") + 1) == "JopM")
                {
                    System.Diagnostics.Process.Start(ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Job");
                    return;
                }

                if (box.Tag.ToString().Trim().Substring(box.Tag.ToString().Trim().LastIndexOf(".") + 1) == "Guanggao")
                {
                    System.Diagnostics.Process.Start(ParamInfo.HTTPS + ParamInfo.MSW_IP + "/About?flg=01");
                    return;
                }
                
                if (box.Tag.ToString().Trim().Substring(box.Tag.ToString().Trim().LastIndexOf(".") + 1) == "Tuangou")
                {
                    // Group buying needs LOGIN_GUBUM of 2 or more. Below that, the registration
                    // dialog opens and nothing is launched.
                    if (ParamInfo.LOGIN_GUBUM < 2)
                    {
                        MessageBox.Show("因未申请网络认证,不能使用此功能！", "网络认证");
                        new TortaVo.OBRILIO.Register().ShowDialog();
                        return;
                    }

                    System.Diagnostics.Process.Start(ParamInfo.HTTPS + ParamInfo.MSW_IP + "/Malls/systemLogin/0?shopId=" + ParamInfo.SHOP_ID);
                    return;
                }

                if (box.Tag.ToString().Trim().Substring(box.Tag.ToString().Trim().LastIndexOf(".") + 1) == "MemberM")
                {
                    MessageBox.Show("连锁店功能开发中，敬请期待！！", "连锁店开发中");
                    return;
                }

                if (box.Tag.ToString().Trim().Substring(box.Tag.ToString().Trim().LastIndexOf(".") + 1) == "GoodsM")
                {
                    //点菜宝为触摸屏
                    if (ParamInfo.ISUSETOUCH=="2" || ParamInfo.ISUSETOUCH == "3")
                    {
                       // This changes the button's Tag itself, so later clicks on the same button
                       // go straight to GoodsC.
                       box.Tag= box.Tag.ToString().Replace("GoodsM","GoodsC");
                    }
                }
                
                Form frm;

                // 实例化要打开的窗体
                Assembly assembly = Assembly.LoadFrom("DRAMEVAN.exe");
                // Tag holds the full type name built from "TortaVo.IXVELIN." plus MenuPath, so the
                // form is created by reflection from DRAMEVAN.exe, resolved against the current
                // directory. If the type is not found, GetType returns null, CreateInstance
                // throws, and the catch below shows the message.
                Type formType = assembly.GetType(box.Tag.ToString().Trim());
                frm = (Form)Activator.CreateInstance(formType);
                frm.Text = box.Text;
				frm.StartPosition = FormStartPosition.CenterScreen;
                // 调用从基类中继承过来的方法
                frm.ShowDialog(this);
            }
            catch (Exception err)
            { MessageBox.Show(err.Message, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error); ; }
        }

        #endregion
    }
}
