/*
 * Regenerates the special-variables GVL and program for the PLC. All open editors are saved first,
 * so pending edits reach the objects before the GVL and then the POU are rewritten from the PLC
 * device stub found through the editor finder.
 */
using CdsObjectsHelper.Editors;
using CommunityToolkit.Diagnostics;

namespace Evsatro.DiagramEditor.Specials.SpecialVariables.Actions
{
    public class UpdateSpecialVariables : IUpdateSpecialVariables
    {
        private readonly IEditorFinder editorFinder;

        public UpdateSpecialVariables(IEditorFinder editorFinder)
        {
            Guard.IsNotNull(editorFinder, nameof(editorFinder));
            this.editorFinder = editorFinder;
        }

        public void Execute(bool isRedundant)
        {
            editorFinder.Editors.SaveAllEditors(true);

            var plcDeviceStub = editorFinder.Finder.PlcDeviceStub;

            SpecialVariablesGvl.Update(plcDeviceStub, isRedundant);
            SpecialVariablesPou.Update(plcDeviceStub, isRedundant);
        }
    }
}
