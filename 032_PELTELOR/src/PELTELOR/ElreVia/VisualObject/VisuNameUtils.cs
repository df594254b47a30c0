namespace PELTELOR.ElreVia.VisualObject
{
    using System;

    using PELTELOR.ElreVia.Core;
    using PELTELOR.ElreVia.Core.DeclarationModel;
    using PELTELOR.ElreVia.Core.LanguageModel;
    using PELTELOR.ElreVia.Core.Objects;

    /// <summary>
    /// Some utilities for VisuNames.
    /// </summary>
    static class VisuNameUtils
    {
        /// <summary>
        /// Returns the full visuName of the visu.
        /// </summary>
        /// <param name="vo">the visu</param>
        /// <param name="gdSearchingApplication">Application; may be <see cref="Guid.Empty"/></param>
        /// <param name="bBefore33">CompatibilityMode</param>
        /// <returns>the full visuName</returns>
        public static string GetFullVisuname(IVisualObject vo, Guid gdSearchingApplication, bool bBefore33)
        {
            if (vo == null)
            {
                throw new ArgumentNullException("vo");
            }

            if (vo.MetaObject == null)
            {
                throw new ArgumentException("vo");
            }

            // The stub is looked up again through the object manager by project handle and object
            // GUID, so the name is taken from the stored object rather than from the passed visu
            // instance.
            IMetaObjectStub c = APEnvironment.ObjectMgr.GetMetaObjectStub(vo.MetaObject.ProjectHandle, vo.MetaObject.ObjectGuid);

            // Compatibility mode hands the whole naming over to the older rules and ignores
            // gdSearchingApplication.
            if (bBefore33)
            {
                return CodeGeneration.Obsolete.VisuNameUtilsBefore33.GetFullVisuname(c);
            }

            return GetFullVisuname(c, gdSearchingApplication);
        }

        /// <summary>
        /// Returns the full visuName of a visu.
        /// </summary>
        /// <param name="mosVisu">the visu</param>
        /// <param name="gdSearchingApplication">Application; may be empty</param>
        /// <returns>the full visuName</returns>
        public static string GetFullVisuname(IMetaObjectStub mosVisu, Guid gdSearchingApplication)
        {
            // This overload always checks that the stub really is a visu; pass false to the
            // three-argument overload to name other object types.
            return GetFullVisuname(mosVisu, gdSearchingApplication, true);
        }

        /// <summary>
        /// Returns the full visuName of a visu.
        /// </summary>
        /// <param name="mosVisu">the visu</param>
        /// <param name="gdSearchingApplication">Application; may be empty</param>
        /// <param name="bCheckForVisu">True if it is sure that mosVisu is a of type visu (IVisualObject)</param>
        /// <returns>the full visuName</returns>
        public static string GetFullVisuname(IMetaObjectStub mosVisu, Guid gdSearchingApplication, bool bCheckForVisu)
        {
            if (mosVisu == null)
            {
                throw new ArgumentNullException("mosVisu");
            }

            if (bCheckForVisu && !typeof(IVisualObject).IsAssignableFrom(mosVisu.ObjectType))
            {
                throw new ArgumentException("mosVisu");
            }

            string s = mosVisu.Name;
            // Objects of the primary project keep their plain name; only objects from other
            // projects, such as libraries, get a namespace prefix.
            if (mosVisu.ProjectHandle != APEnvironment.Engine.Projects.PrimaryProject.Handle)
            {
                // Library object:
                string stNamespace = ProjectHandleToNamespaceMapping.Singleton.GetProjectNamespace(mosVisu.ProjectHandle, gdSearchingApplication);
                // A library without a namespace for this application keeps its bare name. For
                // example, namespace "Lib" and name "Pump" give "Lib.Pump".
                if (!string.IsNullOrEmpty(stNamespace))
                {
                    s = string.Format("{0}.{1}", stNamespace, s);
                }
            }

            return s;
        }
    }
}
