/*
 * Stored project object holding the three flags that decide which products the bill of materials
 * lists. The flag fields are serialized and deep-copied on duplication, and the properties expose
 * them to the editor, which turns them into product options. Placement goes through
 * BillMaterialsCommon, which allows the object only under an application object of a PLC device
 * that holds no other bill of materials.
 */
#region

using System;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;
using CodeBase.Enuns;
using Evsatro.Utilities;

#endregion

namespace Evsatro.DiagramEditor.BillMaterials
{
    [_3S.ElreVia.Core.Components.TypeGuid("0B8459D1-69CF-4C10-ADBA-258A5079C71E")]
    [StorageVersion("0.0.0.1")]
    public class BillMaterialsObject : GenericObject2, IObject, IGenericObject
    {
        /// <summary>
        /// Set by the host through the MetaObject property; its GUID is what lets the placement
        /// check tell this object apart from another bill of materials on the same device.
        /// </summary>
        private IMetaObject _metaObject;
        private IUniqueIdGenerator _idGen;

        [DefaultSerialization("ShowBlindModules")]
        [DefaultDuplication(DuplicationMethod.Deep)]
        [StorageVersion("0.0.0.1")]
        private bool _isShowBlindModules;
        [DefaultSerialization("ShowRedundantBillMaterials")]
        [DefaultDuplication(DuplicationMethod.Deep)]
        [StorageVersion("0.0.0.1")]
        private bool _isShowRedundantBillMaterials;
        [DefaultSerialization("ShowSingleModelTransceiver")]
        [DefaultDuplication(DuplicationMethod.Deep)]
        [StorageVersion("3.75.148.0")]
        private bool _isShowSingleModeTransceiver;

        public BillMaterialsObject()
        {
            _idGen = new VeltebexUniqueIdGenerator();
            // Blind modules are shown by default; the single-mode transceiver flag keeps its
            // default of false.
            _isShowBlindModules = true;

            // Without a primary project the redundancy flag stays false; otherwise it starts true
            // only when the primary project's redundancy info is NxosRedundancy.
            if (AP.Deps.Engine.Projects.PrimaryProject != null)
            {
                _isShowRedundantBillMaterials = Evsatro.Devices.Configurations.Helpers.RedundancyHelper.GetRedundancyInfo(AP.Deps.Engine.Projects.PrimaryProject.Handle) ==
                                            RedundancyInfoEnum.NxosRedundancy;
            }
        }

        #region IGenericObject Members

        public System.Guid Namespace
        {
            get { return BillMaterialsCommon.DefaultNameSpace; }
        }

        public IMetaObject MetaObject
        {
            get { return _metaObject; }
            set { _metaObject = value; }
        }

        public IUniqueIdGenerator UniqueIdGenerator
        {
            get { return _idGen; }
        }

        public IEmbeddedObject[] EmbeddedObjects
        {
            get { return null; } // BillMaterialObject has no children
        }

        public bool CanRename
        {
            get { return false; } // BillMaterialObjects are unique
        }

        public bool AcceptsParentObject(IObject parentObject)
        {
            // Called without this object, so any device that already holds a bill of materials is
            // rejected, even if it holds this one.
            return BillMaterialsCommon.AcceptsParentObject(parentObject);
        }

        public bool AcceptsChildObject(Type childObjectType)
        {
            return BillMaterialsCommon.AcceptsChildObject(childObjectType);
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

        public bool ShowSingleModeTransceiver
        {
            get { return _isShowSingleModeTransceiver; }
            set { _isShowSingleModeTransceiver = value; }
        }

        public string GetContentString(ref long nPosition, ref int nLength, bool bWord)
        {
            // Empty content and position text leave nothing for search or navigation to find in
            // this object.
            return String.Empty;
        }
      
        public string GetPositionText(long nPosition)
        {
            return String.Empty;
        }

        public void HandleRenamed()
        {
        }

        public bool CheckName(string stName)
        {
            return true;
        }

        /// <summary>
        /// Passes itself as the object being placed, so a device already holding this very object
        /// still qualifies as a parent, while one holding another bill of materials returns -1.
        /// </summary>
        public int CheckRelationships(IObject parentObject, IObject[] childObjects)
        {
            // BillMaterialObjects can be put in Application objects, but have no children
            if (parentObject != null && BillMaterialsCommon.AcceptsParentObject(parentObject, this))
            {
                if (childObjects.Length == 0)
                    return 0; // 'yes' I don't want children
                else
                    return 1; // 'no' I don't want to be a host
            }
            return -1; // I definitely don't want this relationship
        }


        #endregion
    }
}
