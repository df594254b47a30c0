/*
 * Reads and writes integer values in a byte buffer at a byte offset, either as a bit field inside
 * one byte or as a little-endian integer of type.Size bytes. Both directions use CreateBitMask for
 * the bit range FirstBit to LastBit.
 */
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Core.LanguageModel;
using System;

namespace _3S.ElreVia.DeviceEditorCIP
{
    abstract class PrmDataUtil
    {
        public static long GetValue(byte[] data, long lOffset, DataType type)
        {
            if (type.IsBitfield)
            {
                int value;
                value = 0;
                int nMask;
                nMask = 0;
                // An offset past the buffer reads as 0 instead of throwing.
                if (lOffset >= data.Length)
                {
                    return 0;
                }
                value = data[lOffset];
                // e.g. FirstBit 2 and LastBit 4 give mask 0x1C, so byte 0x1C reads as 7.
                nMask = PrmDataUtil.CreateBitMask(type.FirstBit, type.LastBit);
                value &= nMask;
                return (byte) (value >> type.FirstBit);
            }
            else
            {
                long val;
                val = 0;
                for (int i = 0; i < type.Size; i++)
                {
                    long tmp;
                    tmp = 0;
                    // An index past the end of the buffer is caught and contributes 0.
                    try
                    {
                        // Little-endian: byte i is shifted into bits 8*i. The shift is done on
                        // long, so values of up to 8 bytes are combined correctly.
                        tmp = (long)data[lOffset + i] << (i * 8);
                    }
                    catch { }
                    val |= tmp;
                }
                // A signed 4-byte value keeps its sign, e.g. FF FF FF FF gives -1.
                if (type.IsSigned && type.Size == 4)
                {
                    val = (int)val;
                }
                return val;
            }
        }
        
        public static byte[] SetValue(byte[] data, long lOffset, DataType type, long nValue)
        {
            if (type.IsBitfield)
            {
                int nValueByte;
                nValueByte = 0;
                int nMask;
                nMask = 0;
                int lvalue;
                // Only the low byte of nValue is used, and bits outside the mask keep their
                // values, e.g. 5 written to bits 2 to 4 of 0xFF gives 0xF7.
                lvalue = (byte) nValue;
                if (lOffset >= data.Length)
                {
                    throw new ArgumentOutOfRangeException("lOffset", lOffset, "Offset has to be smaller than size of data");
                }
                nValueByte = data[lOffset];
                nMask = PrmDataUtil.CreateBitMask(type.FirstBit, type.LastBit);
                nValueByte &= ~nMask;
                nValueByte |= (lvalue << type.FirstBit) & nMask;
                data[lOffset] = (byte)nValueByte;
            }
            else
            {
                // The whole value must fit in the buffer. Bytes are written least significant
                // first, and the same array is changed in place and returned.
                if (lOffset + type.Size > data.Length)
                {
                    throw new ArgumentOutOfRangeException("lOffset", lOffset, "Offset + size has to be smaller than size of data");
                }
                long value = nValue;
                for (int i = 0; i < type.Size; i++)
                {
                    data[lOffset + i] = (byte)(value & 0xFF);
                    value = value >> 8;
                }
            }
            return data;
        }
        
        public static int CreateBitMask(int nFirstBit, int nLastBit)
        {
            // e.g. bits 2 to 4 give ((1 << 3) - 1) << 2 = 0x1C.
            return ((1 << ((nLastBit - nFirstBit) + 1)) - 1) << nFirstBit;
        }
    }
}
