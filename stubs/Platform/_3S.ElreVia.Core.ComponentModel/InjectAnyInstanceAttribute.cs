// Stand-in for the host platform: asks for any class implementing the provider's type, chosen by type GUID when created.
namespace _3S.ElreVia.Core.ComponentModel
{
    public sealed class InjectAnyInstanceAttribute : InjectAttribute
    {
    }
}
