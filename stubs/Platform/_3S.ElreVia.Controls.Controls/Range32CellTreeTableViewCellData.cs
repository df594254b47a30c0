// Stand-in for the host platform: a cell value that is a whole number within limits.
namespace _3S.ElreVia.Controls.Controls
{
    public class Range32CellTreeTableViewCellData : GenericCellTreeTableViewCellData
    {
        public delegate long Range32ValueConverter(string stValue, bool bSigned);

        public Range32CellTreeTableViewCellData(string stValue, long lMin, long lMax, bool bSigned, Range32ValueConverter converter)
        {
            Value = stValue;
            Min = lMin;
            Max = lMax;
            Signed = bSigned;
            Converter = converter;
        }

        /// <summary>A value with no limits but those of a whole number, read as a plain decimal number.</summary>
        public Range32CellTreeTableViewCellData(string stValue, bool bSigned)
            : this(stValue, long.MinValue, long.MaxValue, bSigned, (stText, bSignedText) => long.Parse(stText, System.Globalization.CultureInfo.InvariantCulture))
        {
        }

        public override GenericCellDataType Type => GenericCellDataType.Range32;

        public string Value { get; }

        public long Min { get; }

        public long Max { get; }

        public bool Signed { get; }

        public Range32ValueConverter Converter { get; }

        /// <summary>True when the text converts to a number within the limits.</summary>
        public bool Validate(string stValue)
        {
            try
            {
                long lValue = Converter(stValue, Signed);
                return lValue >= Min && lValue <= Max;
            }
            catch (System.FormatException)
            {
                return false;
            }
            catch (System.OverflowException)
            {
                return false;
            }
        }

        /// <summary>The text's number, brought within the limits.</summary>
        public string Trim(string stValue)
        {
            long lValue = Converter(stValue, Signed);
            if (lValue < Min)
            {
                lValue = Min;
            }
            else if (lValue > Max)
            {
                lValue = Max;
            }
            return lValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        public override string ToString()
        {
            return Value ?? string.Empty;
        }
    }
}
