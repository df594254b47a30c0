/*
 * Marks bus master device data so that it draws without a device shape, and stops the object
 * manager from renaming any bus master object that is still alive. The static constructor creates
 * a shared list of weak references and subscribes one rename handler for the whole type. Every
 * constructor adds its new instance to that list. On each rename request the handler walks the
 * list and cancels the rename when a live entry's unique id matches the renamed object. DiagInfo
 * always reports the diagnostic address built from (0, 0).
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Diagnostics.CodeAnalysis;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData.DevicesBase;

#pragma warning disable SA1600 // Elements must be documented
namespace Evsatro.Devices.DeviceData
{
    [Serializable]
    public class BaseBusMasterData : DeviceDataBase
    {
        /// <summary>
        /// Holds every bus master built in this process as a weak reference, so that registering
        /// here does not keep a device alive; the static rename handler reads it.
        /// </summary>
        private static List<WeakReference> _busMasters;
        #region init
        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "Needs to bind to event handler once for all instances")]
        static BaseBusMasterData()
        {
            _busMasters = new List<WeakReference>();
            // Subscribing in the static constructor attaches the handler once for the type, not
            // once per instance, so a rename is checked only one time.
            SystemInstances.ObjectMgr.ObjectRenaming += new ObjectRenamingEventHandler(ObjectMgr_ObjectRenaming);
        }

        public BaseBusMasterData()
        {
            // Adds NoDeviceShape to whatever attributes the base constructor set, keeping the
            // existing flags.
            this.Attributes = this.Attributes | DeviceAttributes.NoDeviceShape;
            // Registration is what makes this instance protected from renaming.
            _busMasters.Add(new WeakReference(this));
        }

        public BaseBusMasterData(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
            this.Attributes = this.Attributes | DeviceAttributes.NoDeviceShape;
            _busMasters.Add(new WeakReference(this));
        }
        #endregion

        [XmlIgnore]
        public override Utilities.IecVar.IecVariableRange DiagInfo
        {
            get
            {
                // Fixed value: the address is built from 0 and 0 no matter how the device is
                // configured.
                return DeviceHelper.MakeDiagAddress(0, 0);
            }

            // Any value assigned here is thrown away, so reads always return the fixed address.
            set
            {
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "No special exception type is needed here")]
        private static void ObjectMgr_ObjectRenaming(object sender, ObjectRenamingEventArgs e)
        {
            foreach (var bus in _busMasters)
            {
                // Entries whose target has been collected are skipped.
                if (bus.IsAlive)
                {
                    if ((bus.Target as BaseBusMasterData).UniqueId.Equals(e.ObjectGuid))
                    {
                        // Cancelling with an exception blocks the rename and carries the localized
                        // message explaining why it is refused.
                        e.Cancel(new Exception(Resources.Strings.VickieBusMasterData_DisableRenameMessage));
                    }
                }
            }
        }
    }

    [Serializable]
    public class NextoXpBusMasterData : BaseBusMasterData
    {
        #region init
        public NextoXpBusMasterData()
        {
        }

        public NextoXpBusMasterData(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }
        #endregion

    }
}
