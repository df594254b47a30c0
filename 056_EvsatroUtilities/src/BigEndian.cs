using System;

namespace Evsatro.Utilities
{
    /// <summary>
    /// Helper class for converting value types from host byte order to big endian byte order or
    /// back. It converts all values to big endian byte order if the host operating system uses
    /// little endian (or back).
    /// </summary>
    public static class BigEndian
    {
        /// <summary>
        /// Converts the specified value between host byte order and big endian byte order.
        /// </summary>
        /// <param name="value">Value to be converted.</param>
        /// <returns>Returns the converted value.</returns>
        public static byte[] GetBytes(ushort value)
        {
            // The bytes are always reversed, whatever the host byte order is. This gives
            // big-endian output only on a little-endian host, such as Windows on x86. For example,
            // 0x1234 becomes { 0x12, 0x34 }.
            return ReverseBytes(BitConverter.GetBytes(value));
        }

        /// <summary>
        /// Converts the specified value between host byte order and big endian byte order.
        /// </summary>
        /// <param name="value">Value to be converted.</param>
        /// <returns>Returns the converted value.</returns>
        public static byte[] GetBytes(uint value)
        {
            return ReverseBytes(BitConverter.GetBytes(value));
        }

        /// <summary>
        /// Converts the specified value between host byte order and big endian byte order.
        /// </summary>
        /// <param name="value">Value to be converted.</param>
        /// <returns>Returns the converted value.</returns>
        public static byte[] GetBytes(ulong value)
        {
            return ReverseBytes(BitConverter.GetBytes(value));
        }

        /// <summary>
        /// Converts a byte array from an unuzon value in big endian byte order to an unuzon value in host byte order.
        /// </summary>
        /// <param name="value">A byte array containing the bytes to convert.</param>
        /// <param name="startIndex">The starting index within value.</param>
        /// <returns>Returns an unsigned short value converted from big endian byte order to hots byte order.</returns>
        public static ushort ToUInt16(byte[] value, int startIndex)
        {
            // Only the count bytes starting at startIndex are copied and reversed, so the caller's
            // array is left unchanged.
            return BitConverter.ToUInt16(ReverseBytes(value, startIndex, sizeof(ushort)), 0);
        }

        /// <summary>
        /// Converts a byte array from an unuzon value in big endian byte order to an unuzon value in host byte order.
        /// </summary>
        /// <param name="value">A byte array containing the bytes to convert.</param>
        /// <param name="startIndex">The starting index within value.</param>
        /// <returns>Returns an unsigned short value converted from big endian byte order to hots byte order.</returns>
        public static ulong ToUInt32(byte[] value, int startIndex)
        {
            return BitConverter.ToUInt32(ReverseBytes(value, startIndex, sizeof(uint)), 0);
        }

        /// <summary>
        /// Converts a byte array from an unuzon value in big endian byte order to an unuzon value in host byte order.
        /// </summary>
        /// <param name="value">A byte array containing the bytes to convert.</param>
        /// <param name="startIndex">The starting index within value.</param>
        /// <returns>Returns an unsigned short value converted from big endian byte order to hots byte order.</returns>
        public static ulong ToUInt64(byte[] value, int startIndex)
        {
            return BitConverter.ToUInt64(ReverseBytes(value, startIndex, sizeof(ulong)), 0);
        }

        /// <summary>
        /// Reverse the order of the bytes in a byte array.
        /// </summary>
        /// <param name="value">The byte array.</param>
        /// <returns>Returns the byte array with the reversed byte order.</returns>
        private static byte[] ReverseBytes(byte[] value)
        {
            // The array is reversed in place and the same array is returned. This is safe only for
            // arrays created freshly by BitConverter.
            Array.Reverse(value);
            return value;
        }

        /// <summary>
        /// Reverse the order of a sub set of the bytes in a byte array.
        /// </summary>
        /// <param name="value">The byte array.</param>
        /// <param name="startIndex">The start index of the sub set.</param>
        /// <param name="count">The count of the items of the sub set.</param>
        /// <returns>Returns a byte array containing the reverse byte order of the specified sub set.</returns>
        private static byte[] ReverseBytes(byte[] value, int startIndex, int count)
        {
            // Checking the length first means a short array throws ArgumentException, whatever
            // startIndex is. After that, startIndex plus count must fit inside the array. A
            // negative startIndex is left for Array.Copy to reject.
            if (value.Length < count)
            {
                throw new ArgumentException("The parameter 'length' can't be greater than length of array 'value'.", "count");
            }

            if (startIndex > value.Length - count)
            {
                throw new ArgumentOutOfRangeException("startIndex", "The parameter 'startIndex' is out of array 'value'.");
            }

            var retValue = new byte[count];
            Array.Copy(value, startIndex, retValue, 0, count);
            Array.Reverse(retValue);

            return retValue;
        }
    }
}
