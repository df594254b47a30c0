/*
 * Finds or opens the diagram editor for a project's Nexto target. OpenDiagramEditorIfNeeded takes
 * the project's active application and returns null unless it has both a target device and a bus
 * device. It then reuses an editor view already open for that target, and otherwise opens one
 * through the engine frame with the diagram editor factory.
 */
using CodeBase.Guids;
using CodeBase.Helper;
using CodeObject;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;

namespace Evsatro.DiagramEditor
{
    [TypeGuid("{27612658-C00C-476A-BC92-4A3E3D90D611}")]
    class DiagramEditorService : IDiagramEditorService
    {
        public IDiagramEditorWrapper FindDiagramEditorViewFrom(IMetaObjectStub referenceStub)
        {
            return EditorViewHelper.
                FindEditorView<IDiagramEditorWrapper>(Finder.GetPlcDeviceFrom(referenceStub));
        }

        public IDiagramEditorWrapper OpenDiagramEditorIfNeeded(int projectHandle)
        {
            var activeApplication = Finder.GetActiveApplication(projectHandle);

            var nextoTarget = AP.NextoSystem.GetTargetDeviceFrom(activeApplication);
            if (nextoTarget == null)
            {
                return null;
            }
            else if (AP.NextoSystem.GetBusDeviceFrom(activeApplication) == null)
            {
                return null;
            }
            else
            {
                var existingView = AP.Deps.DiagramEditorService.FindDiagramEditorViewFrom(nextoTarget);
                if (existingView != null)
                {
                    return existingView;
                }
                else
                {
                    // The as cast turns a view of another type into null, and callers cannot tell
                    // that apart from the null returned above when a device is missing.
                    return AP.Deps.Engine.Frame.OpenEditorView(nextoTarget, ObjectGuids.DiagramEditorFactoryGuid, null) as IDiagramEditorWrapper;
                }
            }
        }
    }
}
