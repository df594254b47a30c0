/*
 * A generator element that also returns its local variables as VarInfo items and its own text from
 * GenerateST.
 */
using System;
using System.Collections.Generic;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration.Obsolete
{
	public interface IStStatement : IStGeneratorElement
	{
		System.Collections.Generic.IEnumerable<VarInfo> GetLocalVars();
		string GenerateST();
	}
}
