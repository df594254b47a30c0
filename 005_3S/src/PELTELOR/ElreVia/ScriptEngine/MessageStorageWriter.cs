/*
 * Turns a script's text output into script messages. The Python runtime writes UTF-8 bytes to the
 * WriterStream that CreateStream returns. The stream decodes them and hands the characters to this
 * writer. Write(char) collects them in _line until a line break, then passes the finished line
 * with the writer's severity to the executor. The pending line is the only state and is emptied at
 * each break; disposing the writer sends a last line that has no break.
 */
using System;
using System.IO;
using System.Text;
using Severity = _3S.ElreVia.Core.Messages.Severity;

namespace PELTELOR.ElreVia.ScriptEngine
{
    /// <summary>
    /// The script's standard output or error: every complete line becomes one script message of the
    /// writer's severity. A line without its line break is held until the break comes or the writer
    /// is closed.
    /// </summary>
    internal sealed class MessageStorageWriter : TextWriter
    {
        private readonly ScriptExecutor _executor;
        private readonly Severity _severity;
        private readonly StringBuilder _line = new StringBuilder();

        internal MessageStorageWriter(ScriptExecutor executor, Severity severity)
        {
            _executor = executor;
            _severity = severity;
        }

        public override Encoding Encoding
        {
            get { return new UTF8Encoding(false); }
        }

        /// <summary>The byte stream the Python runtime writes to; it decodes into this writer.</summary>
        public Stream CreateStream()
        {
            // Each call makes a new stream with its own decoder, but all of them feed the same
            // pending line.
            return new WriterStream(this);
        }

        /// <summary>
        /// The base TextWriter routes its string and array writes to this method one character at a
        /// time, so WriterStream's array write also ends here.
        /// </summary>
        public override void Write(char value)
        {
            if (value == '\n')
            {
                // Only trailing carriage returns are cut, so "a\r\n" gives the message "a"; a bare
                // break still gives an empty message.
                string stLine = _line.ToString().TrimEnd('\r');
                _line.Clear();
                _executor.AddScriptMessage(_severity, stLine);
            }
            else
            {
                _line.Append(value);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Only a non-empty pending line is flushed, so closing right after a final break adds
            // no extra empty message.
            if (disposing && _line.Length > 0)
                Write('\n');
            base.Dispose(disposing);
        }

        private sealed class WriterStream : Stream
        {
            private readonly MessageStorageWriter _writer;
            /// <summary>
            /// The decoder keeps state between calls: the bytes of a UTF-8 character split across
            /// two Write calls are held back and decoded with the next call.
            /// </summary>
            private readonly Decoder _decoder = new UTF8Encoding(false).GetDecoder();

            internal WriterStream(MessageStorageWriter writer)
            {
                _writer = writer;
            }

            public override bool CanRead => false;

            public override bool CanSeek => false;

            public override bool CanWrite => true;

            public override long Length => throw new NotSupportedException();

            public override long Position
            {
                get { throw new NotSupportedException(); }
                set { throw new NotSupportedException(); }
            }

            public override void Write(byte[] buffer, int offset, int count)
            {
                var chars = new char[_decoder.GetCharCount(buffer, offset, count)];
                // GetCharCount leaves the decoder state alone and GetChars then consumes the
                // bytes; n can be smaller than count when a character is still incomplete.
                int n = _decoder.GetChars(buffer, offset, count, chars, 0);
                _writer.Write(chars, 0, n);
            }

            public override void Flush()
            {
            }

            public override int Read(byte[] buffer, int offset, int count) => throw new NotSupportedException();

            public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();

            public override void SetLength(long value) => throw new NotSupportedException();
        }
    }
}
