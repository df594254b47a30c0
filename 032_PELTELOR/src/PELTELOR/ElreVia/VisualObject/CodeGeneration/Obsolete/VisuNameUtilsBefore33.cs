/*
 * Builds a dotted full name for a visualization object by walking up the object tree and prefixing
 * the names of device and application ancestors. For objects outside the primary project, the
 * first overload also prepends the library project's namespace, which it can cache per project
 * handle. The overload that takes an application starts the walk at that application rather than
 * at the visualization's own parents.
 */
using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration.Obsolete
{
    internal static class VisuNameUtilsBefore33
    {
        public static string GetFullVisunameCached(IMetaObjectStub mosVisu, Dictionary<int, string> dictNamespaces)
        {
            if (mosVisu == null)
                throw new ArgumentNullException("mosVisu");

            // The stub must describe a visual object; otherwise an ArgumentException is thrown.
            if (!typeof(IVisualObject).IsAssignableFrom(mosVisu.ObjectType))
                throw new ArgumentException("mosVisu");

            IMetaObjectStub mosParent = mosVisu;
            string sName = mosParent.Name;

            // Folders and other non-device, non-application ancestors are skipped. For example,
            // visu V in a folder under application App under device Dev gives "Dev.App.V".
            while (mosParent.ParentObjectGuid != Guid.Empty)
            {
                mosParent = APEnvironment.ObjectMgr.GetMetaObjectStub(mosParent.ProjectHandle, mosParent.ParentObjectGuid);

                if (false == typeof(DeviceObject.IDeviceObject).IsAssignableFrom(mosParent.ObjectType) && false == typeof(ApplicationObject.IApplicationObject).IsAssignableFrom(mosParent.ObjectType))
                    continue;

                sName = string.Format("{0}.{1}", mosParent.Name, sName);
            }

            // Only visualizations from a project other than the primary one get a namespace
            // prefix.
            if (mosVisu.ProjectHandle != APEnvironment.Engine.Projects.PrimaryProject.Handle)
            {
                // Verweis an Lib, Namespace (falls genutzt) anhaengen
                string ns;
                // On a cache miss, or with no cache, the namespace is searched, and the searcher's
                // flag follows the compiler version check.
                if (null == dictNamespaces || !dictNamespaces.TryGetValue(mosVisu.ProjectHandle, out ns))
                {
                    NamespacesSearcher_Obsolete nsSrch;
                    if (CompilerVersions.GE_V32_0_4)
                    {
                        nsSrch = new NamespacesSearcher_Obsolete(true);
                    }
                    else
                    {
                        nsSrch = new NamespacesSearcher_Obsolete(false);
                    }
                    ns = nsSrch.GetNamespaceFromProject(mosVisu.ProjectHandle, Guid.Empty);
                }
                // The result is stored even when it is null or empty, so later calls for that
                // project skip the search.
                if (null != dictNamespaces)
                {
                    dictNamespaces[mosVisu.ProjectHandle] = ns;
                }
                // A null or empty namespace adds no prefix.
                if (ns != null && ns.Length > 0)
                    sName = string.Format("{0}.{1}", ns, sName);
            }

            return sName;
        }

        public static string GetFullVisuname(IMetaObjectStub mosVisu)
        {
            return GetFullVisunameCached(mosVisu, null);
        }

        public static string GetFullVisuname(IMetaObjectStub mosVisu, IMetaObjectStub mosApp)
        {
            if (mosVisu == null)
                throw new ArgumentNullException("mosVisu");

            if (false == typeof(IVisualObject).IsAssignableFrom(mosVisu.ObjectType))
                throw new ArgumentException("mosVisu");

            if (mosApp == null)
                throw new ArgumentNullException("mosApp");

            if (!typeof(ApplicationObject.IApplicationObject).IsAssignableFrom(mosApp.ObjectType))
                throw new ArgumentException("mosApp");

            // The walk starts at mosApp itself, so the application's name and its device ancestors
            // prefix the visu name, for example "Dev.App.V". No namespace is added in this
            // overload.
            IMetaObjectStub mosParent = mosApp;
            string sName = mosVisu.Name;

            while (true)
            {
                if (typeof(DeviceObject.IDeviceObject).IsAssignableFrom(mosParent.ObjectType) || typeof(ApplicationObject.IApplicationObject).IsAssignableFrom(mosParent.ObjectType))
                    sName = string.Format("{0}.{1}", mosParent.Name, sName);

                // The check comes after the prefix step, so the root object is also considered for
                // the name.
                if (mosParent.ParentObjectGuid == Guid.Empty)
                    break;

                mosParent = APEnvironment.ObjectMgr.GetMetaObjectStub(mosParent.ProjectHandle, mosParent.ParentObjectGuid);
            }

            return sName;
        }
    }
}
