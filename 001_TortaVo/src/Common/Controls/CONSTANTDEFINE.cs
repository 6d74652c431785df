/*
 * Declares a parameterless void delegate type inside an internal class.
 */
namespace TortaVo.Common.Controls

{
   internal class CONSTANTDEFINE
    {
        public delegate void SetUISomeInfo();
    }
}
