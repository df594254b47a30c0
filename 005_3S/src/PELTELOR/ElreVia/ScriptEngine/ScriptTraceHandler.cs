using System;
using System.Collections.Generic;
using IronPython.Runtime.Exceptions;
using Microsoft.Scripting.Hosting;
using _3S.ElreVia.Utilities;
using Severity = _3S.ElreVia.Core.Messages.Severity;

namespace PELTELOR.ElreVia.ScriptEngine
{
    /// <summary>
    /// Writes one trace message for each event the Python runtime traces: a call, a line, a return
    /// or an exception. The position also goes to the progress callback, if there is one.
    /// </summary>
    internal static class ScriptTraceHandler
    {
        public static void HandleTraceback(TraceBackFrame frame, string stEvent, object payload, ScriptSource source, IProgressCallback progress, ScriptExecutor executor)
        {
            var code = frame.f_code;
            string stPosition = string.Format(Resources.FormatFileNameAndLineNo, code.co_filename, frame.f_lineno);
            // A frame without a caller is the script's own module level.
            bool bModule = frame.f_back == null;
            string stText;
            switch (stEvent)
            {
                case "call":
                    stText = bModule
                        ? string.Format(Resources.PositionX0_BeginOfScript, stPosition)
                        : string.Format(Resources.PositionX0_CallingWithArgumentsX1, string.Format(Resources.FormatFileNameAndLineNo_Name_FirstLineNo, code.co_filename, code.co_name, code.co_firstlineno), payload);
                    break;
                case "return":
                    stText = bModule
                        ? string.Format(Resources.PositionX0_ReturnFromScript, stPosition)
                        : string.Format(Resources.PositionX0_Returning_PayloadX1, stPosition, payload);
                    break;
                case "exception":
                    stText = string.Format(Resources.PositionX0_Exception_X1, stPosition, payload);
                    break;
                default:
                    stText = stPosition + ": " + SourceLine(source, code.co_filename, Convert.ToInt32(frame.f_lineno));
                    break;
            }
            if (progress != null)
                progress.TaskProgress(stPosition, 0);
            executor.AddScriptMessage(Severity.Information, stText);
        }

        /// <summary>The traced line's text: from the running script, or from the file the frame runs in.</summary>
        private static string SourceLine(ScriptSource source, string stFileName, int nLine)
        {
            IList<string> lines = string.Equals(source.Path, stFileName, StringComparison.OrdinalIgnoreCase)
                ? SourceLineCache.GetSource(source)
                : SourceLineCache.GetSource(source.Engine.CreateScriptSourceFromFile(stFileName));
            return nLine >= 1 && nLine <= lines.Count ? lines[nLine - 1].Trim() : string.Empty;
        }
    }
}
