using System;
using System.Collections.Generic;
using System.Linq;
using PELTELOR.ElreVia.ApplicationObject;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.VisualObject.CodeGeneration.Obsolete;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// Finds objects by the names references give them: a plain name in the searching project, or a library's
    /// namespace and the name; before 3.3 the names of the device and application above it and the name.
    /// </summary>
    internal static class ObjectUtils
    {
        /// <summary>
        /// Finds the object of type T that the path names as seen from the project (and the application, where one is
        /// given and not all applications are searched); the searching project's objects come first.
        /// </summary>
        public static bool FindObject<T>(string stPath, int iSearchingProjectHandle, Guid gdSearchingApplication, LibraryInfoCache libInfo, bool bAllApplications, out int iProjectHandle, out Guid gdObject)
        {
            foreach (IMetaObjectStub mos in ObjectsOfType<T>(iSearchingProjectHandle))
            {
                bool bInScope = bAllApplications || gdSearchingApplication == Guid.Empty || mos.ProjectHandle != iSearchingProjectHandle || IsBelow(mos, gdSearchingApplication);
                if (bInScope && string.Equals(VisuNameUtils.GetFullVisuname(mos, gdSearchingApplication, false), stPath, StringComparison.OrdinalIgnoreCase))
                {
                    iProjectHandle = mos.ProjectHandle;
                    gdObject = mos.ObjectGuid;
                    return true;
                }
            }
            iProjectHandle = -1;
            gdObject = Guid.Empty;
            return false;
        }

        /// <summary>Finds the visualization by its name before 3.3 (device and application names before it), the base project's first.</summary>
        public static bool FindVisualObjectBefore33(string stPath, int iBaseProjectHandle, out int nResultingProject, out Guid gdVis)
        {
            foreach (IMetaObjectStub mos in ObjectsOfType<IVisualObject>(iBaseProjectHandle))
            {
                if (string.Equals(VisuNameUtilsBefore33.GetFullVisuname(mos), stPath, StringComparison.OrdinalIgnoreCase))
                {
                    nResultingProject = mos.ProjectHandle;
                    gdVis = mos.ObjectGuid;
                    return true;
                }
            }
            nResultingProject = -1;
            gdVis = Guid.Empty;
            return false;
        }

        /// <summary>The name a visualization instance records its library by: empty for the primary project, else the library project's id.</summary>
        public static string GetLibraryDisplayName(int iProjectHandle)
        {
            IProject project = APEnvironment.Engine.Projects.GetProjectByHandle(iProjectHandle);
            if (project == null || project.Handle == APEnvironment.Engine.Projects.PrimaryProject.Handle)
            {
                return string.Empty;
            }
            return project.Id;
        }

        /// <summary>The visualizations below the application (in its folders too where recursive), with those of its libraries where asked.</summary>
        public static IEnumerable<IMetaObjectStub> GetAllVisualizations(int nProjectHandle, Guid gdApplication, bool bWithLibraries, bool bRecursive)
        {
            List<IMetaObjectStub> visus = new List<IMetaObjectStub>();
            CollectVisualizations(APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, gdApplication), bRecursive, visus);
            if (bWithLibraries)
            {
                visus.AddRange(ObjectsOfType<IVisualObject>(nProjectHandle).Where(mos => mos.ProjectHandle != nProjectHandle));
            }
            return visus;
        }

        private static void CollectVisualizations(IMetaObjectStub mosParent, bool bRecursive, List<IMetaObjectStub> visus)
        {
            foreach (Guid gdSub in mosParent.SubObjectGuids)
            {
                IMetaObjectStub mosSub = APEnvironment.ObjectMgr.GetMetaObjectStub(mosParent.ProjectHandle, gdSub);
                if (typeof(IVisualObject).IsAssignableFrom(mosSub.ObjectType))
                {
                    visus.Add(mosSub);
                }
                else if (bRecursive && !typeof(IApplicationObject).IsAssignableFrom(mosSub.ObjectType))
                {
                    CollectVisualizations(mosSub, bRecursive, visus);
                }
            }
        }

        /// <summary>The objects of type T of the project, then those of the other open projects (the libraries).</summary>
        private static IEnumerable<IMetaObjectStub> ObjectsOfType<T>(int nFirstProjectHandle)
        {
            IEnumerable<int> handles = new[] { nFirstProjectHandle }.Concat(APEnvironment.Engine.Projects.Projects.Select(p => p.Handle).Where(h => h != nFirstProjectHandle));
            foreach (int nHandle in handles)
            {
                foreach (Guid gdObject in APEnvironment.ObjectMgr.GetAllObjects(nHandle))
                {
                    IMetaObjectStub mos = APEnvironment.ObjectMgr.GetMetaObjectStub(nHandle, gdObject);
                    if (typeof(T).IsAssignableFrom(mos.ObjectType))
                    {
                        yield return mos;
                    }
                }
            }
        }

        private static bool IsBelow(IMetaObjectStub mos, Guid gdAncestor)
        {
            for (Guid gdParent = mos.ParentObjectGuid; gdParent != Guid.Empty; gdParent = APEnvironment.ObjectMgr.GetMetaObjectStub(mos.ProjectHandle, gdParent).ParentObjectGuid)
            {
                if (gdParent == gdAncestor)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
