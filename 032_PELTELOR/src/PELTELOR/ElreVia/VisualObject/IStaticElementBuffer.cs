namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// The paint commands of a visualization's static elements, drawn once in advance
	/// (StaticElementOptimizer fills it; code generation declares its shapes when it holds commands).
	/// </summary>
	public interface IStaticElementBuffer
	{
		int CommandCount { get; }

		/// <summary>The commands' bytes.</summary>
		byte[] ByteArray { get; }

		/// <summary>Adds the first iSize bytes of the buffer, holding iCommandCount commands (the element painter writes them).</summary>
		void AddBuffer(byte[] buffer, int iSize, int iCommandCount);
	}
}
