using System;

namespace Evsatro.Utilities
{
    /// <summary>
    /// Class egenrated to handle information from/to byte elements.
    /// </summary>
    public static class OperatingOverBytes
    {
        /// <summary>
        /// Sets the value to the informed bit.
        /// </summary>
        /// <param name="data">data to be changed.</param>
        /// <param name="bit">The bit of the element changed.</param>
        /// <param name="value">to be setting in.</param>
        public static void SetValueToByte(ref this byte data, int bit, int value)
        {
            // Sets a single bit by using a range whose start bit and stop bit are the same.
            SetValueToByte(ref data, bit, bit, value);
        }

        /// <summary>
        /// Sets the value in the elements of the byte specified by the informed bits.
        /// </summary>
        /// <param name="data">data to be changed.</param>
        /// <param name="startBit">The start bit.</param>
        /// <param name="stopBit">The stop bit.</param>
        /// <param name="value">value to be setting in.</param>
        public static void SetValueToByte(ref this byte data, int startBit, int stopBit, int value)
        {
            // Bits are numbered 0 to 7, from least significant to most significant, and startBit
            // must not be greater than stopBit.
            if (startBit > stopBit || stopBit > 7 || startBit < 0)
            {
                throw new ArgumentException("Invalid startBit/stopBit parameter(s)");
            }

            // Int32.MaxValue has bit 31 clear, and the width is at most 8, so negating the shifted
            // value leaves exactly the low width bits set. For example, a width of 3 gives 0b111.
            int tempMask = ~(Int32.MaxValue << (stopBit - startBit + 1));
            byte tempByte = (byte)(tempMask << startBit);
            data &= (byte)(~tempByte);
            // Value bits above the width are masked off and never reach the neighbouring bits. For
            // example, bits 2 to 4 with a value of 5 set the pattern 0b10100.
            data |= (byte)((value & tempMask) << startBit);
        }

        /// <summary>
        /// Gets the value informed by the bit position.
        /// </summary>
        /// <param name="data">data to be looked into</param>
        /// <param name="bit">bit to be found.</param>
        /// <returns>value found at the informed bit.</returns>
        public static int GetValueFromByte(this byte data, int bit)
        {
            return GetValueFromByte(data, bit, bit);
        }

        /// <summary>
        /// Gets the value informed by the startBit/stopBit.
        /// </summary>
        /// <param name="data">data to be looked into</param>
        /// <param name="startBit">Start bit.</param>
        /// <param name="stopBit">Stop bit.</param>
        /// <returns>value found at the informed start bit until the stop bit.</returns>
        public static int GetValueFromByte(this byte data, int startBit, int stopBit)
        {
            // The same bit range rule applies as in SetValueToByte.
            if (startBit > stopBit || stopBit > 7 || startBit < 0)
            {
                throw new ArgumentException("Invalid startBit/stopBit parameter(s)");
            }

            byte tempByte = (byte)(~(Int32.MaxValue << (stopBit - startBit + 1)) << startBit);

            // The result is shifted down so that the field starts at bit 0. For example, 0b10100
            // with bits 2 to 4 gives 5.
            return (byte)((byte)(data & tempByte) >> startBit);
        }
    }
}
