/*
 * Tag type whose only member is the fixed display name "NX Serie".
 */
using _3S.ElreVia.Core.Components;
using NextoVickie;

namespace Evsatro.DiagramEditor.VickieDevices
{
	[TypeGuid("{3E25B013-8196-4426-B787-DD11991453BA}")]
	public class NextoNXTag : INextoVickieTag
	{
		public string Name => "NX Serie";
	}
}
