using System;
using System.Collections.Generic;
using System.Linq;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.LibManObject;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// The open library projects an application references: those named (as the library's display name) by
    /// the library managers of the application and of the project's pool, with the libraries these reference
    /// and the libraries placeholders resolve to (written from its caller: the manager's image pools and text
    /// lists).
    /// </summary>
    internal class ReferencedLibrariesHelper
    {
        private IProject[] _libraryProjects = new IProject[0];

        public void Initialize(int nProjectHandle, Guid gdApplication)
        {
            HashSet<string> names = new HashSet<string>();
            foreach (Guid gd in APEnvironment.ObjectMgr.GetAllObjects(nProjectHandle))
            {
                IMetaObjectStub mos = APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, gd);
                if (!typeof(ILibManObject).IsAssignableFrom(mos.ObjectType) || (mos.ParentObjectGuid != Guid.Empty && mos.ParentObjectGuid != gdApplication))
                    continue;
                ILibManObject lmo = APEnvironment.ObjectMgr.GetObjectToRead(nProjectHandle, gd).Object as ILibManObject;
                if (lmo == null)
                    continue;
                foreach (ILibManItem lmi in lmo.GetAllLibraries(true))
                {
                    IManagedLibrary library = lmi is IManagedLibManItem ? ((IManagedLibManItem)lmi).ManagedLibrary
                        : lmi is IPlaceholderLibManItem ? ((IPlaceholderLibManItem)lmi).EffectiveResolution : null;
                    if (library != null)
                        names.Add(library.DisplayName.ToLowerInvariant());
                }
            }
            _libraryProjects = APEnvironment.Engine.Projects.Projects
                .Where(p => p.Handle != nProjectHandle && names.Contains(p.Id.ToLowerInvariant())).ToArray();
        }

        public IProject[] AllLibraryProjects
        {
            get { return _libraryProjects; }
        }
    }
}
