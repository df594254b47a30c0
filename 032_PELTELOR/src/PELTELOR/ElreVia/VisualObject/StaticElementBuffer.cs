using System.Collections.Generic;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.VisualElemRepository;

namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// Description of StaticElementBuffer.
	/// </summary>
	[TypeGuid("{53ACC612-2285-4EF5-9CE7-9F340B0F399A}")]
	[StorageVersion("3.5.1.0")]
	public class StaticElementBuffer : GenericObject2, IStaticElementBuffer
	{
		#region Member for Serialization
		[StorageVersion("3.5.1.0")]
		[DefaultSerialization("StaticElementBuffer")]
		[DefaultDuplication(DuplicationMethod.Reference)]
		List<byte> _staticElementBuffer;
		[StorageVersion("3.5.1.0")]
		[DefaultSerialization("StaticElementCommandCount")]
		[DefaultDuplication(DuplicationMethod.Reference)]
		int _iCommandCount;
		#endregion
		
		/// <summary>
		/// Creates a new instance of the StaticElementBuffer class
		/// </summary>
		public StaticElementBuffer()
		{
			_staticElementBuffer = new List<byte>();
			_iCommandCount = 0;
		}

		/// <summary>
		/// Adds byte commandsequences in byte-form to internal _staticElementBuffer byte array.
		/// </summary>
		/// <param name="buffer"></param>
		/// <param name="iSize"></param>
		/// <param name="iCommandCount"></param>
		public void AddBuffer(byte[] buffer, int iSize, int iCommandCount)
		{
			// Copies only the first iSize bytes; iSize must not exceed buffer.Length.
			for (int c = 0; c < iSize; c++)
			{
				_staticElementBuffer.Add(buffer[c]);
			}

			_iCommandCount += iCommandCount;
		}

		public byte[] ByteArray
		{
			// Returns a fresh copy each time, so callers cannot change the stored bytes.
			get { return _staticElementBuffer.ToArray(); }
		}
		
		public int CommandCount
		{
			get { return _iCommandCount; }
		}
	}
}
