/*
 * Rejects certain child objects when they are added under a parent. Static type lists and
 * project-state checks drive the decision. Each Is… predicate describes a case that forbids the
 * child. The first predicate that matches sets handled to true and leaves acceptable false. If
 * none matches, handled stays false, so this provider makes no decision.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Evsatro.DiagramEditor.Plugin.Interface.Objects;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DataSourceObject;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Redundancy;
using _3S.ElreVia.VisualObject;
using Evsatro.Devices.Configurations.Helpers;

namespace Evsatro.DiagramEditor.Plugin
{
    [TypeGuid("{cfc7c1a0-a250-4dc1-98d0-bf5604380166}")]
    class NextoObjectRelationshipCheckProvider: INextoObjectRelationshipCheckProvider
    {
        public void CheckParentObjectAcceptance(int projectHandle, Type childObjectType, Type[] embeddedChildObjectTypes,
            IObject parentObject, int index, out bool handled, out bool acceptable)
        {
            handled = false;
            acceptable = false;
            // Every branch yields the same outcome, so the order decides only which checks get
            // evaluated before returning.
            if (IsExporting(projectHandle, childObjectType, parentObject)) { handled = true; return; }
            if (IsRedundancy<IRedundancyObject>(projectHandle, childObjectType)) { handled = true; return; }
            if (IsOnlyWizard(projectHandle, childObjectType)) { handled = true; return; }
            if (IsNeverAdd(projectHandle, childObjectType)) { handled = true; return; }
            if (IsOnlyImportingSafety(projectHandle, childObjectType)) { handled = true; return; }
            if (IsOnlyVisuEnabled(projectHandle, childObjectType)) { handled = true; return; }
        }

        /// <summary>
        /// Children of these types, or of types derived from them, are refused in every project
        /// state.
        /// </summary>
        private static readonly IReadOnlyCollection<Type> NeverAdd = new[]
        {
           typeof(IDataServerObject), 
           typeof(IHMIVisualizationObject), 
           typeof(ITargetVisualizationObject), 
           typeof(IRemoteTargetVisualizationObject)
        };

        /// <summary>
        /// These types are allowed only while a safety project is being imported. A null
        /// ObjectImportedManager counts as not importing.
        /// </summary>
        private static readonly IReadOnlyCollection<Type> OnlyImportingSafety = new[]
        {
           typeof(ILogicalObject),
           typeof(ILogicalGVLObject)
        };

        /// <summary>
        /// The list is empty, so IsOnlyWizard currently never matches.
        /// </summary>
        private static readonly IReadOnlyCollection<Type> OnlyWizard = new Type[]
        {

        };

        /// <summary>
        /// Web visualization children are refused unless visualization is enabled for the project.
        /// </summary>
        private static readonly IReadOnlyCollection<Type> OnlyVisuEnable = new[]
        {
            typeof(IWebVisualizationObject)
        };

        private static bool IsExporting(int projectHandle, Type childObjectType, IObject parentObject)
        {
            if (parentObject == null) return false;
            // Any child under a device object with no parent, that is a top-level device, is
            // refused outside the wizard.
            if (parentObject is IDeviceObject && parentObject.MetaObject.ParentObjectGuid == Guid.Empty
                && BehavioralHooks.Singleton.IsWizard == false)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// IRedundancyObject children, matched by assignability from T, are refused outside the
        /// wizard when the project is not redundant.
        /// </summary>
        private static bool IsRedundancy<T>(int projectHandle, Type childObjectType)
        {
            if (typeof(T).IsAssignableFrom(childObjectType) && BehavioralHooks.Singleton.IsWizard == false)
            {
                if (!RedundancyHelper.IsRedundant(projectHandle))
                {
                    return true;
                }
            }
            return false;
        }

        private static bool IsNeverAdd(int projectHandle, Type childObjectType)
        {
            // IsAssignableFrom also matches derived and implementing types, not just exact types.
            return NeverAdd.Any(type => type.IsAssignableFrom(childObjectType));
        }

        private static bool IsOnlyImportingSafety(int projectHandle, Type childObjectType)
        {
            return OnlyImportingSafety.Any(type => type.IsAssignableFrom(childObjectType))
                   && AP.ObjectImportedManager?.IsImportingSafetyProject != true;
        }

        private static bool IsOnlyWizard(int projectHandle, Type childObjectType)
        {
            return OnlyWizard.Any(type => type.IsAssignableFrom(childObjectType)) && BehavioralHooks.Singleton.IsWizard == false;
        }

        private static bool IsOnlyVisuEnabled(int projectHandle, Type childObjectType)
        {
            return OnlyVisuEnable.Any(type => type.IsAssignableFrom(childObjectType)) && !Visualization.VisuProjectVerifier.IsVisualizationEnabled(projectHandle);
        }
    }
}
