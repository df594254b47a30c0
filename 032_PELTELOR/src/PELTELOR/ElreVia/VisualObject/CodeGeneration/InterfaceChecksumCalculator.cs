using System.Text;
using PELTELOR.ElreVia.Compression.Checksums;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// The checksum of a visualisation's interface: the CRC-32 of its variables' names and types in
	/// the order they were added (names and types compared regardless of case, as IEC names are).
	/// </summary>
	internal class InterfaceChecksumCalculator
	{
		private readonly StringBuilder _sb = new StringBuilder();

		internal void AddVariable(VarInfo vi)
		{
			_sb.Append(vi.name.ToUpperInvariant()).Append(':').Append(vi.type.ToUpperInvariant()).Append('\n');
		}

		/// <summary>
		/// Adds a visualisation parameter as a frame passes it. How it is passed (the kind) is not part of the
		/// checksum, so it matches the one of the visualisation's own interface variables.
		/// </summary>
		internal void AddVariable(string stName, string stType, PELTELOR.ElreVia.Core.LanguageModel.Operator kind)
		{
			AddVariable(VarInfo.Create(stName, stType));
		}

		internal long CalculateChecksum()
		{
			Crc32 crc = new Crc32();
			crc.Update(Encoding.UTF8.GetBytes(_sb.ToString()));
			return crc.Value;
		}
	}
}
