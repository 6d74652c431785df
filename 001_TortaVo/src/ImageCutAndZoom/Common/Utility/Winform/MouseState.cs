namespace ImageCutAndZoom.Common.Utility.Winform
{
    /// <summary>
    /// None is zero, so an unset state means no dragging.
    /// </summary>
    internal enum MouseState
    {
        /// <summary>
        /// 什么都没做
        /// </summary>
        None = 0,

        /// <summary>
        /// 正在拖放裁剪矩形
        /// </summary>
        Draging = 1,

        /// <summary>
        /// 能拖放
        /// </summary>
        CanDrag = 2
    }
}
