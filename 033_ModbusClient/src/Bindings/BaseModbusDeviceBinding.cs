/*
 * Abstract base for per-device Modbus bindings: it holds the device meta object and a slave
 * address bound to parameter 0, and leaves the timeout to subclasses. MetaObject stays null until
 * SetDeviceBinding runs.
 */
using System;
using CodeBase;
using CodeBase.DeviceBinding;
using _3S.ElreVia.Core.Objects;
using CodeUtil;
using CodeBase.Translation;
using ImportExport.Attributes;

namespace Modbus.Client.Bindings
{
    public abstract class BaseModbusDeviceBinding : IDeviceBinding
    {
        public IMetaObject MetaObject { get; private set; }

        #region Parameter

        [ParameterBind(0L, 0)]
        [PositionId(0L)]
        [Exportable]
        public Int32 SlaveAddress { get; set; }

        /// <summary>
        /// Abstract so each subclass sets its own binding: (1L, 1) on client devices, (1L, 0) on
        /// the master.
        /// </summary>
        public abstract Int32 CommunicationTimeOut { get; set; }
        #endregion

        #region Methods (1)

        /// <summary>
        /// Set all necessary member variables for the device binding
        /// </summary>
        /// <param name="metaObject">IMetaObject of device</param>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            this.MetaObject = metaObject;
        }

        #endregion Methods
    }
}
