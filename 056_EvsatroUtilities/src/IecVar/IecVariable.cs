namespace Evsatro.Utilities.IecVar
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Text.RegularExpressions;

    using _3S.ElreVia.Core.LanguageModel;

    using NetExtensions;

    using Resources = Evsatro.Resources.Strings;

    /// <summary>
    /// Reprensentes a single variable defined in the IEC 61131-3 Standard.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1036:OverrideMethodsOnComparableTypes", Justification = "These methods are not required in our case.")]
    public class IecVariable : IComparable<IecVariable>
    {
        /// <summary> Size in bytes of a BIT. </summary>
        public const int SizeOfBit = 1;

        /// <summary> Size in bytes of a BYTE. </summary>
        public const int SizeOfByte = 1;

        /// <summary> Size in bytes of a WORD. </summary>
        public const int SizeOfWord = 2;

        /// <summary> Size in bytes of a DWORD. </summary>
        public const int SizeOfDWord = 4;

        /// <summary> Size in bytes of a LWORD. </summary>
        public const int SizeOfLWord = 8;

        /// <summary> IEC prefix for memory variables. </summary>
        public const char MemoryLocation = 'M';

        /// <summary> IEC prefix for input variables. </summary>
        public const char InputLocation = 'I';

        /// <summary> IEC prefix for output variables. </summary>
        public const char OutputLocation = 'Q';

        /// <summary> IEC prefix for bit defined variables. </summary>
        public const char BitSize = 'X';

        /// <summary> IEC prefix for byte defined variables. </summary>
        public const char ByteSize = 'B';

        /// <summary> IEC prefix for word defined variables. </summary>
        public const char WordSize = 'W';

        /// <summary> IEC prefix for dword defined variables. </summary>
        public const char DWordSize = 'D';

        /// <summary> IEC prefix for lword defined variables. </summary>
        public const char LWordSize = 'L';

        /// <summary> Bits per byte. </summary>
        public const int BitsPerByte = 8;

        /// <summary> Bits per word. </summary>
        public const int BitsPerWord = 16;

        /// <summary> Bits per address. </summary>
        public const int BitsPerAddress = 8;

        /// <summary> Regex expression for compare with a IEC variable on a string. </summary>
        private static readonly Regex IecAddressRegex = new Regex(
            @"^%(?<loc>[MIQ])(?<size>[XBWDL])(?<addr>[0-9]+)(\.(?<bit>[0-9]+))?$", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        /// <summary>
        /// == delegates to this shared comparer, so null handling for the operators is whatever it
        /// defines.
        /// </summary>
        private static readonly IecVariableEqualityComparer DefaultCmp = new IecVariableEqualityComparer();

        private static char[] _validLocations = new char[]
        {
            MemoryLocation,
            InputLocation,
            OutputLocation,
        };

        private static char[] _validSizes = new char[]
        {
            BitSize,
            ByteSize,
            WordSize,
            DWordSize,
            LWordSize,
        };

        /// <summary>
        /// Static fields initialize in textual order, so these sets must stay below the arrays they
        /// copy or they are built from null.
        /// </summary>
        private static HashSet<char> validLocations = new HashSet<char>(_validLocations);

        private static HashSet<char> validSizes = new HashSet<char>(_validSizes);

        /// <summary> Gets the IEC direct variable location. </summary>
        private char _location;

        /// <summary> Gets the IEC direct variable size (prefix). </summary>
        private char _size;

        /// <summary> Gets the IEC direct variable address. </summary>
        private int _address;

        /// <summary> Gets the IEC direct variable bit. </summary>
        /// <remarks>
        /// Bit is only used if Size is equal to BitSize.
        /// </remarks>
        private int? _bit;

        /// <summary>
        /// Initializes a new instance of the <see cref="IecVariable"/> class.
        /// </summary>
        /// <param name="location">IEC Location (Values: I, Q, M).</param>
        /// <param name="size">IEC Size (Values: X, B, W, D, L).</param>
        /// <param name="address">Number of the address.</param>
        /// <param name="bit">Number of bit.</param>
        public IecVariable(char location, char size, int address, int? bit, bool isForcedValue = false)
        {
            // Checks run as location, size, address, then bit, so the first invalid argument is
            // the one reported.
            var culture = CultureInfo.InvariantCulture;
            if (!validLocations.Contains(location))
            {
                string message = string.Format(
                    CultureInfo.InvariantCulture,
                    "Invalid location: {0}.",
                    location);
                throw new ArgumentException(message, "location");
            }

            if (!validSizes.Contains(size))
            {
                string message = string.Format(
                     CultureInfo.InvariantCulture,
                     "Invalid size: {0}.",
                     size);

                throw new ArgumentException(message, "size");
            }

            if (address < 0)
            {
                string message = string.Format(
                     CultureInfo.InvariantCulture,
                     "The address parameter can not be negative: {0}.",
                     address);

                throw new ArgumentException(message, "address");
            }

            if (bit != null)
            {
                // A forced value skips both bit checks, so any bit number is stored, even with a
                // non-X size.
                if (isForcedValue == false)
                {
                    if (bit.Value < 0 || bit.Value >= BitsPerByte)
                    {
                        string message = string.Format(
                            culture,
                            "The bit parameter can not be negative or more or equal than {0}: {1}.",
                            BitsPerByte,
                            bit.Value);

                        throw new ArgumentOutOfRangeException("bit", message);
                    }

                    if (size != BitSize)
                    {
                        string message = string.Format(
                           CultureInfo.InvariantCulture,
                           "Can not use bit for sizes differents of X: {0}.",
                           bit);

                        throw new ArgumentException(message, "bit");
                    }
                }
            }
                else
                {
                // An X-size variable always needs a bit; only non-X sizes may have a null bit.
                if (size == BitSize)
                {
                    throw new ArgumentNullException(nameof(bit), @"Bit does not specified");
                }
            }

            this._location = location;
            this._size = size;
            this._address = address;
            this._bit = bit;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IecVariable"/> class.
        /// </summary>
        /// <param name="location">IEC Location (Values: I, Q, M).</param>
        /// <param name="size">IEC Size (Values: X, B, W, D, L).</param>
        /// <param name="address">Number of the address.</param>
        public IecVariable(char location, char size, int address)
            : this(location, size, address, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IecVariable"/> class.
        /// </summary>
        /// <param name="iecVar">The IEC variable.</param>
        public IecVariable(IecVariable iecVar)
            : this(iecVar._location, iecVar._size, iecVar._address, iecVar._bit, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IecVariable"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        public IecVariable(string value)
            : this(Parse(value))
        {
        }

        /// <summary> Gets the iec direct variable location. </summary>
        public char Location
        {
            get { return _location; }
        }

        /// <summary> Gets the iec direct variable size. </summary>
        public char Size
        {
            get { return this._size; }
        }

        /// <summary> Gets the iec direct variable address. </summary>
        public int Address
        {
            get { return this._address; }
        }

        /// <summary> Gets the iec direct variable address bit. </summary>
        public int Bit
        {
            // Reading a null nullable throws, so this is only usable when a bit was stored,
            // normally just for X sizes.
            get { return this._bit.Value; }
        }

        /// <summary> Gets the end address. </summary>
        public int EndAddress
        {
            get
            {
                // Last byte occupied, e.g. %MD10 covers bytes 10..13, so 10 + 4 - 1 = 13.
                return this.Address + this.SizeInBytes() - 1;
            }
        }

        /// <summary> Gets the iec direct variable base type. </summary>
        public string BaseType
        {
            get
            {
                // Only the five valid size letters reach this switch, because the constructor
                // rejects the rest.
                switch (this.Size)
                {
                    case BitSize:
                        return "BIT";

                    case ByteSize:
                        return "BYTE";

                    case WordSize:
                        return "WORD";

                    case DWordSize:
                        return "DWORD";

                    case LWordSize:
                        return "LWORD";

                    default:
                        return null;
                }
            }
        }

        /// <summary> Gets a value indicating whether this instance is memory location. </summary>
        public bool IsMemory
        {
            get { return this._location == MemoryLocation; }
        }

        /// <summary> Gets a value indicating whether this instance is a input. </summary>
        public bool IsInput
        {
            get { return this._location == InputLocation; }
        }

        /// <summary> Gets a value indicating whether this instance is a output. </summary>
        public bool IsOutput
        {
            get { return this._location == OutputLocation; }
        }

        /// <summary> Gets a value indicating whether IEC variable is bit size. </summary>
        public bool IsBit
        {
            get { return this._size == BitSize; }
        }

        /// <summary> Gets a value indicating whether IEC variable is byte size. </summary>
        public bool IsByte
        {
            get { return this._size == ByteSize; }
        }

        /// <summary> Gets a value indicating whether IEC variable is word size. </summary>
        public bool IsWord
        {
            get { return this._size == WordSize; }
        }

        /// <summary> Gets a value indicating whether IEC variable is dword size. </summary>
        public bool IsDWord
        {
            get { return this._size == DWordSize; }
        }

        /// <summary> Gets a value indicating whether IEC variable is lword size. </summary>
        public bool IsLWord
        {
            get { return this._size == LWordSize; }
        }

        /// <summary>
        /// Performs an implicit conversion from <see cref="System.String"/> to <see cref="IecVariable"/>.
        /// </summary>
        /// <param name="value">The string value.</param>
        /// <returns>The IEC Variable.</returns>
        public static implicit operator IecVariable(string value)
        {
            // A null string gives null instead of throwing; any other invalid text throws
            // ArgumentException.
            return ToIecVariable(value);
        }

        [SuppressMessage("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates", Justification = "This will not be a shared library. I hope...")]
#pragma warning disable SA1201 // Elements must appear in the correct order
        public static IecVariable operator ++(IecVariable iecvar)
#pragma warning restore SA1201 // Elements must appear in the correct order
        {
            // Returns a new instance one element further on: the next bit for X, otherwise the
            // next element of the same size.
            return iecvar + 1;
        }

        [SuppressMessage("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates", Justification = "This will not be a shared library. I hope...")]
        public static IecVariable operator --(IecVariable iecvar)
        {
            return iecvar - 1;
        }

        [SuppressMessage("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates", Justification = "This will not be a shared library. I hope...")]
        public static IecVariable operator +(IecVariable iecvar, int count)
        {
            int address;
            int bit;

            // Fails when the result would start below zero or end past int.MaxValue.
            if (!GetNewAddress(iecvar, count, out address, out bit))
            {
                throw new ArgumentOutOfRangeException("count", "The count value is out of range to this address.");
            }

            // Non-bit sizes must not carry a bit, so the computed bit is only passed on for X.
            if (!iecvar.IsBit)
            {
                return new IecVariable(iecvar.Location, iecvar.Size, address);
            }

            return new IecVariable(iecvar.Location, iecvar.Size, address, bit);
        }

        [SuppressMessage("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates", Justification = "This will not be a shared library. I hope...")]
        public static IecVariable operator -(IecVariable iecvar, int count)
        {
            return iecvar + -count;
        }

        public static bool operator ==(IecVariable left, IecVariable right)
        {
            return DefaultCmp.Equals(left, right);
        }

        public static bool operator !=(IecVariable left, IecVariable right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Ordering throws InvalidOperationException when the locations differ, and it ignores
        /// size.
        /// </summary>
        public static bool operator >(IecVariable left, IecVariable right)
        {
            return Compare(left, right) > 0;
        }

        public static bool operator <(IecVariable left, IecVariable right)
        {
            return Compare(left, right) < 0;
        }

        public static bool operator >=(IecVariable left, IecVariable right)
        {
            return Compare(left, right) >= 0;
        }

        public static bool operator <=(IecVariable left, IecVariable right)
        {
            return Compare(left, right) <= 0;
        }

        public static IecVariable ToIecVariable(string value)
        {
            // Null passes through as null; an empty or malformed string still throws in Parse.
            return value == null ? null : Parse(value);
        }

        public static IecVariable ConvertFrom(IDirectVariable directVariable, bool isForcedValue = false)
        {
            char location;
            switch (directVariable.Location)
            {
                case DirectVariableLocation.Input:
                    location = InputLocation;
                    break;
                case DirectVariableLocation.Output:
                    location = OutputLocation;
                    break;
                case DirectVariableLocation.Memory:
                    location = MemoryLocation;
                    break;
                default:
                    throw new ArgumentException("Variable location not defined.");
            }

            char size;
            switch (directVariable.Size)
            {
                case DirectVariableSize.Bit:
                    size = BitSize;
                    break;
                case DirectVariableSize.Byte:
                    size = ByteSize;
                    break;
                case DirectVariableSize.Word:
                    size = WordSize;
                    break;
                case DirectVariableSize.DWord:
                    size = DWordSize;
                    break;
                case DirectVariableSize.LWord:
                    size = LWordSize;
                    break;
                default:
                    throw new ArgumentException("Direct variable size not defined.");
            }

            bool isBit = directVariable.Size == DirectVariableSize.Bit;
            // A bit address needs two components (address and bit), and any other size needs
            // exactly one.
            if ((isBit && directVariable.Components.Length != 2) || (!isBit && directVariable.Components.Length != 1))
            {
                throw new ArgumentException("Direct variable size not defined.");
            }

            // Non-bit sizes pass bit 0 only when isForcedValue is true, and no bit otherwise.
            return isBit
                ? new IecVariable(location, size, directVariable.Components[0], directVariable.Components[1], isForcedValue)
                : new IecVariable(location, size, directVariable.Components[0], isForcedValue ? 0 : (int?)null, isForcedValue);
        }

        /// <summary>
        /// Try parse the specified value as a IEC Variable.
        /// </summary>
        /// <param name="value">The value to parse.</param>
        /// <param name="iecvar">The IEC Variable.</param>
        /// <param name="errorMessage">The error message.</param>
        /// <returns>The <see langword="bool"/> value.</returns>
        public static bool TryParse(string value, out IecVariable iecvar, out string errorMessage)
        {
            var culture = CultureInfo.InvariantCulture;
            iecvar = null;
            errorMessage = string.Empty;
            if (!string.IsNullOrEmpty(value))
            {
                // The input is trimmed and upper-cased with the invariant culture, so " %mx3.2 "
                // parses as %MX3.2.
                var match = IecAddressRegex.Match(value.Trim().ToUpper(culture));
                if (match.Success)
                {
                    char location = match.Groups["loc"].Value.ToCharArray()[0];
                    char size = match.Groups["size"].Value.ToCharArray()[0];
                    int address;
                    // Digits that overflow int fail here and are reported as an invalid address
                    // number.
                    bool validaddress = int.TryParse(match.Groups["addr"].Value, NumberStyles.Number, culture, out address);
                    int? bit = null;
                    bool validbit = false;
                    bool matchbit = match.Groups["bit"].Success;
                    if (matchbit)
                    {
                        int tmpbit;
                        validbit = int.TryParse(match.Groups["bit"].Value, NumberStyles.Number, culture, out tmpbit);
                        // On a failed parse this stores 0, but the validbit check below reports
                        // the error first.
                        bit = tmpbit;
                    }

                    if (!validaddress)
                    {
                        errorMessage = Resources.IecVariable_InvalidAddressNumber;
                    }
                    else if (matchbit && !validbit)
                    {
                        errorMessage = Resources.IecVariable_InvalidBitNumber;
                    }
                    else if (size == BitSize && !bit.HasValue)
                    {
                        errorMessage = string.Format(culture, Resources.IecVariable_SizeBitDontHaveBitNumber, location, size);
                    }
                    else if (size != BitSize && bit.HasValue)
                    {
                        errorMessage = string.Format(culture, Resources.IecVariable_SizeHaventBitNumber, location, size);
                    }
                    else if (bit >= BitsPerByte)
                    {
                        errorMessage = string.Format(culture, Resources.IecVariable_BitMustBeLessThan, BitsPerByte);
                    }
                    else
                    {
                        // Every rule the constructor enforces has been checked above, so this call
                        // does not throw.
                        iecvar = new IecVariable(location, size, address, bit, false);
                        return true;
                    }
                }
                else
                {
                    errorMessage = Resources.IecVariable_InvalidValue;
                }
            }
            else
            {
                errorMessage = Resources.IecVariable_ValueEmpty;
            }

            return false;
        }

        /// <summary>
        /// Try parse the specified value as a IEC Variable.
        /// </summary>
        /// <param name="value">The value to parse.</param>
        /// <param name="iecVar">The IEC Variable.</param>
        /// <returns>The <see langword="bool"/> value.</returns>
        public static bool TryParse(string value, out IecVariable iecVar)
        {
            string errorMessage;
            return TryParse(value, out iecVar, out errorMessage);
        }

        /// <summary>
        /// Parses the specified value.
        /// </summary>
        /// <param name="value">The value to parse.</param>
        /// <exception cref="System.ArgumentException">If value is not in a valid IEC address format.</exception>
        /// <returns>The IEC variable.</returns>
        public static IecVariable Parse(string value)
        {
            IecVariable iecvar = null;
            string errmsg;

            if (TryParse(value, out iecvar, out errmsg))
            {
                return iecvar;
            }
            else
            {
                // The message is the localized text that TryParse produced.
                throw new ArgumentException(errmsg, "value");
            }
        }

        /// <summary>
        /// Safe add the specified address and count.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <param name="count">The count.</param>
        /// <returns>
        /// The new address.
        /// </returns>
        public static IecVariable SafeAdd(IecVariable address, int count)
        {
            // When out of range, the same instance is returned unchanged rather than throwing.
            if (address.CanAdd(count))
            {
                return (address + count);
            }
            else
            {
                return address;
            }
        }

        /// <summary>
        /// Determines whether this instance can add the specified count.
        /// </summary>
        /// <param name="count">The count.</param>
        /// <returns>
        ///   <c>true</c> if this instance can add the specified count; otherwise, <c>false</c>.
        /// </returns>
        public bool CanAdd(int count)
        {
            int address;
            int bit;

            return GetNewAddress(this, count, out address, out bit);
        }

        /// <summary>
        /// Compares to.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns>
        /// A signed number indicating the relative values of this instance and value. Less than zero, This instance is less than *value*. Zero, This instance is equal to *value*. Greater than zero, This instance is greater than *value*.
        /// </returns>
        public int CompareTo(IecVariable other)
        {
            // Orders by location, then address, then bit. Size is ignored, so %MB3 and %MW3
            // compare as 0 although Equals is false.
            char lloc = Location;
            int laddr = Address;
            // Non-bit variables use -1, so %MB3 sorts before %MX3.0.
            int lbit = IsBit ? Bit : -1;

            char rloc = other.Location;
            int raddr = other.Address;
            int rbit = other.IsBit ? other.Bit : -1;

            int cl = lloc.CompareTo(rloc);
            int ca = laddr.CompareTo(raddr);
            int cb = lbit.CompareTo(rbit);

            if (cl == 0)
            {
                if (ca == 0)
                {
                    return cb;
                }
                else
                {
                    return ca;
                }
            }
            else
            {
                // The result is clamped to -1 or 1 even though the char difference can be larger.
                if (cl > 0)
                {
                    return 1;
                }
                else
                {
                    return -1;
                }
            }
        }

        /// <summary>
        /// Sizes in bytes.
        /// </summary>
        /// <returns>The count of bytes.</returns>
        /// <exception cref="System.ArithmeticException">If size is invalid.</exception>
        public int SizeInBytes()
        {
            switch (this.Size)
            {
                case BitSize:
                    return SizeOfBit;

                case ByteSize:
                    return SizeOfByte;

                case WordSize:
                    return SizeOfWord;

                case DWordSize:
                    return SizeOfDWord;

                case LWordSize:
                    return SizeOfLWord;

                default:
                    throw new ArithmeticException();
            }
        }

        /// <summary>
        /// X counts as one bit; other sizes are whole bytes, e.g. W gives 2 * 8 = 16.
        /// </summary>
        public int SizeInBits()
        {
            if (IsBit)
            {
                return 1;
            }
            else
            {
                return SizeInBytes() * BitsPerByte;
            }
        }

        /// <summary>
        /// This mutates the instance in place, so the hash code and ToString change too. The new
        /// size is not validated.
        /// </summary>
        public void ChangeSize(char newSize)
        {
            _size = newSize;

            if (newSize == BitSize)
            {
                // Switching to X keeps an existing bit and otherwise defaults to bit 0, so Bit
                // stays readable.
                if (!_bit.HasValue)
                {
                    _bit = 0;
                }
            }
            else
            {
                // Non-X sizes drop the bit to keep the rule that only X carries one.
                _bit = null;
            }
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (object.ReferenceEquals(this, obj))
            {
                return true;
            }

            if (GetType() != obj.GetType())
            {
                return false;
            }

            IecVariable other = (IecVariable)obj;
            // All four fields must match, so %MB3 and %MX3.0 are different.
            return this._address == other._address &&
                   this._bit == other._bit &&
                   this._location == other._location &&
                   this._size == other._size;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            // Equal instances format to the same text, so hashing the string stays consistent with
            // Equals.
            return ToString().GetHashCode();
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            var culture = CultureInfo.InvariantCulture;
            // Produces the same form that Parse accepts, e.g. %MX3.2 or %MW10.
            return this.IsBit
                ? string.Format(culture, "%{0}{1}{2}.{3}", Location, Size, Address, Bit)
                : string.Format(culture, "%{0}{1}{2}", Location, Size, Address);
        }

        /// <summary>
        /// Used only by the relational operators; unlike CompareTo, it throws on different
        /// locations.
        /// </summary>
        private static int Compare(IecVariable left, IecVariable right)
        {
            if (left.Location != right.Location)
            {
                throw new InvalidOperationException("Values from different locations cannot be compared.");
            }

            if (left.Address != right.Address)
            {
                return left.Address.CompareTo(right.Address);
            }
            else
            {
                // A non-bit operand counts as bit 0, so %MB3 <= %MX3.0 and %MX3.0 <= %MB3 are both
                // true.
                int lbit = left.IsBit ? left.Bit : 0;
                int rbit = right.IsBit ? right.Bit : 0;
                return lbit.CompareTo(rbit);
            }
        }

        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "TODO: Fix and remove this when possible.")]
        private static bool GetNewAddress(IecVariable iecvar, int count, out int address, out int bit)
        {
            long newAddress;
            long newBit;
            if (iecvar.IsBit)
            {
                // Bits are counted as a linear index in long, e.g. %MX3.6 + 3 gives 3*8+6+3 = 33,
                // which is address 4, bit 1.
                long total = iecvar.Address * 8L + iecvar.Bit + count;
                newAddress = (total < 0 ? total - 7 : total) / 8;
                newBit = total - (newAddress * 8);
            }
            else
            {
                // Steps whole elements, e.g. %MW10 + 2 gives 10 + 2*2 = 14.
                newAddress = iecvar.Address + (iecvar.SizeInBytes() * count);
                newBit = 0;
            }

            int newSize = iecvar.SizeInBytes();
            long newEndAddress = newAddress + newSize - 1;
            // The whole element, not just its start, must fit in a non-negative int address.
            if (newAddress >= 0 && newEndAddress <= int.MaxValue)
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
    }
}
