using System;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualEditor
{
    /// <summary>
    /// Written from its callers (the editor's frame selection, and the element creation from a visualization's toolbox
    /// item, which assigns through its FrameInfoWrapper): sets the visualizations a frame element shows. Undoable: undo
    /// gives the frame the visualizations it showed before. The element is kept by its id and looked up again on each
    /// undo and redo, because the object is reopened for modification in between.
    /// </summary>
    internal class ChangeFrameReferencesAction : IUndoableAction
    {
        private readonly VisualEditor _editor;
        private readonly int _nElemId;
        private readonly IVisualFrameReference[] _references;
        private string[] _oldVisualizations;

        internal ChangeFrameReferencesAction(VisualEditor editor, int nElemId, IVisualFrameReference[] references)
        {
            if (editor == null)
                throw new ArgumentNullException("editor");
            _editor = editor;
            _nElemId = nElemId;
            _references = references ?? new IVisualFrameReference[0];
        }

        public string Description
        {
            get { return string.Empty; }
        }

        public object Redo()
        {
            FrameInfoWrapper wrapper = FrameInfoWrapper.CreateFrameInfoWrapperr(FrameInformation());
            if (wrapper == null)
                return null;
            if (_oldVisualizations == null)
                _oldVisualizations = wrapper.Visualizations;
            wrapper.Assign(_references, _editor.ProjectHandle, Utilities.GetApplicationGuid(_editor.ProjectHandle, _editor.ObjectGuid));
            return null;
        }

        public object Undo()
        {
            FrameInfoWrapper wrapper = FrameInfoWrapper.CreateFrameInfoWrapperr(FrameInformation());
            if (wrapper != null && _oldVisualizations != null)
                wrapper.Visualizations = _oldVisualizations;
            return null;
        }

        private IVisualFrameInfo FrameInformation()
        {
            _editor.GetObjectToModify();
            IVisualElem elem = _editor.FindElementById(_nElemId);
            return elem == null ? null : elem.FrameInformation;
        }

        /// <summary>Writes the references of a frame into its frame information, as the paths of the visualizations.</summary>
        internal class FrameInfoWrapper
        {
            private readonly IVisualFrameInfo _frameInfo;

            private FrameInfoWrapper(IVisualFrameInfo frameInfo)
            {
                _frameInfo = frameInfo;
            }

            /// <summary>The wrapper of the frame information; null where there is none (the element is no frame).</summary>
            internal static FrameInfoWrapper CreateFrameInfoWrapperr(IVisualFrameInfo frameInfo)
            {
                return frameInfo == null ? null : new FrameInfoWrapper(frameInfo);
            }

            internal string[] Visualizations
            {
                get { return _frameInfo.ContainedVisualizations ?? new string[0]; }
                set { _frameInfo.ContainedVisualizations = value; }
            }

            /// <summary>The frame shows the referenced visualizations, in their order; the paths are kept as the
            /// references give them (relative to the application the frame's visualization stands in).</summary>
            internal void Assign(IVisualFrameReference[] references, int nProjectHandle, Guid gdApplication)
            {
                string[] visualizations = new string[references.Length];
                for (int i = 0; i < references.Length; i++)
                    visualizations[i] = references[i].ReferencedVisualization;
                _frameInfo.ContainedVisualizations = visualizations;
            }
        }
    }
}
