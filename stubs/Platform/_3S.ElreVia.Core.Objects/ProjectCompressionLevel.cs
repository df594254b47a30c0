// Stand-in for the host platform: how strongly a project file is compressed.
namespace _3S.ElreVia.Core.Objects
{
    public enum ProjectCompressionLevel
    {
        Least,
        Medium,
        Most
    }
}
