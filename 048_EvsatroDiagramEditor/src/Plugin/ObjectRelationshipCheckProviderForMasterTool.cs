using _3S.ElreVia.ApplicationObject;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DataSourceObject;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.PlcLogicObject;
using _3S.ElreVia.Redundancy;
using _3S.ElreVia.VisualObject;
using CodeBase;
using CodeBase.Extensions;
using System;
using System.Linq;
using Evsatro.DiagramEditor.Plugin.Visualization;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;

namespace Evsatro.DiagramEditor.Plugin
{
    /// <summary>
    /// Provider for checking the objects and parent acceptance.
    /// </summary>
    [TypeGuid("{4d328d8a-1bb8-41f0-835c-fde7b7e16de3}")]
    public class ObjectRelationshipCheckProviderForMasterTool : IObjectRelationshipCheckProvider
    {
        public void CheckParentObjectAcceptance(int projectHandle, IObject obj, IObject parentObject, out bool handled, out bool acceptable)
        {
            CheckParentObjectAcceptance(projectHandle, obj.GetType(), null, parentObject, -1, out handled, out acceptable);
        }

        public void CheckParentObjectAcceptance(int projectHandle, Type childObjectType, Type[] embeddedChildObjectTypes, IObject parentObject, int index, out bool handled, out bool acceptable)
        {
            // Busines rule: The master tool should not allow creation of a second application available under a logic for localized builds.
            // Note that while this stips us of the ability to debug we will retain an enviornment where a user can pass a project localized using the master tool back to a dev and he will
            // be able to recompile and understand what they are seeing on the screen.
            if (parentObject is IPlcLogicObject && typeof(IApplicationObject).IsAssignableFrom(childObjectType))
            {
                // A second application under a PLC logic is rejected only when one already exists
                // among the logic's direct children.
                if (_3S.ElreVia.Core.SystemInstances.ObjectMgr.GetAllObjectsAsStub<IApplicationObject>(projectHandle, parentObject.MetaObject.SubObjectGuids).Any())
                {
                    handled = true;
                    acceptable = false;
                    return;
                }
            }
            // this is a defensive brick, and is not expected to be called. If we ever allow other types of resources in the Logic Object then we will want to revisit.
            else if ((parentObject is IApplicationObject)
                && typeof(IApplicationObject).IsAssignableFrom(childObjectType))
            {
                handled = true;
                acceptable = false;
                return;
            }

            // Unhandled lets other providers or the default rules decide; acceptable is ignored
            // when handled is false.
            handled = false;
            acceptable = false;
        }

        public void CheckRelationships(IObject obj, IObject parentObject, IObject[] childObjects, out bool handled, out int result)
        {
            handled = false;
            result = 0;
        }
    }

    /// <summary>
    /// Provider for checking the objects and parent acceptance based on project handle.
    /// </summary>
    [TypeGuid("{f4b35e78-de05-4eb3-99e9-2f45436cc692}")]
    public class ObjectRelationshipCheckProviderForNexto : IObjectRelationshipCheckProvider
    {
        /// <summary>
        /// This must match the TypeGuid of the PID object type; it is blocked only in projects with
        /// a PLC device that is not a Nexto.
        /// </summary>
        private static readonly Guid PidObjectGuid = Guid.Parse("{afce5171-c5f3-4a96-b658-02adc694cc61}");

        /// <summary>
        /// The types that will never be added.
        /// </summary>
        private static readonly System.Collections.Generic.IReadOnlyCollection<System.Type> NeverAdd = new[]
        {
            typeof(IDataServerObject),

            typeof(IHMIVisualizationObject),
            typeof(ITargetVisualizationObject),
            typeof(IRemoteTargetVisualizationObject)
        };

        /// <summary>
        /// The types of child objects that only can be added when we are importing safety project.
        /// </summary>
        private static readonly System.Collections.Generic.IReadOnlyCollection<System.Type> OnlyImportingSafety = new[]
        {
            typeof(ILogicalObject),
            typeof(ILogicalGVLObject)
        };

        /// <summary>
        /// The types of child objects that only can be added in wizard.
        /// </summary>
        private static readonly System.Collections.Generic.IReadOnlyCollection<System.Type> OnlyWizard = new Type[0];

        /// <summary>
        /// The types of child objects that only can be added if visualization is allowed.
        /// </summary>
        private static readonly System.Collections.Generic.IReadOnlyCollection<System.Type> OnlyVisuEnable = new[] 
        {
            typeof(IWebVisualizationObject) 
        };

        public void CheckParentObjectAcceptance(int projectHandle, IObject obj, IObject parentObject, out bool handled, out bool acceptable)
        {
            CheckParentObjectAcceptance(projectHandle, obj.GetType(), null, parentObject, -1, out handled, out acceptable);
        }

        public void CheckParentObjectAcceptance(int projectHandle, Type childObjectType, Type[] embeddedChildObjectTypes, IObject parentObject, int index, out bool handled, out bool acceptable)
        {
            // When no import manager exists, the project is treated as not importing safety.
            bool IsImportingSafetyProject() => AP.ObjectImportedManager?.IsImportingSafetyProject ?? false;

            handled = false;
            acceptable = false;

            if (CoDeSysDeviceHelper.HasNextoPlcDevice(projectHandle))
            {
                // Business rule:
                // We should not allow any logical devices (including the PLC Logic), to be parents of any DUT, GVL, POU or Visualization 
                // except during wizard mode when we are auto-generating a program for a well-known product, such as a power supply with a web server.  
                // the immediate project root can serve as the parent for any POUs, and other code objects, and for Visualization.
                if (IsProjectParent(parentObject) && !BehavioralHooks.Singleton.IsWizard)
                {
                    handled = true;
                    acceptable = false;
                    return;
                }

                // Redundancy objects are only allowed outside wizard mode when the project is
                // already redundant.
                if (ObjectIs<IRedundancyObject>() && !BehavioralHooks.Singleton.IsWizard && !RedundancyHelper.IsRedundant(projectHandle))
                {
                    handled = true;
                    acceptable = false;
                    return;
                }

                // OnlyWizard is empty, so this check currently never rejects anything.
                if (IsAnyOfTypes(OnlyWizard) && !BehavioralHooks.Singleton.IsWizard)
                {
                    handled = true;
                    acceptable = false;
                    return;
                }

                if (IsAnyOfTypes(NeverAdd))
                {
                    handled = true;
                    acceptable = false;
                    return;
                }

                if (IsAnyOfTypes(OnlyImportingSafety) && !IsImportingSafetyProject())
                {
                    handled = true;
                    acceptable = false;
                    return;
                }

                if (IsAnyOfTypes(OnlyVisuEnable) && !IsVisuEnable())
                {
                    handled = true;
                    acceptable = false;
                    return;
                }
            }
            else
            {
                if (CodeBase.DeviceHelper.HasPlcDevice(projectHandle))
                {
                    if (TypeGuidAttribute.FromType(childObjectType).Guid == PidObjectGuid)
                    {
                        handled = true;
                        acceptable = false;
                        return;
                    }
                }
            }

            // Local functions.
            bool IsProjectParent(IObject parent)
            {
                // A device with no parent GUID is the top device of the project tree.
                return parent is IDeviceObject && parent.MetaObject.ParentObjectGuid == Guid.Empty;
            }

            bool ObjectIs<T>()
            {
                return typeof(T).IsAssignableFrom(childObjectType);
            }

            bool IsAnyOfTypes(System.Collections.Generic.IEnumerable<System.Type> types)
            {
                foreach (var t in types)
                {
                    if (t.IsAssignableFrom(childObjectType))
                    {
                        return true;
                    }
                }
                return false;
            }

            bool IsVisuEnable()
            {
                return VisuProjectVerifier.IsVisualizationEnabled(projectHandle);
            }
        }

        public void CheckRelationships(IObject obj, IObject parentObject, IObject[] childObjects, out bool handled, out int result)
        {
            handled = false;
            result = 0;
        }
    }
}
