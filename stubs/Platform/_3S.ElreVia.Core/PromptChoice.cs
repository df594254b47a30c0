// Stand-in for the host platform: the buttons a message service prompt offers.
namespace _3S.ElreVia.Core
{
    public enum PromptChoice
    {
        OKCancel,
        YesNo,
        YesNoCancel
    }
}
