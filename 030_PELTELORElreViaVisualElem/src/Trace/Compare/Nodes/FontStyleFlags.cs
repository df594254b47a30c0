/*
 * Bit flags for font styles; values combine by OR and Regular is zero.
 */
using System;

namespace PELTELOR.ElreVia.VisualElem.Trace.Compare.Nodes
{
	[Flags]
	internal enum FontStyleFlags : uint
	{
		Regular = 0,
		Italic = 1,
		Bold = 2,
		Underline = 4,
		Strikeout = 8
	}
}
