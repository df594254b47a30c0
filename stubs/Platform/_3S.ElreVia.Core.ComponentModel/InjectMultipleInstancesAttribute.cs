// Stand-in for the host platform: asks for every class that implements the provider's type.
namespace _3S.ElreVia.Core.ComponentModel
{
    public sealed class InjectMultipleInstancesAttribute : InjectAttribute
    {
    }
}
