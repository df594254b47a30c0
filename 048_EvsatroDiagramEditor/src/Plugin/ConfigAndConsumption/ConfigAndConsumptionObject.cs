/*
 * The stored Configuration and Consumption object and the factory that creates it. The object has
 * no text content and no embedded objects, cannot be renamed, and accepts any name; where it may
 * be placed is decided by ConfigAndConsumptionCommon. The factory creates bare instances, ignores
 * batch arguments, and returns one wizard page that it builds in its constructor and keeps for its
 * whole lifetime.
 */
using System;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.DeviceObject;
using Evsatro.Utilities;
using _3S.ElreVia.TextDocumentObject;
using _3S.ElreVia.Core.OnlineHelp;
using _3S.ElreVia.PlcLogicObject;
using Evsatro.Forms.BasePages;
using System.Drawing;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Plugin.ConfigAndConsumption
{
    [StorageVersion("0.0.0.1")]
    [TypeGuid("01A5BD71-CCF3-4BF4-9B84-E6316516F106")]
    public class ConfigAndConsumptionObject : GenericObject2
    {
        #region Fields

        /// <summary>
        /// Set by the host through the MetaObject setter; it stays null until then.
        /// </summary>
        private IMetaObject _metaObject;
        private IUniqueIdGenerator _idGen;

        #endregion

        #region Constructor

        public ConfigAndConsumptionObject()
        {
            // Each instance gets its own id generator.
            _idGen = new VeltebexUniqueIdGenerator();
        }

        #endregion

        #region IObject Members

        public bool CanRename
        {
            get { return false; }
        }

        /// <summary>
        /// Returns null rather than an empty array.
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
            get { return ConfigAndConsumptionCommon.DefaultNameSpace; }
        }

        public IUniqueIdGenerator UniqueIdGenerator
        {
            get { return _idGen; }
        }

        public bool AcceptsChildObject(Type childObjectType)
        {
            return ConfigAndConsumptionCommon.AcceptsChildObject(childObjectType);
        }

        public bool AcceptsParentObject(IObject parentObject)
        {
            return ConfigAndConsumptionCommon.AcceptsParentObject(parentObject);
        }

        /// <summary>
        /// The object has no searchable text; the ref position and length are left as passed in.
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

        /// <summary>
        /// Any name passes. Renaming itself is refused through CanRename.
        /// </summary>
        public bool CheckName(string stName)
        {
            return true;
        }

        /// <summary>
        /// Returns -1 when there is no parent or the parent is refused. Once the parent is
        /// accepted, it returns 0 with no children and 1 with any child; for example, two children
        /// give 1. With an accepted parent, a null childObjects throws NullReferenceException.
        /// </summary>
        public int CheckRelationships(IObject parentObject, IObject[] childObjects)
        {
            if (parentObject != null && this.AcceptsParentObject(parentObject))
            {
                if (childObjects.Length == 0)
                    return 0;
                return 1;
            }
            return -1;
        }

        #endregion
    }

    [TypeGuid("88D86CEE-1B69-44FF-A5BF-87A6907009D2")]
    public class ConfigAndConsumptionObjectFactory : IObjectFactory
    {
        #region IObjectFactory Members

        public string Description
        {
            get { return Strings.ConfigAndConsumption_Description; }
        }

        public Type[] EmbeddedObjectTypes
        {
            // A fresh empty array on each call.
            get { return new Type[0]; }
        }

        public System.Drawing.Icon LargeIcon
        {
            get { return Icons.ConfigAndConsumption; }
        }

        public string Name
        {
            get { return ConfigAndConsumptionCommon.DefaultName; }
        }

        public Guid Namespace
        {
            get { return ConfigAndConsumptionCommon.DefaultNameSpace; }
        }

        public string ObjectBaseName
        {
            get { return ConfigAndConsumptionCommon.DefaultName; }
        }

        /// <summary>
        /// Comes from the single wizard page, so every caller gets the same control.
        /// </summary>
        public System.Windows.Forms.Control ObjectNameControl
        {
            get { return _wizardPage.ObjectNameControl; }
        }

        public Type ObjectType
        {
            get { return ConfigAndConsumptionCommon.Type; }
        }

        public System.Drawing.Icon SmallIcon
        {
            get { return Icons.ConfigAndConsumption; }
        }

        public System.Windows.Forms.Control WizardPage
        {
            get { return _wizardPage; }
        }

        public bool AcceptsParentObject(IObject parentObject)
        {
            return ConfigAndConsumptionCommon.AcceptsParentObject(parentObject);
        }

        /// <summary>
        /// Batch arguments are ignored, and the result is the same as the parameterless Create.
        /// </summary>
        public IObject Create(string[] stBatchArguments)
        {
            return Create();
        }

        public IObject Create()
        {
            return new ConfigAndConsumptionObject();
        }

        public void ObjectCreated(int nProjectHandle, Guid guidObject)
        { }

        #endregion
        #region Constructor

        private NewObjectWizardPage _wizardPage;

        /// <summary>
        /// The wizard page is built once here; WizardPage and ObjectNameControl return it for the
        /// factory's lifetime.
        /// </summary>
        public ConfigAndConsumptionObjectFactory()
        {
            _wizardPage = new NewObjectWizardPage();
        }
        #endregion
    }
}
