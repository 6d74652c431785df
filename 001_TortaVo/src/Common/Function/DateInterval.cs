namespace TortaVo.Common.Function
{
    /// <summary>
    /// 时间间隔单位（取值同 Microsoft.VisualBasic.DateInterval）
    /// </summary>
    public enum DateInterval
    {
        Minute = Microsoft.VisualBasic.DateInterval.Minute
    }
}
