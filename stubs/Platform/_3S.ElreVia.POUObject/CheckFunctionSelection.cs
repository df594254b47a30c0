// Stand-in for the host platform: which check function a check-function unit is; callers only pass it on.
namespace _3S.ElreVia.POUObject
{
    public enum CheckFunctionSelection
    {
        None
    }
}
