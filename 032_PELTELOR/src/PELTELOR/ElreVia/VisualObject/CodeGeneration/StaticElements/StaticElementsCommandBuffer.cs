using System;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.VisualPaintCommands;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration.StaticElements
{
	/// <summary>
	/// The paint commands of a visualisation's static elements (drawn in advance into the static
	/// element buffer) as a command buffer the command reader reads, with the target's byte order.
	/// Written from its caller (the static shapes of the visualisation's code generation).
	/// </summary>
	internal class StaticElementsCommandBuffer : ICommandBuffer
	{
		private readonly IStaticElementBuffer _buffer;
		private readonly ByteOrder _byteOrder;

		internal StaticElementsCommandBuffer(IStaticElementBuffer buffer, ByteOrder byteOrder)
		{
			if (buffer == null)
				throw new ArgumentNullException("buffer");
			_buffer = buffer;
			_byteOrder = byteOrder;
		}

		public byte[] Bytes
		{
			get { return _buffer.ByteArray; }
		}

		public int CommandCount
		{
			get { return _buffer.CommandCount; }
		}

		public ByteOrder ByteOrder
		{
			get { return _byteOrder; }
		}
	}
}
