// Stand-in for the host platform: the answer a message service prompt gives back.
namespace _3S.ElreVia.Core
{
    public enum PromptResult
    {
        OK,
        Cancel,
        Yes,
        No
    }
}
