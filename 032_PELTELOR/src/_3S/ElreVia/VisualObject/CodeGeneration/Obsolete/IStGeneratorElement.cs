/*
 * Element and visitor interfaces: Generate takes an IStGeneratorVisitor, whose visit overloads
 * cover IStStatement, MethodHelper, FbHelper and DeclarationHelper.
 */
using System;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration.Obsolete
{
	public interface IStGeneratorElement
	{
		void Generate(IStGeneratorVisitor visitor);
	}

	public interface IStGeneratorVisitor
	{
		void visit(IStStatement elem);
		void visit(MethodHelper mh);
		void visit(FbHelper fb);
		void visit(DeclarationHelper dh);
	}
}
