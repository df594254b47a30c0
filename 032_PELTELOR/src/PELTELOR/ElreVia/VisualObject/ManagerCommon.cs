using System;
using System.Diagnostics;
using PELTELOR.ElreVia.ApplicationObject;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// Helper class common to VisualManagerObject and VisuManagerObject
    /// </summary>
    internal abstract class ManagerCommon
    {
        /// <summary>
        ///  Param childObjectType : Class which tries to become a child of VisualManagerObject or VisuManagerObject
        /// </summary>
        public static bool AcceptsChildObject(Type childObjectType)
        {
            // Every child type is accepted.
            return true;
        }


        /// <summary>
        ///  Param parentObject : who wants to become a parent for VisualManagerObject or VisuManagerObject
        /// </summary>
        public static bool AcceptsParentObject(IObject parentObject)
        {
            // The parent must be an application object that has no manager object yet.
            return parentObject != null &&
                ReflectionHelper.CheckImplementsInterface(parentObject, typeof(IApplicationObject).FullName) &&
                GetVisualManagerCount(parentObject) < 1;
        }

        /// <summary>
        /// Checks the relationship between the current object (childObject) and the indicated parentObject.
        /// </summary>
        public static int CheckRelationships(IObject parentObject, IObject[] childObjects)
        {
            if (parentObject == null)
                return -1;

            // Once attached, the parent must hold exactly one manager object. -1 marks the
            // relationship as invalid and 0 as valid.
            if (  !ReflectionHelper.CheckImplementsInterface(parentObject, typeof(IApplicationObject).FullName) ||
                  GetVisualManagerCount(parentObject) != 1 )
            {
                return -1;
            }

            return 0;
        }


        /// <summary>
        /// Returns the number of VisuManagerObject in the PouObject.
        /// </summary>
        private static int GetVisualManagerCount(IObject parentObject)
        {
            Debug.Assert(parentObject != null);
            Debug.Assert(parentObject.MetaObject != null);

            Guid[] subObjects = parentObject.MetaObject.SubObjectGuids;
            int nCount = 0;
            // If there are no sub-objects (null), the count is 0.
            if (subObjects != null)
            {
                foreach (Guid guidSub in subObjects)
                {
                    IMetaObjectStub metastub = APEnvironment.ObjectMgr.GetMetaObjectStub(parentObject.MetaObject.ProjectHandle, guidSub);
                    Debug.Assert(metastub != null);
                    // Any sub-object implementing IVisualManagerObject is counted, including the
                    // object being checked.
                    if (ReflectionHelper.CheckImplementsInterface(metastub.ObjectType, typeof(IVisualManagerObject).FullName))
                    {
                        nCount++;
                    }
                }
            }
            return nCount;
        }
    }

}
