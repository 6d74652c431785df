using System.Configuration;
using System.Media;
using System.Windows.Forms;

namespace TortaVo.Common.Function
{
    /// <summary>
    /// 全局参数：店铺、用户、设备与打印设置。
    /// App.config 的 appSettings 提供本机设置，其余由系统配置表与云端登录填入。
    /// </summary>
    public static class ParamInfo
    {
        #region 本机设置（App.config）
        /// <summary>
        /// Read once, when ParamInfo is first touched, so later edits to App.config take effect
        /// only after a restart. A key missing from appSettings leaves its field null, not empty.
        /// </summary>
        public static string DB_TYPE = ConfigurationManager.AppSettings["DB_TYPE"];
        public static string MSW_IP = ConfigurationManager.AppSettings["MSW_IP"];
        public static string APP_PORT = ConfigurationManager.AppSettings["APP_PORT"];
        /// <summary>
        /// Put directly in front of MSW_IP when cloud URLs are built, so it holds the scheme part
        /// and MSW_IP carries no trailing slash.
        /// </summary>
        public static string HTTPS = ConfigurationManager.AppSettings["HTTPS"];
        /// <summary>
        /// Sent as the first field of the member-consumption and coupon payloads.
        /// </summary>
        public static string VPN_ID = ConfigurationManager.AppSettings["VPN_ID"];
        public static string VPN_PW = ConfigurationManager.AppSettings["VPN_PW"];
        public static string SEVICE_TEL = ConfigurationManager.AppSettings["SEVICE_TEL"];
        // 检查网络是否通畅时 ping 的主机
        public static string PING_HOST = ConfigurationManager.AppSettings["PING_HOST"];
        public static string SEVICE_CON = ConfigurationManager.AppSettings["SEVICE_CON"];
        public static string ISUSEPOS = ConfigurationManager.AppSettings["ISUSEPOS"];
        // 客显、电子秤、钱箱、读卡器
        public static string KEXIAN = ConfigurationManager.AppSettings["KEXIAN"];
        public static string CHENG_PORT = ConfigurationManager.AppSettings["CHENG_PORT"];
        public static string QIANXIANG = ConfigurationManager.AppSettings["QIANXIANG"];
        /// <summary>
        /// "2" writes the new member balances back to the card after a member order commits.
        /// </summary>
        public static string WRITECARDID = ConfigurationManager.AppSettings["WRITECARDID"];
        #endregion

        #region 店铺与系统配置
        public static string SHOP_ID = "";
        public static string SHOP_NM = "";
        public static string SITE_NM = "";
        public static string PHONE = "";
        public static string VERSION = "";
        public static string SERVER_IP = "";
        public static string SYS_TYPE = "";
        /// <summary>
        /// Appended to column names (ItemText + flag), so it must be a suffix that exists as a
        /// column; "0" selects ItemText0.
        /// </summary>
        public static string LANGUAGE_FLAG = "0";
        public static string GUANGGAOYU = "";
        public static string ISCOUPON = "";
        public static string ISDIRECTLY = "";
        public static string ISPOINT = "";
        public static string ISPOINTSETTLE = "";
        /// <summary>
        /// "1" rounds the cash amount of an app order up, "2" rounds it down and "3" to nearest;
        /// any other value leaves it as sent.
        /// </summary>
        public static string ISROUNDING = "";
        public static string ISUSETOUCH = "";
        public static string JIEZHANG_QRCODE = "";
        public static string PING_YN = "";
        public static int ISCHAIN = 0;
        public static bool CHAIN_MEM = false;
        public static bool MEMBER = false;
        public static bool YINGYE = false;
        #endregion

        #region 版本与授权（仅由云端登录回复设置）
        public static int LOGIN_GUBUM = 0;
        public static int REG_YN = 0;
        public static int TEST_YN = 0;
        public static string SYS_DATE = "";
        public static string HAOCANYIN_NIANFEI = "";
        #endregion

        #region 外卖与支付平台
        public static string ALI_PAY = "";
        public static string WEIXIN_PAY = "";
        public static string WEIXIN_TYPE = "";
        public static string ELEME_KEY = "";
        public static string ELEME_SECRET = "";
        public static string ELEME_TOKEN = "";
        public static string MEITUAN_ID = "";
        public static string MEITUAN_KEY = "";
        public static string MEITUAN_SHANHUI = "";
        public static string MEITUAN_TUANGOU = "";
        public static string MEITUAN_WAIMAI = "";
        public static string SONGCAN_NM = "";
        public static string SONGCAN_TEL = "";
        #endregion

        #region 打印
        /// <summary>
        /// Both are stored on every check-in record as the start and end place/counter.
        /// </summary>
        public static string PLACE_ID = "";
        public static string COUNTER_ID = "";
        public static string TAG_FONT = "";
        public static string PRINT_BARCODE = "";
        public static string PRINT_CHUANCAI = "";
        public static string PRINT_MEM_PRICE = "";
        public static string PRINT_QRCODE = "";
        public static string PRINTBACK = "";
        public static string PRINTCOOK = "";
        public static string PRINTNUMTYPE = "";
        public static string PRINTPAGE0 = "";
        public static string PRINTPAGE1 = "";
        public static string PRINTTYPE1 = "";
        public static string PRINTTYPE2 = "";
        #endregion

        #region 当前用户与操作
        /// <summary>
        /// Recorded as the closing user of app orders and sent in member-consumption records.
        /// </summary>
        public static string USER_ID = "";
        public static string USER_NAME = "";
        public static string ADMIN_CHANGE = "";
        public static string ADD_MEMO = "";
        public static string BACK_NUM = "";
        public static string CHAN_NUM = "";
        public static string ZHONG_LIANG = "";
        public static Form FRM_CHECKOUT = null;
        public static SoundPlayer player = new SoundPlayer();
        #endregion
    }
}
