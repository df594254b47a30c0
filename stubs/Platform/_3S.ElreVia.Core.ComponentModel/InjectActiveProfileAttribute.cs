// Stand-in for the host platform: asks for the active profile.
namespace _3S.ElreVia.Core.ComponentModel
{
    public sealed class InjectActiveProfileAttribute : InjectAttribute
    {
    }
}
