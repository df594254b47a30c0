/*
 * Stores bill-of-materials settings as a generic object with two persisted flags: whether blind
 * modules are shown and whether redundant entries are shown. BillMaterialEditor passes both flags
 * into the product query. Both are serialized under fixed names and deep-copied when the object is
 * duplicated. The object cannot be renamed, accepts any name, returns no content text, and defers
 * parent and child rules to BillMaterialsCommon.
 */
#region Using Directives

using System;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core;

#endregion

namespace Evsatro.DiagramEditor.Plugin.BillMaterials
{
    [TypeGuid("0B8459D1-69CF-4C10-ADBA-258A5079C71E")]
    [StorageVersionAttribute("0.0.0.1")]
    public class BillMaterialsObject : GenericObject2
    {
        #region Fields

        private IMetaObject _metaObject;

        /// <summary>
        /// Each instance gets its own id generator, created in the constructor.
        /// </summary>
        private IUniqueIdGenerator _idGen;

        [StorageVersionAttribute("0.0.0.1")]
        [DefaultSerialization("ShowBlindModules")]
        [DefaultDuplication(DuplicationMethod.Deep)]
        private bool _isShowBlindModules;

        [StorageVersionAttribute("0.0.0.1")]
        [DefaultSerialization("ShowRedundantBillMaterials")]
        [DefaultDuplication(DuplicationMethod.Deep)]
        private bool _isShowRedundantBillMaterials;

        #endregion Fields

        #region Constructor

        public BillMaterialsObject()
        {
            _idGen = new Utilities.VeltebexUniqueIdGenerator();
            // New objects show blind modules by default. The redundancy flag starts on only when a
            // primary project exists and its redundancy info equals the redundancy-device value;
            // otherwise it keeps the bool default of false.
            _isShowBlindModules = true;

            if (SystemInstances.Engine.Projects.PrimaryProject != null)
            {
                _isShowRedundantBillMaterials = Devices.Configurations.Helpers.RedundancyHelper.GetRedundancyInfo(SystemInstances.Engine.Projects.PrimaryProject.Handle) == CodeBase.Enuns.RedundancyInfoEnum.RedundancyDevice;
            }

        }

        #endregion Constructor

        #region Properties

        #region IObject Members

        /// <summary>
        /// Renaming is refused, while CheckName below accepts every name.
        /// </summary>
        public bool CanRename
        {
            get { return false; }
        }

        public IEmbeddedObject[] EmbeddedObjects
        {
            get { return null; }
        }

        public IMetaObject MetaObject
        {
            get
            {
                return _metaObject;
            }
            set
            {
                _metaObject = value;
            }
        }

        public Guid Namespace
        {
            get { return BillMaterialsCommon.DefaultNameSpace; }
        }

        public bool ShowBlindModules
        {
            get { return _isShowBlindModules; }
            set { _isShowBlindModules = value; }
        }

        public bool ShowRedundantBillMaterials
        {
            get { return _isShowRedundantBillMaterials; }
            set { _isShowRedundantBillMaterials = value; }
        }

        #endregion IObject Members

        #region IGenericObject2 Members

        public IUniqueIdGenerator UniqueIdGenerator
        {
            get { return _idGen; }
        }

        #endregion IGenericObject2 Members

        #endregion Properties

        #region Methods

        #region IObject Members

        public bool AcceptsChildObject(Type childObjectType)
        {
            return BillMaterialsCommon.AcceptsChildObject(childObjectType);
        }

        public bool AcceptsParentObject(IObject parentObject)
        {
            return BillMaterialsCommon.AcceptsParentObject(parentObject);
        }

        /// <summary>
        /// Returns an empty string and leaves the position and length arguments unchanged.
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
        { }

        #endregion IObject Members

        #region IGenericObject2 Members

        public bool CheckName(string stName)
        {
            return true;
        }

        /// <summary>
        /// Returns -1 when the parent is missing or rejected, 0 for an accepted parent with no
        /// children, and 1 when children are present.
        /// </summary>
        public int CheckRelationships(IObject parentObject, IObject[] childObjects)
        {
            if ((parentObject != null) && BillMaterialsCommon.AcceptsParentObject(parentObject, this))
            {
                if (childObjects.Length == 0)
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            }
            return -1;
        }

        #endregion IGenericObject2 Members

        #endregion Methods
    }
} // Evsatro.DiagramEditor.Plugin.BillMaterials
