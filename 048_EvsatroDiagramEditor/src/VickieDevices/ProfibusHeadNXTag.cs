/*
 * NX tag subclass that lists INextoVickieTag again, so interface calls get the new Name, while a
 * NextoNXTag-typed reference still sees "NX Serie".
 */
using _3S.ElreVia.Core.Components;
using NextoVickie;
using NextoSystem;
using NextoSet;

namespace Evsatro.DiagramEditor.VickieDevices
{
	[TypeGuid("{3E25B013-8196-4426-B787-DD1199145666}")]
	public class ProfibusHeadNXTag : NextoNXTag, INextoVickieTag, INextoSystemTag, INextoTag
	{
		public new string Name => "NX Profibus Head Serie";
	}
}
