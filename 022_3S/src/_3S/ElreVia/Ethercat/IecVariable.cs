using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

using _3S.ElreVia.Core.LanguageModel;
using Evsatro.CYTATRO;

namespace _3S.ElreVia.Ethercat
{
	/// <summary>
	/// It defines a IEC-61131 address
	/// </summary>
	public class IecVariable : IComparable<IecVariable>
	{
		/// <summary>
		/// It is the number of bytes to the bit size.
		/// </summary>
		public const int SizeOfBit = 1;

		/// <summary>
		/// It is the number of bytes to the byte size.
		/// </summary>
		public const int SizeOfByte = 1;

		/// <summary>
		/// It is the number of bytes to the word size.
		/// </summary>
		public const int SizeOfWord = 2;

		/// <summary>
		/// It is the number of bytes to the double word size.
		/// </summary>
		public const int SizeOfDWord = 4;

		/// <summary>
		/// It is the number of bytes to the long word size.
		/// </summary>
		public const int SizeOfLWord = 8;

		/// <summary>
		/// It is the value of the memory location.
		/// </summary>
		public const char MemoryLocation = 'M';

		/// <summary>
		/// It is the value of the input location.
		/// </summary>
		public const char InputLocation = 'I';

		/// <summary>
		/// It is the value of the output location.
		/// </summary>
		public const char OutputLocation = 'Q';

		/// <summary>
		/// It is the value of the bit size.
		/// </summary>
		public const char BitSize = 'X';

		/// <summary>
		/// It is the value of the byte size.
		/// </summary>
		public const char ByteSize = 'B';

		/// <summary>
		/// It is the value of the word size.
		/// </summary>
		public const char WordSize = 'W';

		/// <summary>
		/// It is the value of the double word size.
		/// </summary>
		public const char DWordSize = 'D';

		/// <summary>
		/// It is the value of the long word size.
		/// </summary>
		public const char LWordSize = 'L';

		/// <summary>
		/// It is the number of bits to the byte type.
		/// </summary>
		public const int BitsPerByte = 8;

		/// <summary>
		/// It is the number of bits to the word type of the PLC.
		/// </summary>
		public const int BitsPerWord = 16;

		/// <summary>
		/// Bits per address.
		/// </summary>
		public const int BitsPerAddress = 8;

		private char _location;
		private char _size;
		private int _address;
		private int? _bit;

		/// <summary>
		/// Regular expression with IEC address.
		/// </summary>
		private static readonly Regex IecAddressRegex =
			new Regex("^%(?<loc>[MIQ])(?<size>[XBWDL])(?<addr>[0-9]+)(\\.(?<bit>[0-9]+))?$",
				RegexOptions.Compiled | RegexOptions.IgnoreCase);

		#region Variáveis estáticas
		/// <summary>
		/// All locations to IEC address.
		/// </summary>
		private static char[] _validLocations = { MemoryLocation, InputLocation, OutputLocation };

		/// <summary>
		/// Lista com os tamanhos possíveis de um endereço IEC.
		/// </summary>
		private static char[] _validSizes = { BitSize, ByteSize, WordSize, DWordSize, LWordSize };
		#endregion

		#region Construtores
		/// <summary>
		/// Construtor do endereço IEC.
		/// </summary>
		public IecVariable(char location, char size, int address, int? bit)
		{
			var culture = CultureInfo.InvariantCulture;

			if (-1 == Array.IndexOf(_validLocations, location))
				throw new ArgumentException(String.Format(culture, "Invalid location: {0}.", location), "location");

			if (-1 == Array.IndexOf(_validSizes, size))
				throw new ArgumentException(String.Format(culture, "Invalid size: {0}.", size), "size");

			if (address < 0)
				throw new ArgumentException(String.Format(culture, "The address parameter can not be negative: {0}.", address), "address");

			if (bit != null)
			{
				// A bit number must lie in 0..7, because each address holds BitsPerAddress bits.
				if (bit < 0 || bit >= BitsPerAddress)
				{
					var errorMessage = String.Format(culture, "The bit parameter can not be negative or more or equal than {0}: {1}.", BitsPerAddress, bit);
					throw new ArgumentOutOfRangeException("bit", errorMessage);
				}

				// A bit number is allowed only with size X. Size X without a bit is still accepted
				// here.
				if (size != BitSize)
					throw new ArgumentException(String.Format(culture, "Can not use bit for sizes differents of X: {0}.", bit), "bit");
			}

			_location = location;

			_size = size;

			_address = address;

			_bit = bit;
		}

		/// <summary>
		/// Construtor do endereço IEC.
		/// </summary>
		public IecVariable(char location, char size, int address)
			: this(location, size, address, null)
		{
		}

		/// <summary>
		/// Construtor do endereço IEC.
		/// </summary>
		public IecVariable(IecVariable iecVar)
			: this(iecVar._location, iecVar._size, iecVar._address, iecVar._bit)
		{
		}

		/// <summary>
		/// Construtor do endereço IEC.
		/// </summary>
		public IecVariable(string value)
			: this(Parse(value))
		{
		}
		#endregion

		#region Propriedades
		/// <summary>
		/// Location of IEC address.
		/// </summary>
		public char Location
		{
			get { return _location; }
		}

		/// <summary>
		/// Size of IEC address.
		/// </summary>
		public char Size
		{
			get { return _size; }
		}

		/// <summary>
		/// Address of IEC address.
		/// </summary>
		public int Address
		{
			get { return _address; }
		}

		/// <summary>
		/// Bit setted if the IEC address size is BIT.
		/// </summary>
		public int Bit
		{
			// Casting a null int? throws InvalidOperationException, so this may only be read when
			// a bit was given, which in practice means size X. CompareTo and ToString check whether
			// a bit was given before reading it.
			get { return (int)_bit; }
		}

		/// <summary>
		/// Type of variable.
		/// </summary>
		public string BaseType
		{
			get
			{
				switch (Size)
				{
					case BitSize: return "BIT";
					case ByteSize: return "BYTE";
					case WordSize: return "WORD";
					case DWordSize: return "DWORD";
					case LWordSize: return "LWORD";
					default: return null;
				}
			}
		}

		/// <summary>
		/// Is this a memory variable?
		/// </summary>
		public bool IsMemory
		{
			get { return _location == MemoryLocation; }
		}

		/// <summary>
		/// Is this a input variable?
		/// </summary>
		public bool IsInput
		{
			get { return _location == InputLocation; }
		}

		/// <summary>
		/// Is this a output variable?
		/// </summary>
		public bool IsOutput
		{
			get { return _location == OutputLocation; }
		}

		/// <summary>
		/// Is a bit size?
		/// </summary>
		public bool IsBit
		{
			get { return _size == BitSize; }
		}

		/// <summary>
		/// Is a byte size?
		/// </summary>
		public bool IsByte
		{
			get { return _size == ByteSize; }
		}

		/// <summary>
		/// Is a word size?
		/// </summary>
		public bool IsWord
		{
			get { return _size == WordSize; }
		}

		/// <summary>
		/// Is a double word size?
		/// </summary>
		public bool IsDWord
		{
			get { return _size == DWordSize; }
		}

		/// <summary>
		/// Is a long word size?
		/// </summary>
		public bool IsLWord
		{
			get { return _size == LWordSize; }
		}
		#endregion

		#region Métodos estáticos
		/// <summary>
		/// Create a new IEC address from another IEC address.
		/// </summary>
		public static IecVariable Create(IecVariable originIecVar, char newSize = '\0' /*Default char*/)
		{
			IecVariable var = new IecVariable(originIecVar);
			if (newSize != default(char)) var.ChangeSize(newSize);
			return var;
		}

		/// <summary>
		/// Converts a direct variable into an IEC address.
		/// </summary>
		public static IecVariable ConvertFrom(IDirectVariable directVariable)
		{
			char cLocation;

			switch (directVariable.Location)
			{
				case DirectVariableLocation.Input: cLocation = InputLocation; break;
				case DirectVariableLocation.Output: cLocation = OutputLocation; break;
				case DirectVariableLocation.Memory: cLocation = MemoryLocation; break;
				default: throw new ArgumentException("Variable location not defined.");
			}

			char cSize;

			switch (directVariable.Size)
			{
				case DirectVariableSize.Bit: cSize = BitSize; break;
				case DirectVariableSize.Byte: cSize = ByteSize; break;
				case DirectVariableSize.Word: cSize = WordSize; break;
				case DirectVariableSize.DWord: cSize = DWordSize; break;
				case DirectVariableSize.LWord: cSize = LWordSize; break;
				default: throw new ArgumentException("Direct variable size not defined.");
			}

			bool isBit = directVariable.Size == DirectVariableSize.Bit;

			if ((isBit && directVariable.Components.Length != 2) || (!isBit && directVariable.Components.Length != 1))
				throw new ArgumentException("Direct variable size not defined.");

			if (!isBit) return new IecVariable(cLocation, cSize, directVariable.Components[0]);

			return new IecVariable(cLocation, cSize, directVariable.Components[0], directVariable.Components[1]);
		}

		/// <summary>
		/// Try create a IEC address from string.
		/// </summary>
		public static bool TryParse(string value, out IecVariable iecvar, out string errorMessage)
		{
			var culture = CultureInfo.InvariantCulture;

			iecvar = null;
			errorMessage = String.Empty;

			// Null and empty strings are rejected here with their own message. A string of only
			// spaces reaches the regex and fails there instead.
			if (!String.IsNullOrEmpty(value))
			{
				// Input is trimmed and upper-cased with the invariant culture, so " %ix2.3 "
				// parses the same as "%IX2.3".
				var result = IecAddressRegex.Match(value.Trim().ToUpper(culture));

				if (result.Success)
				{
					char loc = result.Groups["loc"].Value.ToCharArray()[0];
					char size = result.Groups["size"].Value.ToCharArray()[0];

					int address;
					// The regex accepts any run of digits, so a number too large for int is caught
					// only here and reported as an invalid address number.
					bool regTryAddress = Int32.TryParse(result.Groups["addr"].Value, NumberStyles.Number, culture, out address);

					int? bit = null;
					bool regTryBit = false;
					bool regExistBit = result.Groups["bit"].Success;

					if (regExistBit)
					{
						int tempBit;
						regTryBit = Int32.TryParse(result.Groups["bit"].Value, NumberStyles.Number, culture, out tempBit);
						bit = tempBit;
					}

					// Checks run in a fixed order and only the first failure is reported. Unlike
					// the constructor, parsing requires a bit number for size X, so "%IX2" fails
					// to parse while new IecVariable('I', 'X', 2) succeeds.
					if (!regTryAddress)
						errorMessage = Strings.IecVariable_InvalidAddressNumber;
					else if (regExistBit && !regTryBit)
						errorMessage = Strings.IecVariable_InvalidBitNumber;
					else if (size == BitSize && !bit.HasValue)
						errorMessage = String.Format(culture, Strings.IecVariable_SizeBitDontHaveBitNumber, loc, size);
					else if (size != BitSize && bit.HasValue)
						errorMessage = String.Format(culture, Strings.IecVariable_SizeHaventBitNumber, loc, size);
					else if (bit >= BitsPerAddress)
						errorMessage = String.Format(culture, Strings.IecVariable_BitMustBeLessThan, BitsPerAddress);
					else
					{
						iecvar = new IecVariable(loc, size, address, bit);
						return true;
					}
				}
				else
					errorMessage = Strings.IecVariable_InvalidValue;
			}
			else
				errorMessage = Strings.IecVariable_ValueEmpty;

			return false;
		}

		/// <summary>
		/// Try create a IEC address from string.
		/// </summary>
		public static bool TryParse(string value, out IecVariable iecVar)
		{
			string errorMessage;
			return TryParse(value, out iecVar, out errorMessage);
		}

		/// <summary>
		/// Create a IEC address from string.
		/// </summary>
		public static IecVariable Parse(string value)
		{
			IecVariable iecVar;
			string errorMessage;

			if (TryParse(value, out iecVar, out errorMessage))
				return iecVar;

			throw new ArgumentException(errorMessage, "value");
		}

		/// <summary>
		/// Try add a count to the IEC address.
		/// Case overflow occour, return the origin address.
		/// </summary>
		public static IecVariable SafeAdd(IecVariable address, int count)
		{
			//Verifica se é possível somar ao endereço, caso não seja o endereço será retornado sem alterações.
			if (address.CanAdd(count)) return address + count;

			return address;
		}

		/// <summary>
		/// Add one value to the IEC address.
		/// </summary>
		public static IecVariable operator ++(IecVariable iecvar)
		{
			return iecvar + 1;
		}

		/// <summary>
		/// Subtract one value to the IEC address.
		/// </summary>
		public static IecVariable operator --(IecVariable iecvar)
		{
			return iecvar - 1;
		}

		/// <summary>
		/// Add the value to the IEC address.
		/// </summary>
		public static IecVariable operator +(IecVariable iecvar, int count)
		{
			int address, bit;

			if (!GetNewAddress(iecvar, count, out address, out bit))
				throw new ArgumentOutOfRangeException("count", "The count value is out of range to this address.");

			// Non-bit sizes are rebuilt without a bit, so the result keeps the constructor rule
			// that only size X carries one.
			return iecvar.IsBit ? new IecVariable(iecvar.Location, iecvar.Size, address, bit) : new IecVariable(iecvar.Location, iecvar.Size, address);
		}

		/// <summary>
		/// Subtract the value to the IEC address.
		/// </summary>
		public static IecVariable operator -(IecVariable iecvar, int count)
		{
			// Subtraction reuses the addition path, so the same range check applies. %QB2 - 3
			// fails because the address would be -1.
			return iecvar + -count;
		}

		/// <summary>
		/// Shifts an address by count units of its own size and reports whether the result still
		/// fits. For bit sizes the unit is one bit, carried across bytes: %IX3.5 + 4 gives 3*8+5+4
		/// = 33 total bits, so address 33/8 = 4 and bit 33%8 = 1, i.e. %IX4.1. For other sizes the
		/// unit is the element width: %MW10 + 3 gives 10 + 2*3 = 16, i.e. %MW16.
		/// </summary>
		private static bool GetNewAddress(IecVariable iecvar, int count, out int address, out int bit)
		{
			long newAddress, newBit;

			if (iecvar.IsBit)
			{
				// The address is widened to long before multiplying so that large addresses times
				// 8 do not wrap in int arithmetic.
				long totalBits = ((long)iecvar.Address * BitsPerAddress) + iecvar.Bit + count;
				newAddress = (totalBits < 0 ? totalBits - (BitsPerAddress - 1) : totalBits) / BitsPerAddress;
				newBit = totalBits - (newAddress * BitsPerAddress);
			}
			else
			{
				newAddress = iecvar.Address + (iecvar.SizeInBytes() * count);
				newBit = 0;
			}

			int size = iecvar.SizeInBytes();
			// The last byte the shifted element occupies must also fit in int, not just its first
			// byte. For an LWORD this requires newAddress + 7 <= Int32.MaxValue.
			long testValue = newAddress + size - 1;

			if (newAddress >= 0 && testValue <= Int32.MaxValue)
			{
				address = Convert.ToInt32(newAddress);
				bit = Convert.ToInt32(newBit);
				return true;
			}
			else
			{
				address = 0;
				bit = 0;
				return false;
			}
		}
		#endregion

		#region Interface IComparable
		/// <summary>
		/// Compare the other IecVariable for sorting proposals.
		/// </summary>
		public int CompareTo(IecVariable other)
		{
			char locMy = this.Location;
			int addrMy = this.Address;
			int bitMy = this._bit ?? -1;
			char locOther = other.Location;
			int addrOther = other.Address;
			int bitOther = other._bit ?? -1;

			int locComparison = locMy.CompareTo(locOther);
			int addrComparison = addrMy.CompareTo(addrOther);
			int bitComparison = bitMy.CompareTo(bitOther);

			if (locComparison == 0)
			{
				if (addrComparison == 0)
					return bitComparison;
				else return addrComparison;
			}
			else return locComparison;
		}
		#endregion

		#region Métodos públicos
		/// <summary>
		/// Can the count be added to the IEC address without overflow?
		/// </summary>
		public bool CanAdd(int count)
		{
			int address, bit;
			return GetNewAddress(this, count, out address, out bit);
		}

		/// <summary>
		/// Bytes to represent the variable.
		/// </summary>
		public int SizeInBytes()
		{
			switch (Size)
			{
				case BitSize: return SizeOfBit;
				case ByteSize: return SizeOfByte;
				case WordSize: return SizeOfWord;
				case DWordSize: return SizeOfDWord;
				case LWordSize: return SizeOfLWord;
				default: throw new ArithmeticException();
			}
		}

		/// <summary>
		/// Bits to represent the variable.
		/// </summary>
		public int SizeInBits()
		{
			if (this.IsBit) return 1;

			return SizeInBytes() * BitsPerByte;
		}

		/// <summary>
		/// Change the type of the IEC address.
		/// </summary>
		public void ChangeSize(char newSize)
		{
			_size = newSize;
		}

		/// <summary>
		/// Egual?
		/// </summary>
		public override bool Equals(object obj)
		{
			IecVariable other = obj as IecVariable;

			return other != null
				&& other._address == this._address
				&& other._bit == this._bit
				&& other._location == this._location
				&& other._size == this._size;
		}

		/// <summary>
		/// The text form includes location, size, address and bit, the same four fields Equals
		/// compares, so equal instances always hash alike.
		/// </summary>
		public override int GetHashCode()
		{
			return ToString().GetHashCode();
		}

		/// <summary>
		/// Return the IEC address.
		/// </summary>
		public override string ToString()
		{
			var culture = CultureInfo.InvariantCulture;

			if (!this._bit.HasValue) return String.Format(culture, "%{0}{1}{2}", Location, Size, Address);
			else return String.Format(culture, "%{0}{1}{2}.{3}", Location, Size, Address, Bit);
		}
		#endregion
	}
}
