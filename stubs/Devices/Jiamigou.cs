// Stand-in for the USB dongle ("加密狗") and its driver, asked by GlovalFunction.CheckJiamigou(): no dongle is
// plugged in here, so it finds none and the program's licence check stays in force.
namespace TortaVo.Common.Function
{
    public static class Jiamigou
    {
        /// <summary>本机是否插有加密狗</summary>
        public static bool Find()
        {
            return false;
        }
    }
}
