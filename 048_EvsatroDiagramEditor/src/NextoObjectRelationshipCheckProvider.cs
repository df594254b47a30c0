/*
 * Decides whether a child object type may be placed under a parent object and reports the answer
 * through the handled and acceptable outputs. It never accepts anything itself: each branch either
 * leaves both flags false, so another provider decides, or sets handled with acceptable false to
 * veto. The checks run in a fixed order and the first that applies returns, so a child of a
 * top-level device outside the wizard never reaches the type-list checks further down. The static
 * type lists are matched by assignability, so derived types of each listed interface are caught
 * too.
 */
using _3S.ElreVia.Core.Objects;
using System;
using System.Collections.Generic;
using System.Linq;
using static Evsatro.DiagramEditor.AP;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.TraceObject;
using _3S.ElreVia.VisualObject;
using Evsatro.Utilities;
using _3S.ElreVia.Redundancy;
using CodeBase;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.DiagramEditor.Visualization;



namespace Evsatro.DiagramEditor
{
    [TypeGuid("{cfc7c1a0-a250-4dc1-98d0-bf5604380166}")]
    internal class NextoObjectRelationshipCheckProvider : Objects.INextoObjectRelationshipCheckProvider
    {
        /// <summary>
        /// Child types rejected under every parent; a child of a top-level device outside the
        /// wizard returns before this list is checked.
        /// </summary>
        private static readonly IReadOnlyCollection<Type> NeverAdd = new Type[]
        {
            typeof(IHMIVisualizationObject),
            typeof(ITargetVisualizationObject),
            typeof(IRemoteTargetVisualizationObject)
        };

        /// <summary>
        /// Child types allowed only while the import manager reports that a safety project is being
        /// imported.
        /// </summary>
        private static readonly IReadOnlyCollection<Type> OnlyImportingSafety = new Type[]
        {
            typeof(ILogicalObject),
            typeof(ILogicalGVLObject)
        };

        /// <summary>
        /// Empty, so Contains on it returns false and the wizard-only check never rejects anything.
        /// </summary>
        private static readonly IReadOnlyCollection<Type> OnlyWizard = new Type[]
        {
        };

        private static readonly IReadOnlyCollection<Type> OnlyVisuEnable = new Type[]
        {
            typeof(IWebVisualizationObject)
        };

        public void CheckParentObjectAcceptance(
            int projectHandle,
            Type childObjectType,
            Type[] embeddedChildObjectTypes,
            IObject parentObject,
            int index,
            out bool handled,
            out bool acceptable)
        {
            // A top-level device is a device object whose meta object has Guid.Empty as its
            // parent, meaning it sits directly under the project.
            bool IsParentPlcDevice() => parentObject is IDeviceObject && parentObject.MetaObject.ParentObjectGuid == Guid.Empty;

            bool Contains(IEnumerable<Type> types) => types.Any(type => type.IsAssignableFrom(childObjectType));
            
            bool IsVisuEnabled() => VisuProjectVerifier.IsVisualizationEnabled(projectHandle);

            // A missing import manager counts as not importing, which makes the safety-only types
            // rejected.
            bool IsImportingSafetyProject() => AP.ObjectImportedManager?.IsImportingSafetyProject ?? false;
            
            // The defaults mean "not decided", which lets the caller move on to the next provider.
            handled = false;
            acceptable = false;

            // Under a top-level device outside the wizard, only traces (when the option allows
            // it), devices, or any child when multiple target devices are allowed stay undecided;
            // for example a POU type with both options off is vetoed.
            if (IsParentPlcDevice() && !BehavioralHooks.Singleton.IsWizard)
            {
                if (Is<ITraceObject>(childObjectType) && ConfigurationOptions.AllowAddDeviceTrace.Value)
                {
                    return;
                }

                if (Is<IDeviceObject>(childObjectType))
                {
                    return;
                }

                if (ConfigurationOptions.AllowMultipleTargetDevices.Value)
                {
                    return;
                }

                handled = true;
                acceptable = false;
                return;
            }

            // Redundancy objects are vetoed outside the wizard unless the project is already
            // redundant.
            if (Is<IRedundancyObject>(childObjectType) && !BehavioralHooks.Singleton.IsWizard && !RedundancyHelper.IsRedundant(projectHandle))
            {
                handled = true;
                acceptable = false;
                return;
            }
            
            if (Contains(OnlyWizard) && !BehavioralHooks.Singleton.IsWizard)
            {
                handled = true;
                acceptable = false;
                return;
            }

            if (Contains(NeverAdd))
            {
                handled = true;
                acceptable = false;
                return;
            }

            if (Contains(OnlyImportingSafety) && !IsImportingSafetyProject())
            {
                handled = true;
                acceptable = false;
                return;
            }

            if (Contains(OnlyVisuEnable) && !IsVisuEnabled())
            {
                handled = true;
                acceptable = false;
                return;
            }
        }

        /// <summary>
        /// True when the child type is T itself or derives from or implements it.
        /// </summary>
        private bool Is<T>(Type childObjectType)
        {
            return typeof(T).IsAssignableFrom(childObjectType);
        }
    }
}
