/*
 * Collects generated code text in one StringBuilder that callers fill step by step and read back
 * through Result or ToString. Append adds raw text with no line break. AppendWithoutPrefix formats
 * a line and ends it. AppendAssign does the same but first writes Prefix when it is set, so Prefix
 * has to be assigned before the AppendAssign calls it should affect. Because string.Format is
 * used, literal braces in format strings must be doubled.
 */
using System;
using System.Text;
using System.Diagnostics;
using PELTELOR.ElreVia.Core.Application;
using PELTELOR.ElreVia.Core.Object;
using PELTELOR.ElreVia.VisualElem;
using System.Windows.Forms;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia;
using PELTELOR.ElreVia.Core;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration.Obsolete.Trace
{
    public class CodeWriter
    {
        internal CodeWriter()
        {
        }

        internal string Result
        {
            get
            {
                return _sb.ToString();
            }
        }

        internal string Prefix
        {
            get
            {
                return _stPrefix;
            }
            set
            {
                _stPrefix = value;
            }
        }

        internal void Append(string stText)
        {
            _sb.Append(stText);
        }

        internal void AppendWithoutPrefix(string stFormat, params object[] args)
        {
            string value = string.Format(stFormat, args);
            _sb.AppendLine(value);
        }

        internal void AppendAssign(string stFormat, params object[] args)
        {
            if (_stPrefix != null)
            {
                _sb.Append(_stPrefix);
            }
            string value = string.Format(stFormat, args);
            _sb.AppendLine(value);
        }

        public override string ToString()
        {
            return Result;
        }

        private string _stPrefix;

        /// <summary>
        /// This builder is never replaced, so Result keeps growing across calls and reading it does
        /// not clear it.
        /// </summary>
        private StringBuilder _sb = new StringBuilder();
    }
}
