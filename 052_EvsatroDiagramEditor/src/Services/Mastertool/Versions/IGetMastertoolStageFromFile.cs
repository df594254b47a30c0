/*
 * Maps a Version to a stage string through a single Execute call.
 */
namespace Evsatro.DiagramEditor.Services.Mastertool.Versions
{
    using System;

    public interface IGetMastertoolStageFromFile
    {
        string Execute(Version version);
    }
}
