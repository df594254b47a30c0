// Stand-in for the host platform: the joined engine as the visualisation object sees it (IEngine9): lengthy
// operations with their progress, the editors of the frame's views, and a language model made again.
using System;

namespace _3S.ElreVia.Core
{
    internal partial class Engine
    {
        private PELTELOR.ElreVia.Core.Views.EditorManager _peltelorEditorManager;

        PELTELOR.ElreVia.Core.IProgressCallback PELTELOR.ElreVia.Core.IEngine9.StartLengthyOperation()
        {
            return new PELTELOR.ElreVia.Core.ProgressCallback();
        }

        PELTELOR.ElreVia.Core.Views.IEditorManager PELTELOR.ElreVia.Core.IEngine9.EditorManager
        {
            get { return _peltelorEditorManager ?? (_peltelorEditorManager = new PELTELOR.ElreVia.Core.Views.EditorManager(_peltelor.Frame)); }
        }

        /// <summary>The object's language model, taken from it again (an object that provides none has none).</summary>
        void PELTELOR.ElreVia.Core.IEngine9.UpdateLanguageModel(int nProjectHandle, Guid objectGuid)
        {
            PELTELOR.ElreVia.Core.LanguageModel.ILanguageModelProvider provider =
                new PELTELOR.ElreVia.Core.Objects.ObjectManager().GetObjectToRead(nProjectHandle, objectGuid).Object as PELTELOR.ElreVia.Core.LanguageModel.ILanguageModelProvider;
            if (provider != null)
                new PELTELOR.ElreVia.Core.LanguageModel.LanguageModelManager().PutLanguageModel(provider, true);
        }
    }
}
