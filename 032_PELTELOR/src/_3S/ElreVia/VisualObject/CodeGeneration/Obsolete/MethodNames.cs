/*
 * Holds one method name constant, InitializeInterface, for code generation.
 */
using System;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration.Obsolete
{
	internal static class MethodNames
    {
		public const string InitializeInterface = @"InitializeInterface";
    }
}
