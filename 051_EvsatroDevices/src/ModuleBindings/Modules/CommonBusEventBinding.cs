/*
 * Keeps the event-enable flag and eight event-source slots of a bus module in step with its bound
 * parameters, and lets at most one device in the project hold a non-default setting. When
 * EventEnable is set to true, or EventIO0 is set to anything other than NoEvent,
 * ClearParameterFromOtherDevices first resets the same parameter to its default in every other
 * device of the primary project. Only then is the new value stored locally. SetEventIOParameter
 * turns each parameter id into a slot of _eventIO, so the ids bound on the EventIO properties must
 * stay consecutive from 0x8000000E. MetaObject, set through SetDeviceBinding, is how this
 * binding's own device is told apart from the others during that sweep.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Utilities;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    /// <summary>
    /// Binding whose properties are read and written through ParameterBind ids, and which reaches
    /// into other devices of the project when one of them is set.
    /// </summary>
    public class CommonBusEventBinding : IDeviceBinding
    {
        

        [ParameterBind(0x8000000C, "Value")]
        [Exportable]
        public bool EventEnable
        {
            get
            {
                return _eventEnable;
            }
            set
            {
                // Only a true value takes the flag away from other devices; setting false changes
                // this binding alone and leaves the others as they are.
                if (value)
                {
                    ClearParameterFromOtherDevices(0x8000000C, "Value");
                }
                _eventEnable = value;
            }
        }

        [ParameterBind(0x8000000E, "Value")]
        [Exportable]
        public EventSourceEnum EventIO0
        {
            get
            {
                return _eventIO[0];
            }
            set
            {
                // The incoming value is passed through, so choosing any source other than NoEvent
                // first resets parameter 0x8000000E in every other device.
                SetEventIOParameter(0x8000000E, "Value", value);
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "The set property is needed to right set of ParameterEventIOStart.")]
        [ParameterBind(0x8000000F, "Value")]
        [Exportable]
        public EventSourceEnum EventIO1
        {
            get
            {
                return _eventIO[1];
            }
            set
            {
                SetEventIOParameter(0x8000000F, "Value", EventSourceEnum.NoEvent);
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "The set property is needed to right set of ParameterEventIOStart.")]
        [ParameterBind(0x80000010, "Value")]
        [Exportable]
        public EventSourceEnum EventIO2
        {
            get
            {
                return _eventIO[2];
            }
            set
            {
                SetEventIOParameter(0x80000010, "Value", EventSourceEnum.NoEvent);
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "The set property is needed to right set of ParameterEventIOStart.")]
        [ParameterBind(0x80000011, "Value")]
        [Exportable]
        public EventSourceEnum EventIO3
        {
            get
            {
                return _eventIO[3];
            }
            set
            {
                SetEventIOParameter(0x80000011, "Value", EventSourceEnum.NoEvent);
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "The set property is needed to right set of ParameterEventIOStart.")]
        [ParameterBind(0x80000012, "Value")]
        [Exportable]
        public EventSourceEnum EventIO4
        {
            get
            {
                return _eventIO[4];
            }
            set
            {
                SetEventIOParameter(0x80000012, "Value", EventSourceEnum.NoEvent);
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "The set property is needed to right set of ParameterEventIOStart.")]
        [ParameterBind(0x80000013, "Value")]
        [Exportable]
        public EventSourceEnum EventIO5
        {
            get
            {
                return _eventIO[5];
            }
            set
            {
                SetEventIOParameter(0x80000013, "Value", EventSourceEnum.NoEvent);
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "The set property is needed to right set of ParameterEventIOStart.")]
        [ParameterBind(0x80000014, "Value")]
        [Exportable]
        public EventSourceEnum EventIO6
        {
            get
            {
                return _eventIO[6];
            }
            set
            {
                SetEventIOParameter(0x80000014, "Value", EventSourceEnum.NoEvent);
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "The set property is needed to right set of ParameterEventIOStart.")]
        [ParameterBind(0x80000015, "Value")]
        [Exportable]
        public EventSourceEnum EventIO7
        {
            get
            {
                return _eventIO[7];
            }
            set
            {
                SetEventIOParameter(0x80000015, "Value", EventSourceEnum.NoEvent);
            }
        }

        #region Properties

        /// <summary>
        /// Identifies this binding's own device; ClearParameterFromOtherDevices compares each
        /// project object against it by reference to skip itself.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        #endregion

        #region Methods

        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }

        /// <summary>
        /// Clears the parameter elsewhere before storing, so no other device keeps the same event
        /// source; setting NoEvent touches only the local slot.
        /// </summary>
        private void SetEventIOParameter(Int64 parameterId, String subelementName, EventSourceEnum value)
        {
            if (value != EventSourceEnum.NoEvent)
            {
                //Clear the parameter in the other devices.
                ClearParameterFromOtherDevices(parameterId, subelementName);
            }

            // The slot is the parameter id's offset from 0x8000000E, so 0x8000000E..0x80000015 map
            // to slots 0..7; for example 0x80000011 gives 3. Any id outside that range indexes
            // past the eight-slot array and throws.
            _eventIO[parameterId - 0x8000000EL] = value;
        }

        /// <summary>
        /// This function search in all devices in the configuration to clean up a parameter for the other devices.
        /// </summary>
        /// <param name="parameterId">The ParameterId of the parameter which need to be clean up</param>
        /// <param name="subelementName">If the parameter is complex, the subelement name.</param>
        private void ClearParameterFromOtherDevices(Int64 parameterId, String subelementName)
        {
            // Only objects of the primary project are scanned, so devices in other open projects
            // keep their settings.
            int handle = SystemInstances.Engine.Projects.PrimaryProject.Handle;
            foreach (Guid guid in SystemInstances.ObjectMgr.GetAllObjects(handle))
            {
                IMetaObject mo = SystemInstances.ObjectMgr.GetObjectToRead(handle, guid);
                // Non-device objects are ignored. If SetDeviceBinding has not been called,
                // MetaObject is null and no device is skipped, including this one.
                if (mo.Object is IDeviceObject && mo != MetaObject)
                {
                    // One editor per device collects every reset made on that device's connectors,
                    // so each device is saved once rather than once per parameter.
                    Editor ed = new Editor(mo.Object.MetaObject);
                    Boolean bWriteToObject = false;
                    try
                    {
                        IDeviceObject device = (IDeviceObject)mo.Object;
                        foreach (IConnector connector in device.Connectors)
                        {
                            // The parameter is looked up on every connector of the device, and
                            // connectors that do not carry this id give null and are passed over.
                            IParameter8 parameter = ParameterHelper.GetConnectorParameter(parameterId, connector) as IParameter8;
                            if (parameter != null)
                            {
                                if (parameter.HasSubElements)
                                {
                                    // For a complex parameter only the named subelement is reset,
                                    // and only when a name was given, the subelement exists and it
                                    // differs from its default.
                                    if (subelementName != null && parameter.SubElements.Contains(subelementName) && parameter.SubElements[subelementName].Value != parameter.SubElements[subelementName].DefaultValue)
                                    {
                                        //Clear it to default because the event is used in other device.
                                        ParameterHelper.SetParameter(parameter.SubElements[subelementName].DefaultValue, ed, parameter, subelementName);
                                        // Recording a change here tells the later Save that this
                                        // device was actually modified.
                                        bWriteToObject = true;
                                    }
                                }
                                else
                                {
                                    // A plain parameter that already holds its default is left
                                    // alone, so devices that do not use the event are not marked
                                    // as written.
                                    if (parameter != null && parameter.Value != parameter.DefaultValue)
                                    {
                                        //Clear it to default because the event is used in other device.
                                        ParameterHelper.SetParameter(parameter.DefaultValue, ed, parameter);
                                        bWriteToObject = true;
                                    }
                                }
                            }
                        }

                    }
                    finally
                    {
                        // Runs even if a lookup or reset throws partway through the connectors, so
                        // the editor is always closed; the flag tells Save whether anything was
                        // changed.
                        ed.Save(bWriteToObject);
                    }

                }
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Backing value for EventEnable; it starts false.
        /// </summary>
        private Boolean _eventEnable;

        /// <summary>
        /// One slot per EventIO property, indexed by parameter offset; every slot starts as the
        /// enum's default value.
        /// </summary>
        private EventSourceEnum[] _eventIO = new EventSourceEnum[8];
        #endregion
    }
}
