namespace TortaVo.GPSkin.Buttons
{
    /// <summary>
    /// 皮肤按钮的背景样式
    /// </summary>
    public enum BackStyle
    {
        Normal
    }
}
