/*
 * Edits one bill-of-materials object identified by a project handle and object GUID, which
 * SetObject must supply before any other call. A single cached meta object is shared:
 * GetObjectToRead and GetObjectToModify fill it on demand from the object manager. Save writes it
 * back only when it is modifiable, and both Save and Reload drop it so the next access fetches a
 * fresh copy. BillMaterials reads the object's two display options and turns the installed
 * products into sorted name, description and count rows.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core;

using Evsatro.Devices.Products;
using Evsatro.Forms;

#endregion

namespace Evsatro.DiagramEditor.Plugin.BillMaterials
{
    [TypeGuid("{A42CB753-9593-4393-868D-227003714E87}")]
    public class BillMaterialEditor : IEditor
    {
        #region Fields

        private int _projectHandle;
        private Guid _objectGuid;
        /// <summary>
        /// Holds whichever meta object was fetched last, read-only or modifiable; GetObjectToRead
        /// returns it as is, even when it is the modifiable one.
        /// </summary>
        private IMetaObject _metaObject;

        #endregion Fields

        #region Properties

        public Guid ObjectGuid
        {
            get { return _objectGuid; }
        }

        public int ProjectHandle
        {
            get { return _projectHandle; }
        }

        /// <summary>
        /// Rebuilt on every access. With no object GUID set it returns an empty collection;
        /// otherwise it returns one row per distinct product name, each holding name, description
        /// and count in that order, which the print column headers rely on.
        /// </summary>
        public ReadOnlyCollection<String[]> BillMaterials
        {
            get
            {
                var products = new List<Product>();
                var productNames = new List<String>();

                if (_objectGuid != Guid.Empty)
                {
                    var obj = GetBillMaterialsObject();

                    // If the object cannot be read for lack of permission, GetBillMaterialsObject
                    // returns null and both options count as off.
                    foreach (var product in ProductHelper.GetInstalledProducts(_projectHandle, obj != null && obj.ShowBlindModules, true, obj != null && obj.ShowRedundantBillMaterials))
                    {
                        // Products are merged by name, keeping the first instance: for installed
                        // products A, B, A the list holds A and B, and A's Count is incremented
                        // twice and B's once.
                        var index = productNames.IndexOf(product.Name);

                        if (index < 0)
                        {
                            products.Add(product);
                            productNames.Add(product.Name);
                            index = productNames.Count - 1;
                        }

                        products[index].Count++;
                    }
                }

                products.Sort(Product.CompareByName);

                return new ReadOnlyCollection<String[]>(products.ConvertAll((product) => new[] {
                                product.Name,
                                product.Description,
                                product.Count.ToString(CultureInfo.InvariantCulture),
                            }));
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Catches only the permission exception; any other failure from the object manager
        /// propagates, and an object that is not a BillMaterialsObject fails the cast.
        /// </summary>
        public BillMaterialsObject GetBillMaterialsObject(bool isToModify = false)
        {
            try
            {
                return (BillMaterialsObject)(isToModify ?GetObjectToModify() :GetObjectToRead()).Object;
            }
            catch (_3S.ElreVia.UserManagement.PermissionNotGrantedException)
            {
                return null;
            }
        }

        public IMetaObject GetObjectToModify()
        {
            // A cached read-only meta object is replaced by a modifiable one, while an existing
            // modifiable one is reused.
            if (_metaObject == null || !_metaObject.IsToModify)
            {
                _metaObject = _3S.ElreVia.Core.SystemInstances.ObjectMgr.GetObjectToModify(_projectHandle, _objectGuid);
            }
            return _metaObject;
        }

        public IMetaObject GetObjectToRead()
        {
            if (_metaObject == null)
            {
                _metaObject = _3S.ElreVia.Core.SystemInstances.ObjectMgr.GetObjectToRead(_projectHandle, _objectGuid);
            }
            return _metaObject;
        }

        public event EventHandler Reloaded;

        public void Reload()
        {
            _metaObject = null;

            if (Reloaded != null)
            {
                Reloaded.Invoke(this, EventArgs.Empty);
            }
        }

        public void Save(bool bCommit)
        {
            // Does nothing unless the cached object is modifiable; after writing, the object is
            // dropped so later reads fetch the saved state.
            if ((_metaObject != null) && _metaObject.IsToModify)
            {
                _3S.ElreVia.Core.SystemInstances.ObjectMgr.SetObject(_metaObject, bCommit, this);
                _metaObject = null;
            }
        }

        public void SetObject(int nProjectHandle, Guid objectGuid)
        {
            _projectHandle = nProjectHandle;
            _objectGuid = objectGuid;
        }

        public override bool Equals(object obj)
        {
            // The exact type check means instances of derived types are never equal to this one;
            // equality then rests only on the project handle and object GUID.
            if ((obj == null) || (GetType() != obj.GetType()))
            {
                return false;
            }

            if (this == obj)
            {
                return true;
            }

            var aux = obj as BillMaterialEditor;
            return (_projectHandle == aux._projectHandle) && _objectGuid.Equals(aux._objectGuid);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;

                // The hash uses only the fields that Equals compares, so it ignores the cached
                // meta object.
                hash = hash * 23 + _objectGuid.GetHashCode();
                hash = hash * 23 + _projectHandle.GetHashCode();

                return hash;
            }
        }

        #endregion Methods
    }
} // Evsatro.DiagramEditor.Plugin.BillMaterials
