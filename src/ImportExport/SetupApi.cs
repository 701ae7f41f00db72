/*
 * Declares the setupapi.dll functions and the context structure that Import's InxFile wrapper
 * uses. With them it opens an INF file, steps through the lines of a section and reads single
 * fields from the current line. The functions returning int follow the Win32 BOOL rule, where
 * nonzero means success.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Fentetia.Pcee.Dtpc.ImportExport
{
    public class SetupApi
    {
        /// <summary>
        /// Style flags for SetupOpenInfFileW. The value 3 combines the two lower flags, so either
        /// file style is accepted.
        /// </summary>
        public const int InfStyleOldNT = 1;
        public const int InfStyleWin4 = 2;
        public const int InfStyleAll = 3;

        /// <summary>
        /// Mirrors the native INFCONTEXT field for field in declaration order. Callers only pass it
        /// between calls and never read its private fields.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct infContext
        {
            private IntPtr inf;
            private IntPtr currentInf;
            private UInt32 section;
            private UInt32 line;
        }

        /// <summary>
        /// CharSet.Auto makes the file name and class marshal as Unicode on current Windows, which
        /// matches the W export named directly.
        /// </summary>
        [DllImport("setupapi.dll",
            CallingConvention = CallingConvention.Winapi,
            CharSet = CharSet.Auto)]
        public static extern IntPtr
         SetupOpenInfFileW([MarshalAs(UnmanagedType.LPTStr)] string fileName,
                [MarshalAs(UnmanagedType.LPTStr)] string infClass,
                int style,
                out UInt32 errorLine);

        [DllImport("setupapi.dll",
            CallingConvention = CallingConvention.Winapi)]
        public static extern void
            SetupCloseInfFile(IntPtr handle);

        /// <summary>
        /// These declarations set no CharSet, so their string and StringBuilder arguments marshal
        /// as ANSI.
        /// </summary>
        [DllImport("setupapi.dll",
            CallingConvention = CallingConvention.Winapi)]
        public static extern int
            SetupFindFirstLine(IntPtr handle, string section, string key,
                [MarshalAs(UnmanagedType.Struct)] ref infContext context);

        [DllImport("setupapi.dll",
            CallingConvention = CallingConvention.Winapi)]
        public static extern int
            SetupFindNextLine([MarshalAs(UnmanagedType.Struct)]
                ref infContext inContext,
                [MarshalAs(UnmanagedType.Struct)]
                out infContext outContext);

        [DllImport("setupapi.dll",
            CallingConvention = CallingConvention.Winapi)]
        public static extern Int32 SetupGetLineText(
                [MarshalAs(UnmanagedType.Struct)]
                ref infContext context,
                IntPtr handle,
                string section,
                string key,
                StringBuilder buffer,
                int bufferSize,
                out UInt32 requiredSize);

        [DllImport("setupapi.dll",
            CallingConvention = CallingConvention.Winapi)]
        public static extern int
            SetupGetFieldCount(
                [MarshalAs(UnmanagedType.Struct)]
                ref infContext context);

        /// <summary>
        /// bufferSize is the StringBuilder's capacity in characters, and the field index is 1-based
        /// within the current line.
        /// </summary>
        [DllImport("setupapi.dll",
            CallingConvention = CallingConvention.Winapi)]
        public static extern int
            SetupGetStringField(
                [MarshalAs(UnmanagedType.Struct)]
                ref infContext context,
                int index,
                StringBuilder buffer,
                int bufferSize,
                out UInt32 requiredSize);

        [DllImport("setupapi.dll",
            CallingConvention = CallingConvention.Winapi)]
        public static extern int
            SetupGetIntField(
                [MarshalAs(UnmanagedType.Struct)]
                ref infContext context,
                int index,
                out int value);

    }
}
