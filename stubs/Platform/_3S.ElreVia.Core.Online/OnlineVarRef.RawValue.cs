// Stand-in for the host platform: a watch's value as the bytes the in-process device holds (this
// machine's byte order), and a prepared value given as such bytes: they become a value of the type
// the variable holds (the bytes themselves while it holds none).
using System;

namespace _3S.ElreVia.Core.Online
{
    public partial class OnlineVarRef
    {
        public byte[] RawValue
        {
            get
            {
                switch (Value)
                {
                    case null: return null;
                    case bool b: return new[] { (byte)(b ? 1 : 0) };
                    case byte x: return new[] { x };
                    case sbyte x: return new[] { (byte)x };
                    case short x: return BitConverter.GetBytes(x);
                    case ushort x: return BitConverter.GetBytes(x);
                    case int x: return BitConverter.GetBytes(x);
                    case uint x: return BitConverter.GetBytes(x);
                    case long x: return BitConverter.GetBytes(x);
                    case ulong x: return BitConverter.GetBytes(x);
                    case float x: return BitConverter.GetBytes(x);
                    case double x: return BitConverter.GetBytes(x);
                    case byte[] x: return x;
                    default: throw new NotSupportedException("No raw form for a value of " + Value.GetType());
                }
            }
        }

        public void SetPreparedRawValue(byte[] rawValue)
        {
            switch (Value)
            {
                case bool _: PreparedValue = rawValue[0] != 0; break;
                case byte _: PreparedValue = rawValue[0]; break;
                case sbyte _: PreparedValue = (sbyte)rawValue[0]; break;
                case short _: PreparedValue = BitConverter.ToInt16(rawValue, 0); break;
                case ushort _: PreparedValue = BitConverter.ToUInt16(rawValue, 0); break;
                case int _: PreparedValue = BitConverter.ToInt32(rawValue, 0); break;
                case uint _: PreparedValue = BitConverter.ToUInt32(rawValue, 0); break;
                case long _: PreparedValue = BitConverter.ToInt64(rawValue, 0); break;
                case ulong _: PreparedValue = BitConverter.ToUInt64(rawValue, 0); break;
                case float _: PreparedValue = BitConverter.ToSingle(rawValue, 0); break;
                case double _: PreparedValue = BitConverter.ToDouble(rawValue, 0); break;
                default: PreparedValue = rawValue; break;
            }
        }
    }
}
