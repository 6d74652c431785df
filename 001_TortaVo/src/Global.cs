/*
 * Holds four static endpoints for the file transfer, audio/video transfer, image and file
 * services, each null until some code assigns it.
 */
using System.Windows.Forms;

namespace TortaVo
{
    using System.Net;
    public sealed class Global
    {
        //文件传输服务
        public static IPEndPoint FileTransmitServerEP = null;

        //音视频传输服务
        public static IPEndPoint AVTransmitServerEP = null;

        //图片服务
        public static IPEndPoint ImageServerEP = null;

        //文件服务
        public static IPEndPoint FileServerEP = null;
    }
}
