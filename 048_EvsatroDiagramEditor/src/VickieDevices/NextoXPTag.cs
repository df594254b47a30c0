/*
 * Tag type whose only member is the fixed display name "Compact NX".
 */
using _3S.ElreVia.Core.Components;
using NextoVickie;

namespace Evsatro.DiagramEditor.VickieDevices
{
	[TypeGuid("{6756ff14-ec8e-43d8-bee4-3140b920c9d4}")]
	public class NextoXPTag : INextoVickieTag
	{
		public string Name => "Compact NX";
	}
}
