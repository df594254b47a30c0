using System;
using System.Globalization;
using System.Windows.Forms;

namespace _3S.ElreVia.Ethercat
{
	/// <summary>
	/// IEC Variable range.
	/// </summary>
	public class IecVariableRange
	{
		#region [Constructors]

		public IecVariableRange(char location, char size, int address, int count)
    		: this(new IecVariable(location, size, address), count)
        {
		}

		/// <summary>
		/// Count must be zero or more; the Count setter throws ArgumentException for negative
		/// values.
		/// </summary>
		public IecVariableRange(IecVariable start, int count)
		{
			Start = start;

			Count = count;
		}

		public IecVariableRange(string value, int count)
            : this(new IecVariable(value), count)
        {
		}

        #endregion

		#region [Properties] Start

		private IecVariable _start;
		/// <summary>
		/// Address of the range start.
		/// </summary>
		public IecVariable Start 
		{			
			get => _start;

			set 
			{
				try
				{
					_start = value;
				}
				catch (NullReferenceException nullEx)
				{
					if(nullEx != null)
					{
						MessageBox.Show(nullEx.Message);
					}
				}
			}
		}

		#endregion

		#region [Properties] End

		/// <summary>
		/// Address of the range end.
		/// </summary>
		public IecVariable End => (Start + Math.Max(Count - 1, 0));

		#endregion

		#region [Properties] Count

		private int _count;
		/// <summary>
		/// Count of variables in the range.
		/// </summary>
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

		#endregion

		#region [Properties] HasValidEnd

		/// <summary>
		/// True if the end of the range is valid.
		/// </summary>
		public bool HasValidEnd => (Start.CanAdd(Count - 1));

		#endregion

		#region [Constants] BitsPerAddress

		const int BitsPerAddress = 8;

		#endregion

		#region [Methods] Contains(IecVariable start, IecVariableRange range)

		/// <summary>
		/// Non-bit addresses are compared as byte addresses, and the range end is widened to the
		/// last byte of its element. Bit positions (address * 8 + bit) are compared only when both
		/// the start and the range are bit addresses. An empty range or a different location always
		/// gives false.
		/// </summary>
		public static bool Contains(IecVariable start, IecVariableRange range)
		{
			IecVariable newStart = start;
			IecVariable otherStart = range.Start;
			IecVariable otherEnd = range.End;

			if (!start.IsBit)
			{
				newStart = new IecVariable(start.Location, 'B', start.Address);
			}

			if (!range.Start.IsBit)
			{
				otherStart = new IecVariable(range.Start.Location, 'B', range.Start.Address);
			}

			if (!range.End.IsBit)
			{
				otherEnd = new IecVariable(range.End.Location, 'B', range.End.Address + range.End.SizeInBytes() - 1);
			}

			int newBaseAddr = newStart.Address;
			int rangeBaseAddr = otherStart.Address;
			int rangeBaseAddrEnd = otherEnd.Address;
			if (range.Count != 0 && start.Location == range.Start.Location)
			{				
				if (start.IsBit && range.Start.IsBit)
				{
					newBaseAddr = newBaseAddr * BitsPerAddress + start.Bit;
					rangeBaseAddr = rangeBaseAddr * BitsPerAddress + range.Start.Bit;
					rangeBaseAddrEnd = rangeBaseAddrEnd * BitsPerAddress + range.End.Bit;
				}
				if (newBaseAddr >= rangeBaseAddr && newBaseAddr <= rangeBaseAddrEnd)
				{
					return true;
				}
			}
			return false;
		}

        #endregion

		#region [Methods] Intersect(IecVariableRange iecRange)

		/// <summary>
		/// Ask if this IecVariableRange intersects an IecVariable.
		/// </summary>
		/// <param name="iecVar"> Address to test. </param>
		/// <returns> true if this IecVariableRange contains the specified IecVariable, otherwise false. </returns>
		public bool Intersect(IecVariable iecVar)
		{
			// Treats the single variable as a range with a count of 1.
			IecVariableRange paramIecVarRange = new IecVariableRange(iecVar, 1);
			return Intersect(paramIecVarRange);
		}

		/// <summary>
		/// Ask if this IecVariableRange intersects another IecVariableRange.
		/// </summary>
		/// <param name="iecRange"> Address to test. </param>
		/// <returns> true if this IecVariableRange intersects with the specified IecVariableRange, otherwise false. </returns>
		public bool Intersect(IecVariableRange iecRange)
		{
			// Empty ranges never intersect anything. Two ranges in the same location overlap
			// exactly when either start lies inside the other range.
			if (!Count.Equals(0) && !iecRange.Count.Equals(0))
			{
				if (Start.Location.Equals(iecRange.Start.Location))
				{
					if (Contains(iecRange.Start) || iecRange.Contains(Start))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Ask if thie IecVariableRange contains an IecVariable.
		/// </summary>
		/// <param name="start"> IecVariable to test for this IecVariableRange. </param>
		/// <returns> true if this IecVariableRange contains the specified IecVariable, otherwise false. </returns>
		public bool Contains(IecVariable start)
		{
			return Contains(start, this);
		}

		#endregion

		#region [Overriden Methods] Equals(object)

		/// <summary>
		/// Determines whether this instance and a specified object, which must also be a IecVariableRange, have the same value.
		/// </summary>
		/// <param name="obj"> The ojbect to compare to this instance, or null. </param>
		/// <returns> true if this instance and value have the same value; otherwise false. </returns>
		public override bool Equals(object obj)
		{
			IecVariableRange r = obj as IecVariableRange;

			if (r == null)
			{
				return false;
			}
			else
			{
				// Two ranges are equal when both start and count match. End is derived from these,
				// so the hash code below stays consistent with Equals.
				return object.Equals(_start, r._start) && object.Equals(_count, r._count);
			}
		}
		#endregion

		#region [Overriden Methods] GetHashCode()

		public override int GetHashCode()
		{
			return Start.GetHashCode() ^ End.GetHashCode();
		}

		#endregion

		#region [Overriden Methods] ToString()

		/// <summary>
		/// Returns a formated string of this instence.
		/// </summary>
		/// <returns> A string formatted as follows example %IB0..%IB3. </returns>
		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "{0}..{1}", Start, End);
		}

		#endregion


	}
}
