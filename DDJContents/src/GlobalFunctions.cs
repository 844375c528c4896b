/*
 * Static helpers that write diagnostic text to the application trace log, plus a Win32 import that
 * converts a long file path to its short form. The three exception tracers build the same
 * two-line, two-space-indented text from the caller's message and the exception's message. The
 * access-denied tracer writes only the caller's message.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using BrameVo;

namespace DDJContents
{
	internal static class GlobalFunctions
	{
		/// <summary>
		/// Per the Win32 API, the return value is the length copied, or the buffer size needed if
		/// cchBuffer is too small, or zero on failure.
		/// </summary>
		[DllImport("kernel32.dll", EntryPoint = "GetShortPathName", CharSet = CharSet.Auto)]
		public static extern System.UInt32 GetShortPathName([MarshalAs(UnmanagedType.LPTStr)] System.String lpszLongPath, [MarshalAs(UnmanagedType.LPTStr)] System.Text.StringBuilder lpszShortPath, System.UInt32 cchBuffer);

		internal static void TraceAccessDenied(System.UnauthorizedAccessException uae, System.String msg)
		{
			BrameVo.ApplicationLog.Trace.WriteRawLine(msg);
		}

		internal static void TraceException(System.Exception e, System.String msg)
		{
			// For msg "Open failed" and e.Message "Denied", the written text is "  Open failed\n
			// Denied".
			System.String text = "  ";
			text = System.String.Concat(text, msg);
			text = System.String.Concat(text, "\n  ");
			text = System.String.Concat(text, e.Message);
			BrameVo.ApplicationLog.Trace.WriteRawLine(text);
		}

		internal static void TraceError(System.Exception e, System.String msg)
		{
			System.String text = "  ";
			text = System.String.Concat(text, msg);
			text = System.String.Concat(text, "\n  ");
			text = System.String.Concat(text, e.Message);
			BrameVo.ApplicationLog.Trace.WriteRawLine(text);
		}

		internal static void TraceFailure(System.Exception e, System.String msg)
		{
			System.String text = "  ";
			text = System.String.Concat(text, msg);
			text = System.String.Concat(text, "\n  ");
			text = System.String.Concat(text, e.Message);
			BrameVo.ApplicationLog.Trace.WriteRawLine(text);
		}
	}
}
