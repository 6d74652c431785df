// Stand-in for Microsoft.Office.Interop.Excel: Excel is a host program this machine lacks.
// It holds only the member the program reads (PublicMethod.Kill reads Hwnd); no Excel runs behind it.
namespace Microsoft.Office.Interop.Excel
{
    public interface Application
    {
        /// <summary>Handle of the Excel main window.</summary>
        int Hwnd { get; }
    }
}
