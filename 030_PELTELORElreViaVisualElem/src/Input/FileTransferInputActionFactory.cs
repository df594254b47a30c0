/*
 * Registers the file-transfer input action with the editor: its name, description, icon, editing
 * control and a fresh action instance. Availability depends only on the profile-version flag
 * GE_V35_11. Compatibility is decided by asking a throwaway FileTransferInputAction whether the
 * configured actions already hold one. For project comparison it yields one category node per
 * setting, each with a child node whose delegate writes a value back into an action.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.ProjectCompare;

namespace PELTELOR.ElreVia.VisualElem.Input
{
    [TypeGuid("{81474D03-235C-4EC9-B9D9-4033877271A0}")]
    public class FileTransferInputActionFactory : IInputActionFactory3, IInputActionFactoryProvidingDiffGeneric
    {
        /// <summary>
        /// An empty category.
        /// </summary>
        public string Category
        {
            get { return string.Empty; }
        }

        public string Description
        {
            get { return Strings.FileTransferInput_Description; }
        }

        /// <summary>
        /// Reuses the small icon, so both sizes show the same image.
        /// </summary>
        public Icon LargeIcon
        {
            get { return SmallIcon; }
        }

        public string Name
        {
            get { return Strings.FileTransferInput_Name; }
        }

        /// <summary>
        /// Loads the embedded icon through the resource manager on every read instead of caching
        /// it.
        /// </summary>
        public Icon SmallIcon
        {
            get { return APEnvironment.Engine.ResourceManager.GetIcon(GetType(), "PELTELOR.ElreVia.VisualElem.Resources.ExecuteSmall.ico"); }
        }

        public Control CreateControl()
        {
            return new FileTransferInputActionControl();
        }

        public IInputAction CreateInputAction()
        {
            return new FileTransferInputAction();
        }

        public bool IsAvailable(IVisualElem elem, string stEvent)
        {
            return VisualizationProfileVersions.GE_V35_11;
        }

        public Type GetActionType() 
        {
            return typeof(FileTransferInputAction);
        }

        /// <summary>
        /// Ignores the condition and applies the same version check as the two-argument overload.
        /// </summary>
        public bool IsAvailable(IVisualElem elem, InputActionCondition condition, string stEvent)
        {
            return IsAvailable(elem, stEvent);
        }

        /// <summary>
        /// A new instance is never among the configured actions, so any FileTransferInputAction
        /// already present makes this false. The result is also false when a returned Severity is
        /// at or below Error in that enum's order.
        /// </summary>
        public bool IsCompatibleWith(IEnumerable<IInputAction> configuredInputActions)
        {
            FileTransferInputAction action = new FileTransferInputAction();
            IInputActionConsistencyCheckResult result = action.CheckConsistencyWithOtherActions(configuredInputActions, 0, 0);
            if (result != null && result.Severity <= Severity.Error)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// This is an iterator, so the argument checks below run on the first MoveNext, not when
        /// the method is called.
        /// </summary>
        public IEnumerable<IDiffGenericNode> ProvideDiffNodes(IDiffGenericContentProviderBase provider, IDiffGenericSnippetContext ctx,
            IInputAction action)
        {
            if (provider == null)
            {
                throw new ArgumentNullException("provider");
            }
            var inpProv = provider as InputActionsDiffSnippetProviderBase;
            if (inpProv == null)
            {
                throw new InvalidOperationException("Instance of InputActionsDiffSnippetProviderBase necessary");
            }
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }
            var t = action as FileTransferInputAction;
            if (t == null)
            {
                throw new InvalidOperationException("Instance of ToggleVarInputAction expected");
            }
            
            // The seven categories come out in a fixed order: direction, type, object name,
            // control flags, active variable, successful variable, error code variable. Each child
            // holds the current value and a setter that casts the target back to
            // FileTransferInputAction.
            var transferDir = new InputActionCategoryNode(inpProv, Strings.FileTransferDirection);
            transferDir.AddChild(new InputActionSimpleValueAssignmentNode(inpProv, ctx, t.TransferDirection,
                (IInputAction actToModify, object value) => ((FileTransferInputAction)actToModify).TransferDirection = (TransferDirection)value));
            yield return transferDir;

            var transferType = new InputActionCategoryNode(inpProv, Strings.FileTransferType);
            transferType.AddChild(new InputActionSimpleValueAssignmentNode(inpProv, ctx, t.TransferType,
                (IInputAction actToModify, object value) => ((FileTransferInputAction)actToModify).TransferType = (TransferType)value));
            yield return transferType;

            // The label is chosen from the compared action's TransferType at the moment this node
            // is yielded.
            var plcObjName = new InputActionCategoryNode(inpProv, 
                t.TransferType == TransferType.File ? Strings.FileTransferPlcObjName_File : Strings.FileTransferPlcObjName_Streaming);
            plcObjName.AddChild(new InputActionSimpleValueAssignmentNode(inpProv, ctx, t.PlcObjectName,
                (IInputAction actToModify, object value) => ((FileTransferInputAction)actToModify).PlcObjectName = (string)value));
            yield return plcObjName;

            var ctrlFlags = new InputActionCategoryNode(inpProv, Strings.FileTransferControlFlags_Name);
            ctrlFlags.AddChild(new InputActionSimpleValueAssignmentNode(inpProv, ctx, t.ControlFlags,
                (IInputAction actToModify, object value) => ((FileTransferInputAction)actToModify).ControlFlags = (string)value));
            yield return ctrlFlags;


            var transferActiveVar = new InputActionCategoryNode(inpProv, Strings.FileTransferActiveVar);
            transferActiveVar.AddChild(new InputActionSimpleValueAssignmentNode(inpProv, ctx, t.TransferActiveVar,
                (IInputAction actToModify, object value) => ((FileTransferInputAction)actToModify).TransferActiveVar = (string)value));
            yield return transferActiveVar;

            var transferSuccessVar = new InputActionCategoryNode(inpProv, Strings.FileTransferSuccessfulVar);
            transferSuccessVar.AddChild(new InputActionSimpleValueAssignmentNode(inpProv, ctx, t.TransferSuccessfulVar,
                (IInputAction actToModify, object value) => ((FileTransferInputAction)actToModify).TransferSuccessfulVar = (string)value));
            yield return transferSuccessVar;

            var errorCodeVar = new InputActionCategoryNode(inpProv, Strings.FileTransferErrorCodeVar);
            errorCodeVar.AddChild(new InputActionSimpleValueAssignmentNode(inpProv, ctx, t.ErrorCodeVar,
                (IInputAction actToModify, object value) => ((FileTransferInputAction)actToModify).ErrorCodeVar = (string)value));
            yield return errorCodeVar;
        }
    }
}
