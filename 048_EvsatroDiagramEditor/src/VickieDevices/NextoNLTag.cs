/*
 * Tag type whose only member is the fixed display name "Data Logger".
 */
using _3S.ElreVia.Core.Components;
using NextoVickie;

namespace Evsatro.DiagramEditor.VickieDevices
{
	[TypeGuid("{d1ecf51e-35e2-48f6-ae79-aa54abe6abb1}")]
	public class NextoNLTag : INextoVickieTag
	{
		public string Name => "Data Logger";
	}
}
