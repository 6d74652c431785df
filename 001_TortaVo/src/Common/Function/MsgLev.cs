namespace TortaVo.Common.Function
{
    /// <summary>
    /// 提示信息级别
    /// </summary>
    public enum MsgLev
    {
        Error
    }
}
