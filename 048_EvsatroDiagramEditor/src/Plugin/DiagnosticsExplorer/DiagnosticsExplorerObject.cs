/*
 * Defines the project object that the diagnostics editor opens. It holds its meta object and a
 * per-instance ID generator, refuses renaming and embedding, and leaves its parent and child rules
 * to the shared diagnostics helper. Content and position queries return empty text.
 */
using System;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.Plugin.DiagnosticsExplorer
{
    [TypeGuid("3478B578-32E5-437D-8F3A-1F1C7C0BE601")]
    [StorageVersionAttribute("0.0.0.1")]
    public class DiagnosticsExplorerObject : GenericObject2
    {
        #region Fields
        private IMetaObject _metaObject; 
        private IUniqueIdGenerator _uniqueIdGen;
        #endregion

        #region Constructors
        public DiagnosticsExplorerObject()
        {
            _uniqueIdGen = new VeltebexUniqueIdGenerator();
        }
        #endregion

        #region From GenericObject2
        public bool CanRename
        {
            get { return false; }
        }

        /// <summary>
        /// Returns null rather than an empty array when nothing is embedded.
        /// </summary>
        public IEmbeddedObject[] EmbeddedObjects
        {
            get { return null; }
        }

        public IMetaObject MetaObject
        {
            get { return _metaObject; }
            set { _metaObject = value; }
        }

        public Guid Namespace
        {
            get { return DiagnosticsExplorerCommon.Namespace; }
        }

        public IUniqueIdGenerator UniqueIdGenerator
        {
            get { return _uniqueIdGen; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// The child type is ignored; the answer depends only on the shared helper.
        /// </summary>
        public bool AcceptsChildObject(Type childObjectType)
        {
            return DiagnosticsExplorerCommon.AcceptsChildObject();
        }

        public bool AcceptsParentObject(IObject parentObject)
        {
            return DiagnosticsExplorerCommon.AcceptsParentObject(parentObject);
        }

        public bool CheckName(string stName)
        {
            // They always valid
            return true;
        }

        /// <summary>
        /// Returns -1 when the parent is null or rejected, 0 for an accepted parent with no
        /// children, and 1 otherwise. Example: an accepted parent with two children gives 1. The
        /// child array must not be null.
        /// </summary>
        public int CheckRelationships(IObject parentObject, IObject[] childObjects)
        {
            if (parentObject != null && ((IGenericObject)this).AcceptsParentObject(parentObject))
            {
                if (childObjects.Length == 0)
                    return 0;
                return 1;
            }
            return -1;
        }

        public string GetContentString(ref long nPosition, ref int nLength, bool bWord)
        {
            return string.Empty;
        }

        public string GetPositionText(long nPosition)
        {
            return string.Empty;
        }

        public void HandleRenamed()
        {
        }
        #endregion

        #region DiagnosticExplorerException
        private class DiagnosticExplorerException : Exception
        {
            #region Constructors
            public DiagnosticExplorerException(string message) : base(message)
            { }
            #endregion
        }
        #endregion
    }
}
