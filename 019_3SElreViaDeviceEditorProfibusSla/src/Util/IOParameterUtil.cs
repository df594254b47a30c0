using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.DeviceObject;

namespace _3S.ElreVia.DeviceEditorProfibusSlave.Util
{
	/// <summary>
	/// Keeps the I/O assembly of a connector: one channel parameter per byte of a direction.
	/// </summary>
	static class IOParameterUtil
	{
		/// <summary>First parameter id of the input (read) and output (write) channels.</summary>
		internal const long InputChannelBaseId = 4096;
		internal const long OutputChannelBaseId = 8192;

		/// <summary>
		/// Makes the parameter set hold exactly nCount channel parameters of the channel type:
		/// missing ones are added after the last one as name prefix plus index (IB0, IB1, ...) of
		/// the given type, the ones past nCount are removed.
		/// </summary>
		internal static void AdjustIOAssemblySize(IParameterSet2 ps2, int nCount, ChannelType channelType, string stType, string stNamePrefix)
		{
			List<IParameter> channels = ps2.Cast<IParameter>().Where(p => p.ChannelType == channelType).OrderBy(p => p.Id).ToList();
			for (int i = channels.Count - 1; i >= nCount; i--)
				ps2.RemoveParameter(channels[i].Id);
			long nextId = channels.Count > 0 ? channels[channels.Count - 1].Id + 1
				: (channelType == ChannelType.Read ? InputChannelBaseId : OutputChannelBaseId);
			for (int i = channels.Count; i < nCount; i++)
				ps2.AddParameter(nextId++, stNamePrefix + i, AccessRight.Read, AccessRight.Read, channelType, stType);
		}
	}
}
