// Stand-in for the host platform: a command the menu shows with a check mark.
namespace _3S.ElreVia.Core.Commands
{
    public interface IToggleCommand : IStandardCommand
    {
        /// <summary>Whether the command's check mark is on.</summary>
        bool Checked { get; }

        /// <summary>Whether the check mark is shown as a radio button.</summary>
        bool RadioCheck { get; }
    }
}
