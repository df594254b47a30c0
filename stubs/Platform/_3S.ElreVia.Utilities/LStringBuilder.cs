// Stand-in for the host platform: the host's string builder.
using System.Text;

namespace _3S.ElreVia.Utilities
{
    public class LStringBuilder
    {
        private readonly StringBuilder _sb = new StringBuilder();

        public int Length => _sb.Length;

        public LStringBuilder Append(string value)
        {
            _sb.Append(value);
            return this;
        }

        public LStringBuilder Append(object value)
        {
            _sb.Append(value);
            return this;
        }

        public LStringBuilder AppendLine()
        {
            _sb.AppendLine();
            return this;
        }

        public LStringBuilder AppendLine(string value)
        {
            _sb.AppendLine(value);
            return this;
        }

        public LStringBuilder Insert(int index, string value)
        {
            _sb.Insert(index, value);
            return this;
        }

        public LStringBuilder Insert(int index, object value)
        {
            _sb.Insert(index, value);
            return this;
        }

        public override string ToString() => _sb.ToString();
    }
}
