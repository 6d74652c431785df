namespace TortaVo.Properties
{
    /// <summary>
    /// 强类型资源类（Properties/Resources.resx 中的图片）。
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("TortaVo.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static System.Drawing.Bitmap alizx
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("alizx", resourceCulture); }
        }

        internal static System.Drawing.Bitmap btnAdd0
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("btnAdd0", resourceCulture); }
        }

        internal static System.Drawing.Bitmap btnAdd1
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("btnAdd1", resourceCulture); }
        }

        internal static System.Drawing.Bitmap btnBK1
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("btnBK1", resourceCulture); }
        }

        internal static System.Drawing.Bitmap btnDel0
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("btnDel0", resourceCulture); }
        }

        internal static System.Drawing.Bitmap btnDel1
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("btnDel1", resourceCulture); }
        }

        internal static System.Drawing.Bitmap btnFind0
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("btnFind0", resourceCulture); }
        }

        internal static System.Drawing.Bitmap btnFind1
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("btnFind1", resourceCulture); }
        }

        internal static System.Drawing.Bitmap btnFind12
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("btnFind12", resourceCulture); }
        }

        internal static System.Drawing.Bitmap btnFind2
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("btnFind2", resourceCulture); }
        }

        internal static System.Drawing.Bitmap btnMin1
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("btnMin1", resourceCulture); }
        }

        internal static System.Drawing.Bitmap btnMin2
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("btnMin2", resourceCulture); }
        }

        internal static System.Drawing.Bitmap btnPrice1
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("btnPrice1", resourceCulture); }
        }

        internal static System.Drawing.Bitmap btnPrice2
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("btnPrice2", resourceCulture); }
        }

        internal static System.Drawing.Bitmap btnPrint1
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("btnPrint1", resourceCulture); }
        }

        internal static System.Drawing.Bitmap btnPrint2
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("btnPrint2", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Chaxun1
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Chaxun1", resourceCulture); }
        }

        internal static System.Drawing.Bitmap chongzhi
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("chongzhi", resourceCulture); }
        }

        internal static System.Drawing.Bitmap gengduo
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("gengduo", resourceCulture); }
        }

        internal static System.Drawing.Bitmap haocanyin
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("haocanyin", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Jiaoban1
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Jiaoban1", resourceCulture); }
        }

        internal static System.Drawing.Bitmap NoPay
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("NoPay", resourceCulture); }
        }

        internal static System.Drawing.Bitmap OKPay
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("OKPay", resourceCulture); }
        }

        internal static System.Drawing.Bitmap paotui
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("paotui", resourceCulture); }
        }

        internal static System.Drawing.Bitmap PRINT_TAGE_XCX
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("PRINT_TAGE_XCX", resourceCulture); }
        }

        internal static System.Drawing.Bitmap QR_WEIXIN
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("QR_WEIXIN", resourceCulture); }
        }

        internal static System.Drawing.Bitmap SongCan1
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("SongCan1", resourceCulture); }
        }

        internal static System.Drawing.Bitmap subAdd0
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("subAdd0", resourceCulture); }
        }

        internal static System.Drawing.Bitmap subAdd1
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("subAdd1", resourceCulture); }
        }

        internal static System.Drawing.Bitmap sys_version
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("sys_version", resourceCulture); }
        }

        internal static System.Drawing.Bitmap titleBack
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("titleBack", resourceCulture); }
        }

        internal static System.Drawing.Bitmap wenhao
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("wenhao", resourceCulture); }
        }

        internal static System.Drawing.Bitmap Yingxiao
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Yingxiao", resourceCulture); }
        }
    }
}
