using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using PELTELOR.ElreVia.Core.External;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.ExternalFileObject;
using PELTELOR.ElreVia.VisualElemRepository;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// Gathers script extensions referenced by visual elements and by the target settings. Each one
    /// is copied into a memory data file.
    /// </summary>
    class WebvisuExtensionsDownload
    {
        private VisualManagerObject _vmo;
        private Lazy<NamespacesSearcher> _namespaceSearcher;

        public WebvisuExtensionsDownload(VisualManagerObject visualManagerObject, Lazy<NamespacesSearcher> namespaceProvider)
        {
            Debug.Assert(visualManagerObject != null, "visualManagerObject != null");
            Debug.Assert(namespaceProvider != null, "namespaceProvider != null");

            _vmo = visualManagerObject;
            _namespaceSearcher = namespaceProvider;
        }

        /// <summary>
        /// Collects Extensions and save the file contents in \memoryDataFiles\. Fileceferences
        /// are renamed to avoid duplicate filenames. If a reference could not be opened a error
        /// message is logged. 
        /// </summary>
        internal IEnumerable<WebvisuExtension> CollectExtensions(List<MemoryDataFile> memoryDataFiles)
        {
            Debug.Assert(memoryDataFiles != null, "memoryDataFiles != null");

            int uniqueIndex = 0;
            List<WebvisuExtension> collectedExtensions = new List<WebvisuExtension>();
            // Union removes duplicates using WebvisuExtension's equality, which is reference
            // equality in the shown code, so the same path listed twice is still collected twice.
            foreach (WebvisuExtension extension in CollectExtensionsReferencedByVisu().Union(CollectExtensionsReferencedByDevice()))
            {
                try
                {
                    // Customizes the Filename to avoid doublettes.
                    extension.FileName = string.Format("{0}{1}{2}", Path.GetFileNameWithoutExtension(extension.FileName), uniqueIndex++, Path.GetExtension(extension.FileName));

                    memoryDataFiles.Add(new MemoryDataFile(extension.FileName, extension.FileContent));
                    collectedExtensions.Add(extension);
                }
                catch (FileReferenceException fre)
                {
                    // A file that cannot be read is logged as a warning and skipped, and
                    // collection carries on.
                    string message = string.Format(Strings.WebvisuExtensionAccessFailed, extension.AccessPath, fre.Message);
                    Common.AddVisualMessage(new VisualMessage(_vmo.MetaObject, message, Severity.Warning));
                }
            }
            return collectedExtensions;
        }

        private IEnumerable<WebvisuExtension> CollectExtensionsReferencedByVisu()
        {
            return CheckedReturnExtensions(CollectElementReferencedExtensions());
        }

        private IEnumerable<WebvisuExtension> CollectExtensionsReferencedByDevice()
        {
            VisualizationTargetsettings settings = new VisualizationTargetsettings(_vmo.MetaObject);

            return CheckedReturnExtensions(settings.WebvisuExtensions);
        }

        private IEnumerable<string> CollectElementReferencedExtensions()
        {
            IVisualElementIdentification[] allInstalledElements = 
                APEnvironment.VisualElementRepository.AllInstalledElements;

            for (int i = 0; i < allInstalledElements.Length; i++)
            {
                // it's important to use the same attribut name as used inside the VisualElements, and compare it, and 
                // do not use ToLower or something similar to have a default comparing. The Attributname within the
                // XML-Files has the denominatin: 'includeWebvisualizationExtensions'.
                IVisualElementIdentification5 elem = allInstalledElements[i] as IVisualElementIdentification5;
                // The attribute name must be written in exactly this mixed-case form.
                if (elem == null || !elem.HasAttribute("includeWebvisualizationExtensions"))
                {
                    continue;
                }

                string modulePathesString = elem.GetAttributeValue("includeWebvisualizationExtensions");
                foreach (string path in Utilities.SplitWebvisuExtensionInclude(modulePathesString))
                {
                    yield return path;
                }
            }
        }

        /// <summary>
        /// Lazily yields the extensions that resolve to a file object. Unresolved paths produce a
        /// warning and are skipped, and this happens on every enumeration.
        /// </summary>
        private IEnumerable<WebvisuExtension> CheckedReturnExtensions(IEnumerable<string> extensionReferences)
        {
            foreach (string accessPath in extensionReferences)
            {
                IExternalFileObject fo = FindFileObject(accessPath);
                if (fo != null)
                {
                    yield return new WebvisuExtension(accessPath, fo);
                }
                else
                {
                    // it's not checked if there is one or more external file exists more than one time - also not existing objects are checked.
                    Common.AddVisualMessage(new VisualMessage(_vmo.MetaObject, string.Format(Strings.WebvisuExtensionNotFound, accessPath), Severity.Warning));
                }
            }
        }

        private IExternalFileObject FindFileObject(string fileObjectPath)
        {
            int foundOwner;
            Guid foundGuid;

            // Resolves the path relative to the parent object of the visual manager, using the
            // library namespace cache. The Lazy searcher is created on the first lookup.
            if (ObjectUtils.FindObject<IExternalFileObject>(fileObjectPath, _vmo.MetaObject.ProjectHandle, _vmo.MetaObject.ParentObjectGuid, _namespaceSearcher.Value.LibInfoCache, false, out foundOwner, out foundGuid))
            {
                return (IExternalFileObject)APEnvironment.ObjectMgr.GetObjectToRead(foundOwner, foundGuid).Object;
            }

            return null;
        }
    }
}
