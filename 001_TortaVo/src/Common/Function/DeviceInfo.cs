/*
 * Builds DeviceInfo XML strings from rendering settings kept in static fields, so every instance
 * and every caller reads and writes the same values. The constructor resets four of these settings
 * to defaults. The two methods then format the current values into either a full fourteen-element
 * document or a shorter five-element one for image output. Values set through the static
 * properties appear in the next string built, and constructing another instance overwrites the
 * four defaulted values for all callers.
 */
namespace TortaVo.Common.Function
{
    public class DeviceInfo
    {
        #region 成员变量
        /// <summary>
        /// 输出格式
        /// </summary>
        public enum GDIOutputFormat
        {
            /// <summary>
            /// bmp格式
            /// </summary>
            BMP,
            /// <summary>
            /// emf格式
            /// </summary>
            EMF,
            /// <summary>
            /// gif格式
            /// </summary>
            GIF,
            /// <summary>
            /// jpg格式
            /// </summary>
            JPEG,
            /// <summary>
            /// png格式
            /// </summary>
            PNG,
            /// <summary>
            /// tiff格式
            /// </summary>
            TIFF
        }
        /// <summary>
        /// Statics that are never assigned stay at 0, and _OutputFormat stays at BMP, the enum's
        /// first member.
        /// </summary>
        private static int _ColorDepth;	 //图像色素色深(1，4，8，16，24，32)
        private static int _Columns;	 //报表页面的列数
        private static int _ColumnSpacing;	 //报表页面定义的列间距
        private static int _DpiX;	 //设备X（横）方向的分辨率
        private static int _DpiY;	 //设备Y（纵）方向的分辨率
        private static int _EndPage;	 //输出结束的页码
        private static int _MarginBottom;	 //报表页面下边距
        private static int _MarginLeft;	 //报表页面左边距
        private static int _MarginRight;	 //报表页面右边距
        private static int _MarginTop;	 //报表页面上边距
        private static GDIOutputFormat _OutputFormat;	 //输出数据格式（BMP|EMF|GIF|JPEG|PNG|TIFF）
        private static int _PageHeight;	 //报表页面高度（cm）
        private static int _PageWidth;	 //报表页面物理宽度（cm）
        private static int _StartPage;	 //输出开始的页码

        /// <summary>
        /// Placeholders {0} to {13} follow this alphabetical element order, and GetDeviceInfo
        /// passes its arguments in the same order; reordering one without the other puts values
        /// under the wrong element. The line breaks and leading spaces of this verbatim literal are
        /// kept in the result.
        /// </summary>
        private const string xmlFormater = @"<DeviceInfo>  
                <ColorDepth>{0}</ColorDepth>  
                <Columns>{1}</Columns>  
                <ColumnSpacing>{2}</ColumnSpacing>  
                <DpiX>{3}</DpiX>  
                <DpiY>{4}</DpiY>  
                <EndPage>{5}</EndPage>  
                <MarginBottom>{6}</MarginBottom>  
                <MarginLeft>{7}</MarginLeft>  
                <MarginRight>{8}</MarginRight>  
                <MarginTop>{9}</MarginTop>  
                <OutputFormat>{10}</OutputFormat>  
                <PageHeight>{11}</PageHeight>  
                <PageWidth>{12}</PageWidth>  
                <StartPage>{13}</StartPage>  
                </DeviceInfo>";
        #endregion

        #region 构造函数
        /// <summary>
        /// These assignments go to static storage, so creating any instance resets these four
        /// values for everyone; ColumnSpacing, DPI, margins, page size and OutputFormat keep
        /// whatever they held.
        /// </summary>
        public DeviceInfo()
        {
            ColorDepth = 24;
            Columns = 0;
            StartPage = 1;
            EndPage = 1;
        }
        #endregion

        #region 成员变量
        /// <summary>
        /// Static, so the value is shared by all instances and read by any later GetDeviceInfo
        /// call.
        /// </summary>
        public static int ColorDepth
        {
            get
            {
                return _ColorDepth;
            }
            set
            {
                _ColorDepth = value;
            }
        }
        public static int Columns
        {
            get
            {
                return _Columns;
            }
            set
            {
                _Columns = value;
            }
        }
        public static int ColumnSpacing
        {
            get
            {
                return _ColumnSpacing;
            }
            set
            {
                _ColumnSpacing = value;
            }
        }
        public static int DpiX
        {
            get
            {
                return _DpiX;
            }
            set
            {
                _DpiX = value;
            }
        }
        public static int DpiY
        {
            get
            {
                return _DpiY;
            }
            set
            {
                _DpiY = value;
            }
        }
        public static int EndPage
        {
            get
            {
                return _EndPage;
            }
            set
            {
                _EndPage = value;
            }
        }
        public static int MarginBottom
        {
            get
            {
                return _MarginBottom;
            }
            set
            {
                _MarginBottom = value;
            }
        }
        public static int MarginLeft
        {
            get
            {
                return _MarginLeft;
            }
            set
            {
                _MarginLeft = value;
            }
        }
        public static int MarginRight
        {
            get
            {
                return _MarginRight;
            }
            set
            {
                _MarginRight = value;
            }
        }
        public static int MarginTop
        {
            get
            {
                return _MarginTop;
            }
            set
            {
                _MarginTop = value;
            }
        }
        public static GDIOutputFormat OutputFormat
        {
            get
            {
                return _OutputFormat;
            }
            set
            {
                _OutputFormat = value;
            }
        }
        public static int PageHeight
        {
            get
            {
                return _PageHeight;
            }
            set
            {
                _PageHeight = value;
            }
        }
        public static int PageWidth
        {
            get
            {
                return _PageWidth;
            }
            set
            {
                _PageWidth = value;
            }
        }
        public static int StartPage
        {
            get
            {
                return _StartPage;
            }
            set
            {
                _StartPage = value;
            }
        }
        #endregion

        #region 成员方法
        public string GetDeviceInfo()
        {
            // OutputFormat is formatted by its enum name, for example "PNG". Right after
            // construction with nothing else set, the output holds ColorDepth 24, Columns 0,
            // StartPage 1, EndPage 1, OutputFormat BMP and 0 for every other element.
            string tempInfo = string.Format(xmlFormater, ColorDepth, Columns, ColumnSpacing, DpiX, DpiY, EndPage, MarginBottom, MarginLeft, MarginRight, MarginTop, OutputFormat, PageHeight, PageWidth, StartPage);
            return tempInfo;
        }
        /// <summary>
        /// Emits only the page range, format and resolution, in a different element order from the
        /// full template, on one line with no whitespace between elements.
        /// </summary>
        public string GetDeviceInfoForImage()
        {
            // With the constructor defaults and DpiX/DpiY never set, this gives StartPage 1,
            // EndPage 1, OutputFormat BMP and 0 for both DPI values.
            string tempInfo = string.Format(@"<DeviceInfo><StartPage>{0}</StartPage><EndPage>{1}</EndPage><OutputFormat>{2}</OutputFormat><DpiX>{3}</DpiX><DpiY>{4}</DpiY></DeviceInfo>"
                                            , StartPage
                                            , EndPage
                                            , OutputFormat
                                            , DpiX
                                            , DpiY);
            return tempInfo;
        }
        #endregion
    }
}
