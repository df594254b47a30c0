/*
 * Provides a forward-only read cursor over a byte array: NextByte returns the byte at the index
 * and advances by one, and IncIndex skips ahead after multi-byte reads such as IPv4 addresses.
 */
namespace Evsatro.DiagramEditor.Plugin.Communication.ResumeNetwork
{
    using System;

    public class Content
    {
        #region Fields
        private byte[] _bytes;
        private int _index;
        #endregion

        #region Constructors
        /// <summary>
        /// Starts reading at startIndex instead of zero.
        /// </summary>
        public Content(byte[] content, int startIndex)
            : this(content)
        {
            _index = startIndex;
        }

        public Content(byte[] content)
        {
            _bytes = content;
        }
        #endregion

        #region Properties
        public Byte[] Bytes
        {
            get
            {
                return _bytes;
            }
        }

        public int Index
        {
            get
            {
                return _index; 
            }
        }

        public int Count
        {
            get
            {
                // Reports the whole array length, not the bytes left after Index.
                return _bytes.Length;
            }
        }
        #endregion

        public Byte NextByte
        {
            get
            {
                // Post-increment returns Bytes[_index] and then moves on, so reading past the end
                // throws IndexOutOfRangeException.
                return Bytes[_index++];
            }
        }

        public void IncIndex(int inc)
        {
            _index += inc;
        }
    }
}
