/*
 * Holds rendering settings in static fields and renders them into a DeviceInfo XML string, either
 * in full or as a short subset for image export. Every property reads and writes a static field,
 * so all instances and callers share one set of values. The constructor resets only colour depth,
 * columns and the page range. Callers set the properties first and then call one of the two Get
 * methods, which format whatever values are current at that moment.
 */
using System.Drawing.Printing;

namespace IxvaBex
{
    public class DeviceInfo
    {
        /// <summary>
        /// Composite format with fourteen placeholders, {0} to {13}, filled by position from
        /// GetDeviceInfo's arguments. The CRLF and indentation between elements are kept in the
        /// output. A new element needs an argument at its index, since a placeholder such as {14}
        /// with no matching argument makes string.Format throw FormatException.
        /// </summary>
        const string xmlFormater = "<DeviceInfo>  \r\n                <ColorDepth>{0}</ColorDepth>  \r\n                <Columns>{1}</Columns>  \r\n                <ColumnSpacing>{2}</ColumnSpacing>  \r\n                <DpiX>{3}</DpiX>  \r\n                <DpiY>{4}</DpiY>  \r\n                <EndPage>{5}</EndPage>  \r\n                <MarginBottom>{6}</MarginBottom>  \r\n                <MarginLeft>{7}</MarginLeft>  \r\n                <MarginRight>{8}</MarginRight>  \r\n                <MarginTop>{9}</MarginTop>  \r\n                <OutputFormat>{10}</OutputFormat>  \r\n                <PageHeight>{11}</PageHeight>  \r\n                <PageWidth>{12}</PageWidth>  \r\n                <StartPage>{13}</StartPage>  \r\n                </DeviceInfo>";


        /// <summary>
        /// The backing fields are static, so every DeviceInfo instance reads and writes the same
        /// values, and each stays 0 until something sets it.
        /// </summary>
        static int _ColorDepth;
        static int _Columns;
        static int _ColumnSpacing;
        static int _DpiX;
        static int _DpiY;
        static int _EndPage;
        static int _MarginBottom;
        static int _MarginLeft;
        static int _MarginRight;
        static int _MarginTop;
        /// <summary>
        /// Holds BMP, the first enum member, until it is assigned.
        /// </summary>
        static GDIOutputFormat _OutputFormat;
        static int _PageHeight;
        static int _PageWidth;
        static int _StartPage;

        /// <summary>
        /// Each property passes straight through to its static field with no range check, so zero
        /// or negative values are written into the XML as they are.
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


        /// <summary>
        /// Resets these four shared values each time an instance is created, which also changes
        /// what earlier instances report. Margins, DPI, page size, spacing and output format keep
        /// whatever was last set.
        /// </summary>
        public DeviceInfo()
        {
            ColorDepth = 24;
            Columns = 0;
            StartPage = 1;
            EndPage = 1;
        }

        public string GetDeviceInfo()
        {
            // Arguments follow placeholder order. The enum is formatted as its member name, e.g.
            // PNG. Right after construction with nothing else set, the output has ColorDepth 24,
            // Columns 0, StartPage 1, EndPage 1, OutputFormat BMP and 0 in every other element.
            string deviceInfo = string.Format(xmlFormater, ColorDepth, Columns, ColumnSpacing, DpiX, DpiY, EndPage,
                MarginBottom, MarginLeft, MarginRight, MarginTop, OutputFormat, PageHeight, PageWidth, StartPage);
            return deviceInfo;
        }

        /// <summary>
        /// 获取导出图片的设备信息
        /// </summary>
        /// <returns></returns>
        public string GetDeviceInfoForImage()
        {
            // Emits only the page range, format and DPI, in a different element order than the
            // full string. For example, StartPage 2, EndPage 3, PNG and 96 on both axes give
            // <StartPage>2</StartPage><EndPage>3</EndPage><OutputFormat>PNG</OutputFormat><DpiX>96</DpiX><DpiY>96</DpiY>
            // inside a DeviceInfo element.
            string deviceInfo = string.Format("<DeviceInfo><StartPage>{0}</StartPage><EndPage>{1}</EndPage><OutputFormat>{2}</OutputFormat><DpiX>{3}</DpiX><DpiY>{4}</DpiY></DeviceInfo>", StartPage, EndPage, OutputFormat, DpiX, DpiY);
            return deviceInfo;
        }
        #region enum

        /// <summary>
        /// 输出格式
        /// </summary>
        public enum GDIOutputFormat
        {
            /// <summary>
            /// BMP
            /// </summary>
            BMP,
            /// <summary>
            /// EMF
            /// </summary>
            EMF,
            /// <summary>
            /// GIF
            /// </summary>
            GIF,
            /// <summary>
            /// JPEG
            /// </summary>
            JPEG,
            /// <summary>
            /// PNG
            /// </summary>
            PNG,
            /// <summary>
            /// TIFF
            /// </summary>
            TIFF
        }
        #endregion
    }
}
