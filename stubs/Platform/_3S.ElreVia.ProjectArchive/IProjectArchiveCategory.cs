// Stand-in for the host platform: a plug-in's category of items the project archive carries
// (saved into the archive by id, extracted beside the project), and the handler an extraction
// reports to.
using System.Collections.Generic;
using System.IO;

namespace _3S.ElreVia.ProjectArchive
{
    public interface IExtractProjectArchiveNotifyHandler
    {
    }

    public interface IProjectArchiveCategory
    {
        string Name { get; }

        string Description { get; }

        bool SelectByDefault { get; }

        IEnumerable<string> GetArchiveItemIds(int projectHandle);

        string GetArchiveItemDisplayName(string stArchiveItemId);

        void SaveArchiveItem(int nProjectHandle, string stArchiveItemId, Stream stream);

        bool ExtractArchiveItem(string stProjectFilePath, string stArchiveItemId, Stream stream, IExtractProjectArchiveNotifyHandler notifyHandler);

        void FinishArchiveItems(string stProjectFilePath, string[] stArchiveItemIds);
    }
}
