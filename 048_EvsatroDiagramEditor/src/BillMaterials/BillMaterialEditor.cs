/*
 * Lists the devices installed in a project as bill of materials rows, and holds the object whose
 * flags shape that list. The host calls SetObject with a project handle and object GUID. The
 * object is then fetched lazily into one cache field shared by GetObjectToRead, GetObjectToModify,
 * Save and Reload. BillMaterials turns the object's three flags into product options and groups
 * the installed products by name into sorted rows. Save and Reload both empty the cache, so the
 * next access fetches the object again.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using _3S.ElreVia;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.UserManagement;
using Evsatro.Devices;
using Evsatro.Devices.Products;
using Evsatro.Resources;

#endregion

namespace Evsatro.DiagramEditor.BillMaterials
{
    /// <summary>
    /// Editor bound to one bill of materials object, identified by project handle and GUID; two
    /// editors are equal when both of these match.
    /// </summary>
    [TypeGuid("{A42CB753-9593-4393-868D-227003714E87}")]
    public class BillMaterialEditor : IEditor
    {
        private int _projectHandle;
        private Guid _objectGuid;
        /// <summary>
        /// The one cache for the fetched object, holding either a read copy or a modify copy; null
        /// means the next access fetches from the object manager.
        /// </summary>
        private IMetaObject _metaObject;

        public void Reload()
        {
            _metaObject = null;

            if (Reloaded != null)
            {
                Reloaded(this, EventArgs.Empty);
            }
        }

        public void Save(bool bCommit)
        {
            // Only a copy fetched through GetObjectToModify is written; with nothing cached, or
            // only a read copy, Save does nothing.
            if (_metaObject != null && _metaObject.IsToModify)
            {
                AP.Deps.ObjectMgr.SetObject(_metaObject, bCommit, this);
                _metaObject = null;
            }
        }

        public event EventHandler Reloaded;

        public Guid ObjectGuid
        {
            get { return _objectGuid; }
        }

        public int ProjectHandle
        {
            get { return _projectHandle; }
        }

        public ReadOnlyCollection<string[]> BillMaterials
        {
            get
            {
                var products = new List<Product>();
                var productNames = new List<string>();

                // With no object set yet, no products are gathered and the result is an empty
                // collection.
                if (_objectGuid != Guid.Empty)
                {
                    var billMaterial = GetBillMaterialsObject();

                    // If the object can't be read, none of the three flag options is set;
                    // ExcludeBlindModulesSpacing is added in every case.
                    ProductOptions productOptions = 0;
                    if (billMaterial != null && billMaterial.ShowBlindModules)
                    {
                        productOptions |= ProductOptions.IncludeBlindModules;
                    }
                    
                    productOptions |= ProductOptions.ExcludeBlindModulesSpacing;
                    
                    if (billMaterial != null && billMaterial.ShowRedundantBillMaterials)
                    {
                        productOptions |= ProductOptions.IncludeRedundancy;
                    }

                    if (billMaterial != null && billMaterial.ShowSingleModeTransceiver)
                    {
                        productOptions |= ProductOptions.UseSingleModeTransceiver;
                    }

                    var installedProducts = ProductHelper.GetInstalledProducts(_projectHandle, productOptions);
                    ProfinetHelper.IsBillofMaterialsProcess = true;
                    foreach (var product in installedProducts)
                    {
                        if (MasterToolOEMCustomization.IsFenratraTools &&
                            product.Name == "NX9100") // the NX9100 device is excluded for this OEM
                            continue;

                        // Products are grouped by name: the first product seen with a name is
                        // kept, and its Count is raised once for each occurrence. For example,
                        // names A, B, A give two entries, with A's first instance incremented
                        // twice.
                        var index = productNames.IndexOf(product.Name);

                        if (index < 0)
                        {
                            products.Add(product);
                            productNames.Add(product.Name);
                            index = productNames.Count - 1;
                        }

                        products[index].Count++;
                    }

                    ProfinetHelper.IsBillofMaterialsProcess = false;
                }

                // Rows are sorted by Product.CompareByName before conversion, and each becomes
                // {count in invariant culture, name, description}, the column order the view
                // prints.
                products.Sort(Product.CompareByName);

                return new ReadOnlyCollection<string[]>(products.ConvertAll(
                    product => new string[]
                    {
                        product.Count.ToString(CultureInfo.InvariantCulture), product.Name,
                        product.Description
                    }));
            }
        }

        /// <summary>
        /// Casts the cached object's content; a PermissionNotGrantedException during the fetch
        /// yields null, which callers such as BillMaterials must allow for.
        /// </summary>
        public BillMaterialsObject GetBillMaterialsObject(bool isToModify = false)
        {
            try
            {
                return (BillMaterialsObject)(isToModify ? GetObjectToModify() : GetObjectToRead()).Object;
            }
            catch (PermissionNotGrantedException)
            {
                return null;
            }
        }

        public IMetaObject GetObjectToModify()
        {
            // A read copy in the cache is replaced by a modify copy, so after this call
            // GetObjectToRead also returns the modify copy until Save or Reload clears it.
            if (_metaObject == null || !_metaObject.IsToModify)
            {
                _metaObject = AP.Deps.ObjectMgr.GetObjectToModify(_projectHandle, _objectGuid);
            }

            return _metaObject;
        }

        public IMetaObject GetObjectToRead()
        {
            if (_metaObject == null)
            {
                _metaObject = AP.Deps.ObjectMgr.GetObjectToRead(_projectHandle, _objectGuid);
            }

            return _metaObject;
        }

        public void SetObject(int nProjectHandle, Guid objectGuid)
        {
            _projectHandle = nProjectHandle;
            _objectGuid = objectGuid;
        }

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            
            var other = obj as BillMaterialEditor;

            return (_projectHandle == other._projectHandle && _objectGuid.Equals(other._objectGuid)); 
        }

        public override int GetHashCode()
        {
            // Only the fields Equals compares; the cached object is left out, so the hash stays the
            // same after Reload, Save or a fetch.
            int hash = (17 * 23) + ObjectGuid.GetHashCode();
            hash = (hash * 23) + _projectHandle.GetHashCode();
            return hash;
        }
    }
}
