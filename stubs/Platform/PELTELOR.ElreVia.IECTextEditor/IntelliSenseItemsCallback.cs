// Stand-in for the host platform: the IEC text editor asks its owner by this callback for the items its input help
// lists at an access path.
namespace PELTELOR.ElreVia.IECTextEditor
{
    public delegate void IntelliSenseItemsCallback(string stAccessPath, out System.Drawing.Icon[] icons, out string[] texts, out string[] descriptions, out bool bIncludeKeywordsIfAppropriate);
}
