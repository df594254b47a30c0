/*
 * Kind of data type: none, enumeration or structure.
 */
namespace PELTELOR.ElreVia.VisualElem.XYChart
{
	public enum EXYTypes
	{
		None,
		Enum,
		Struct
	}
}
