using System;

namespace TortaVo.Common.Domain
{
    /// <summary>
    /// 样式二维码的附加内容（StyleQrCodeSettings.AltContentInfos 的元素）
    /// </summary>
    [Serializable()]
    public class AltContentInfo
    {
    }
}
