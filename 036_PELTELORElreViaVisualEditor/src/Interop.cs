namespace PELTELOR.ElreVia.VisualEditor
{
	/// <summary>
	/// The window message and object id of a UI Automation request (written from its caller, the compound visual editor,
	/// which answers the request with its provider).
	/// </summary>
	internal static class Interop
	{
		internal enum WM
		{
			GETOBJECT = 0x003D
		}

		internal enum OBJID
		{
			UIAROOT = -25
		}
	}
}
