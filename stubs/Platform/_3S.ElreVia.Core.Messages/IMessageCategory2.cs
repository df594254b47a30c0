// Stand-in for the host platform: a message category that says whether a primary project switch clears it.
namespace _3S.ElreVia.Core.Messages
{
    public interface IMessageCategory2 : IMessageCategory
    {
        bool DeleteOnPrimaryProjectSwitch { get; }
    }
}
