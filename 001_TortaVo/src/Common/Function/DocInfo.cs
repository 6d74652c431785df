/*
 * Holds three document strings in declaration order so the class can be passed to unmanaged code;
 * each string marshals as an ANSI char pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace TortaVo.Common.Function
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public class DocInfo
    {
        [MarshalAs(UnmanagedType.LPStr)]
        public String DocName = null;
        [MarshalAs(UnmanagedType.LPStr)]
        public String OutputFile = null;
        [MarshalAs(UnmanagedType.LPStr)]
        public String DataType = null;
    }
}
