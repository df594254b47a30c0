namespace Evsatro.Utilities.IecVar
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;

    using Evsatro.Resources;
    using NetExtensions;

    /// <summary>
    /// Represents a constant sequence of bits in memory that can be defined anywhere within a <see cref="CoDeSysProject" />.
    /// </summary>
    public class IecVariableRange
    {
        /// <summary> Bits per address. </summary>
        private const int BitsPerAddress = 8;

        /// <summary> The start address. </summary>
        private IecVariable _start;

        /// <summary> The count. </summary>
        private int _count;

        /// <summary>
        /// Initializes a new instance of the <see cref="IecVariableRange"/> class.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <param name="size">The size.</param>
        /// <param name="address">The address.</param>
        /// <param name="count">The count.</param>
        public IecVariableRange(char location, char size, int address, int count)
            : this(new IecVariable(location, size, address), count)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IecVariableRange"/> class.
        /// </summary>
        /// <param name="start">The start IEC variable.</param>
        /// <param name="count">The count.</param>
        public IecVariableRange(IecVariable start, int count)
        {
            // Setting through the properties applies the null check on Start and the negative
            // check on Count.
            Start = start;
            Count = count;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IecVariableRange"/> class.
        /// </summary>
        /// <param name="value">The value to parse to string.</param>
        /// <param name="count">The count.</param>
        public IecVariableRange(string value, int count)
            : this(new IecVariable(value), count)
        {
        }

        /// <summary> Gets or sets the start IEC variable. </summary>
        public IecVariable Start
        {
            get
            {
                return _start;
            }

            set
            {
                value.RequireArgNotNull("value");
                _start = value;
            }
        }

        /// <summary> Gets the end IEC variable. </summary>
        public IecVariable End
        {
            get
            {
                // This is the last element, not one past it. For example, %MW10 with count 3 gives
                // %MW14. A count of 0 yields Start itself.
                return Start + Math.Max(Count - 1, 0);
            }
        }

        /// <summary> Gets or sets the count. </summary>
        public int Count
        {
            get
            {
                return _count;
            }

            set
            {
                if (value < 0)
                {
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "The count parameter can not be negative,"));
                }

                _count = value;
            }
        }

        /// <summary> Gets a value indicating whether the end address is valid. </summary>
        public bool HasValidEnd
        {
            get
            {
                // A count of 0 checks CanAdd(-1), which is false at address 0 for non-bit sizes.
                return Start.CanAdd(Count - 1);
            }
        }

        /// <summary> Gets the end address. </summary>
        public int EndAddress
        {
            get
            {
                // The last byte covered, e.g. %MW10 with count 3 ends at %MW14, so byte 15.
                return this.End.EndAddress;
            }
        }

        /// <summary>
        /// Determines if the specified IecVariable is in the range.
        /// </summary>
        /// <param name="start">The IecVariable to determine if it is in the range.</param>
        /// <param name="range">The range.</param>
        /// <returns>
        /// True if the specified IecVariable is in the range; otherwise false.
        /// </returns>
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1119:StatementMustNotUseUnnecessaryParenthesis", Justification = "TODO: Fix and remove this when possible.")]
        public static bool Contains(IecVariable start, IecVariableRange range)
        {
            // Non-bit values are reduced to byte addresses so that different sizes compare by the
            // bytes they cover.
            var lstart = start;
            var rstart = range.Start;
            var rend = range.End;
            if (!start.IsBit)
            {
                lstart = new IecVariable(start.Location, IecVariable.ByteSize, start.Address);
            }

            if (!range.Start.IsBit)
            {
                rstart = new IecVariable(range.Start.Location, IecVariable.ByteSize, range.Start.Address);
            }

            if (!range.End.IsBit)
            {
                // The range end is widened to the last byte of the last element, e.g. %MW14
                // becomes byte 15.
                rend = new IecVariable(range.End.Location, IecVariable.ByteSize, range.End.Address + range.End.SizeInBytes() - 1);
            }

            var addr = lstart.Address;
            var start_addr = rstart.Address;
            var end_addr = rend.Address;

            // An empty range never contains anything, and different locations never match.
            if (range.Count != 0 && start.Location == range.Start.Location)
            {
                // Bit precision is used only when both sides are bits. Otherwise a bit is matched
                // by its byte alone.
                if (start.IsBit && range.Start.IsBit)
                {
                    // Linear bit index, e.g. %MX3.2 becomes 3*8+2 = 26.
                    addr = (addr * 8) + start.Bit;
                    start_addr = (start_addr * 8) + range.Start.Bit;
                    end_addr = (end_addr * 8) + range.End.Bit;
                }

                if ((addr >= start_addr) && (addr <= end_addr))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Determines if the Range intersects with the specified IecVariable on the same memory location.
        /// </summary>
        /// <param name="iecVar">The IecVariable to determine if is intersecting the range.</param>
        /// <returns>True if is intersecting.</returns>
        public bool Intersect(IecVariable iecVar)
        {
            var iecVarRange = new IecVariableRange(iecVar, 1);
            return this.Intersect(iecVarRange);
        }

        /// <summary>
        /// Determines if the Range intersects with other range on the same memory location.
        /// </summary>
        /// <param name="iecRange">The range to determine if it is intersecting this instance.</param>
        /// <returns>Returns true if instance ranges intersect.</returns>
        public bool Intersect(IecVariableRange iecRange)
        {
            // An empty range never intersects, even at the same address.
            if (this.Count == 0 || iecRange.Count == 0)
            {
                return false;
            }

            if (this.Start.Location == iecRange.Start.Location)
            {
                // Two intervals overlap exactly when one of them contains the other's start, so
                // both directions are needed.
                if ((this.Contains(iecRange.Start)) || (iecRange.Contains(this.Start)))
                {
                    return true;
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// Determines if the range contains the <paramref name="start"/> iec variable with the <see cref="Range"/>.
        /// </summary>
        /// <param name="start">The start IEC variable.</param>
        /// <returns> True if range contains the variable; otherwise false.</returns>
        public bool Contains(IecVariable start)
        {
            return Contains(start, this);
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        /// <c>True</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            var other = obj as IecVariableRange;
            if (other == null)
            {
                return false;
            }
            else
            {
                // Ranges are equal when start and count match. Size is part of the start, so %MB0
                // and %MW0 ranges differ.
                return object.Equals(_start, other._start) && object.Equals(_count, other._count);
            }
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            // The hash is built from Start and End, which are derived from the same fields Equals
            // compares.
            return Start.GetHashCode() ^ End.GetHashCode();
        }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="string" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}..{1}", Start, End);
        }
    }
}
