// Stand-in for the caller-ID box ("来电盒") and its vendor DLL: no box is attached here. Opening finds none,
// and the callbacks the program registers are never called, since no call comes in.
namespace TortaVo.Common.Function
{
    public static class declareJD
    {
        /// <summary>来电号码回调</summary>
        public delegate int funcTelReadNo(string TeleNo, string time, string DevID);

        /// <summary>话机按键回调</summary>
        public delegate void JDOnKeyPress(string key, string devid);

        /// <summary>打开来电盒（没有接来电盒）</summary>
        public static void OpenDevice()
        {
        }

        /// <summary>登记按键回调</summary>
        public static void dllOnKeyPress(JDOnKeyPress onKeyPress)
        {
        }

        /// <summary>登记来电号码回调</summary>
        public static void dllSetReadNo(funcTelReadNo readNo)
        {
        }
    }
}
