// Stand-in for the host platform: told of warnings and of a cancel while objects are written to an archive.
namespace _3S.ElreVia.ObjectCommands
{
    public interface IArchiveReporter
    {
        void Cancel(string message);

        void Warn(string message);
    }
}
