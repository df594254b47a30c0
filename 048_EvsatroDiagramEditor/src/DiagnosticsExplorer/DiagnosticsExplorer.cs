/*
 * Declares a diagnostics explorer object and the placement rules it defers to. It may sit only
 * under an application in a project that has a Nexto PLC device. Only one may exist in the whole
 * project, because the count is taken over the project handle rather than under the parent. It
 * holds no content, children or embedded objects, cannot be renamed, and reports empty text for
 * any position.
 */
using _3S.ElreVia.ApplicationObject;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using System;
using Evsatro.Devices;
using Evsatro.Utilities;

namespace Evsatro.DiagramEditor.DiagnosticsExplorer
{
    internal static class DiagnosticsExplorerCommon
    {
        public const string DefaultName = @"Diagnostic Explorer";
        public static readonly Guid Namespace = Guid.Empty;
        public static readonly Type ObjectType = typeof(DiagnosticsExplorerObject);

        // Compatibility methods
        public static bool AcceptsParentObject(IObject parentObject)
        {
            if (null == parentObject)
            {
                return false;
            }

            if (!CoDeSysDeviceHelper.HasNextoPlcDevice(parentObject.MetaObject.ProjectHandle))
            {
                return false;
            }

            // Counting with a null filter spans the whole project, so once one object exists
            // anywhere, every further parent is refused.
            int count = ObjectMgrHelper.CountObjectsByStub<DiagnosticsExplorerObject>(parentObject.MetaObject.ProjectHandle, null);
            return typeof(IApplicationObject).IsAssignableFrom(parentObject.GetType()) && count == 0;
        }

        public static bool AcceptsChildObject()
        {
            return false;
        }

        public static bool AcceptsObjectType(Type objectType, Type[] embeddedObjectTypes)
        {
            return (ObjectType.IsAssignableFrom(objectType) && embeddedObjectTypes.Length == 0);
        }
    }

    [TypeGuid("3478B578-32E5-437D-8F3A-1F1C7C0BE601")]
    [StorageVersion("0.0.0.1")]
    public class DiagnosticsExplorerObject : GenericObject2, IObject
    {
        #region Private Fields

        private IMetaObject _metaObject;

        /// <summary>
        /// Created once per instance in the constructor and only exposed through UniqueIdGenerator.
        /// </summary>
        private readonly IUniqueIdGenerator _uniqueIdGen;

        #endregion Private Fields

        #region Constructors

        public DiagnosticsExplorerObject()
        {
            _uniqueIdGen = new VeltebexUniqueIdGenerator();
        }

        #endregion Constructors

        #region Properties

        public bool CanRename => false;
        public IEmbeddedObject[] EmbeddedObjects => null;

        public IMetaObject MetaObject
        {
            get { return _metaObject; }
            set { _metaObject = value; }
        }

        /// <summary>
        /// Guid.Empty, taken from DiagnosticsExplorerCommon and the same for every instance.
        /// </summary>
        public Guid Namespace => DiagnosticsExplorerCommon.Namespace;
        public IUniqueIdGenerator UniqueIdGenerator => _uniqueIdGen;

        #endregion Properties

        #region Methods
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
            return true;
        }

        /// <summary>
        /// Returns -1 when the parent is null or refused, 0 when the parent is accepted and there
        /// are no children, and 1 when any child is given. This matches AcceptsChildObject refusing
        /// every child type.
        /// </summary>
        public int CheckRelationships(IObject parentObject, IObject[] childObjects)
        {
            if (null != parentObject && AcceptsParentObject(parentObject))
            {
                if (0 == childObjects.Length)
                    return 0;
                else
                    return 1;
            }
            else
                return -1;
        }

        /// <summary>
        /// Offers no searchable text: the reference arguments are left unchanged and the result is
        /// always empty.
        /// </summary>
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

        #region Exceptions

        private class DiagnosticExplorerException : Exception
        {
            public DiagnosticExplorerException(string message) : base(message)
            {
            }
        }

        #endregion
    }
}
