/*
 * Answers two questions about one visualization meta object: whether it may be instantiated, and
 * whether it is active on a target client of its visualization manager. IsInstantiatable rejects
 * dialogs and objects whose interface variables fail the ContainsInputVariables test.
 * IsVisualizationInstantiatedOnTarget goes from the object's parent to its visual manager, takes
 * the first client that requires a downloaded visualization, and looks for the object among that
 * client's active visualizations.
 */
namespace PELTELOR.ElreVia.VisualEditor
{
    using System;
    using System.Diagnostics;
    using PELTELOR.ElreVia.Core.Objects;
    using PELTELOR.ElreVia.VisualObject;
    using Operator = PELTELOR.ElreVia.Core.LanguageModel.Operator;

    internal class VisualizationInstantiationHelper
    {
        private IMetaObject _mo;

        public VisualizationInstantiationHelper(IMetaObject mo)
        {
            Debug.Assert(mo != null);
            _mo = mo;
        }

        private bool IsDialog()
        {
            Debug.Assert(_mo != null);
            // An object without a visual property does not count as a dialog; one with any usage
            // type other than Visualization does.
            IVisualProperty visualProperty = _mo.GetProperty(Guids.VisualPropertyGuid) as IVisualProperty;
            if (visualProperty == null)
                return false;

            return visualProperty.UsageType != VisualUsageType.Visualization; 
        }

        public bool IsInstantiatable()
        {
            if (this.IsDialog())
                return false;

            if (this.ContainsInputVariables())
                return false;

            return true;
        }

        private bool ContainsInputVariables()
        {
            Debug.Assert(_mo != null);

            IVisualInterfaceService visualInterface = APEnvironment.CreateVisualInterfaceService();
            visualInterface.Initialize((IVisualObject)_mo.Object);
            IVisualInterfaceVariable[] visualInterfaceVariables = visualInterface.GetVariables(GetVariablesRequest.ForInputDefinition);
            Debug.Assert(visualInterfaceVariables != null);

            // The flag starts true and is cleared by the first variable whose type is not InOut.
            // The method therefore returns true as soon as one such variable exists, and false for
            // an empty list or a list of only InOut variables.
            bool containsInputVariables = true;
            foreach (var visualInterfaceVariable in visualInterfaceVariables)
            {
                if (visualInterfaceVariable.VariableType != Operator.InOut)
                {
                    containsInputVariables = false;
                    break;
                }
            }

            return !containsInputVariables;
        }

        public bool IsVisualizationInstantiatedOnTarget()
        {
            Debug.Assert(_mo != null);

            // don't display the checkbox (return true) for debug bit stream version before 3.4 (target side)
            if (CompilerVersions.LT_V34)
                return true;
            
            // Without a parent no visual manager can be found, so the object counts as not
            // instantiated.
            if (_mo.ParentObjectGuid == Guid.Empty)
                return false;

            Guid gdVisuManager = Utilities.FindVisualManager(_mo.ProjectHandle, _mo.ParentObjectGuid);
            if (gdVisuManager == Guid.Empty)
                return false;

            IVisualManagerObject3 vm3 = APEnvironment.ObjectMgr.GetObjectToRead(_mo.ProjectHandle, gdVisuManager).Object as IVisualManagerObject3;
            // A manager that is not IVisualManagerObject3 offers no instantiation storage to
            // check, and the result is then true, as in the old-version case.
            if (vm3 == null)
                return true;

            IVisualizationClientInstantiation vci = APEnvironment.CreateVisualizationInstantiation();
            vci.Initialize(_mo.ProjectHandle, gdVisuManager);
            IVisualizationClientInstantiationInformation vcii = vci.GetInstantiationInformation(vm3.VisualizationInstantiationStorage);

            // Only the first client found is checked; if none requires a downloaded visualization,
            // the result is false.
            IMetaObjectStub target = FindFirstTargetClient(gdVisuManager);
            if (target == null)
                return false;

            foreach (IVisualObjectId visualizationId in vcii.GetActiveVisualizationsForClient(target.ProjectHandle, target.ObjectGuid))
            {
                // A match needs both the project handle and the object GUID to equal those of the
                // meta object.
                if (visualizationId.ProjectHandle == _mo.ProjectHandle && _mo.ObjectGuid == visualizationId.VisualObject)
                    return true;
            }

            return false;
        }

        private IMetaObjectStub FindFirstTargetClient(Guid gdVisuManager)
        {
            IMetaObjectStub visuManager = APEnvironment.ObjectMgr.GetMetaObjectStub(_mo.ProjectHandle, gdVisuManager);
            foreach (var gd in visuManager.SubObjectGuids)
            {
                IMetaObjectStub client = APEnvironment.ObjectMgr.GetMetaObjectStub(_mo.ProjectHandle, gd);
                // The type is checked on the stub first, so only client objects are loaded for
                // reading.
                if (typeof(IVisualizationClientObject).IsAssignableFrom(client.ObjectType))
                {
                    if (((IVisualizationClientObject)APEnvironment.ObjectMgr.GetObjectToRead(client.ProjectHandle, client.ObjectGuid).Object).RequiresDownloadedVisualization)
                        return client;
                }
            }

            return null;
        }
    }
}
