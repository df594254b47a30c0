// Stand-in for the host platform: asks for the one class that implements the provider's type (a system instance if there is one).
namespace _3S.ElreVia.Core.ComponentModel
{
    public sealed class InjectSingleInstanceAttribute : InjectAttribute
    {
    }
}
