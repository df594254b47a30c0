/*
 * Models an accessory device that has no diagnostics area and no IO mapping parameters. Both
 * constructors only forward to DeviceDataBase. DiagInfoSize is 0, DiagInfo is built from that
 * size, its setter discards any value, and the IO mapping list is always empty.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.Xml.Serialization;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using Nevron.PropertyGrid.Editors;
using Evsatro.Configuration.PropertyGrid.Converters;
using Evsatro.Configuration.PropertyGrid.PropertiesAttributes;
using Evsatro.Configuration.PropertyGrid.TypeEditors.Editors;
using Evsatro.Configuration.PropertyGrid.TypeEditors.StaticValuesProviders;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData.EnumCollections;
using Evsatro.Devices.DeviceData.ModuleTypes;
using Evsatro.Devices.Utilities;
using IecVar = Evsatro.Utilities.IecVar;

namespace Evsatro.Devices.DeviceData.DevicesBase
{
    /// <summary>
    /// Class for the Accessory device.
    /// </summary>
    [Serializable]
    public abstract class AccessoryDataBase : DeviceDataBase
    {
        #region Constructor

        /// <summary>
        /// Protected parameterless constructor, which derived classes need so that XmlSerializer
        /// can create them.
        /// </summary>
        protected AccessoryDataBase()
        {
        }

        /// <summary>
        /// Hands the id and the owning configuration to DeviceDataBase unchanged.
        /// </summary>
        protected AccessoryDataBase(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the diag info.
        /// </summary>
        [XmlIgnore]
        public override IecVar.IecVariableRange DiagInfo
        {
            // Start 0 with this.DiagInfoSize, which is 0 here unless a subclass overrides it,
            // since the call is virtual.
            get { return DeviceHelper.MakeDiagAddress(0, this.DiagInfoSize); }
            // Assignments are ignored, so DiagInfo always reflects the computed range and never a
            // stored one.
            set { }
        }

        /// <summary>
        /// Gets the diag info size.
        /// </summary>
        [XmlIgnore]
        public override int DiagInfoSize
        {
            get { return 0; }
        }
        #endregion

        #region Methods

        #region MemoryMapping methodes

        /// <summary>
        /// Gets the IO mapping parameters.
        /// </summary>
        /// <returns>The available IOMapping parameters.</returns>
        public override ReadOnlyCollection<IParameter> GetIOMappingParameters()
        {
            // A new empty list on each call, so callers never share or change one instance.
            return new List<IParameter>().AsReadOnly();
        }
        #endregion

        #endregion
    }
}
