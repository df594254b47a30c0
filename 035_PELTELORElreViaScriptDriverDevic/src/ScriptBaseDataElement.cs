/*
 * Wraps a device data element so scripts can use it: its metadata, value, enumeration choices,
 * subelements, online read and write, and IO mapping. An instance keeps only the element's
 * identifier. Every access resolves the live element through the abstract DataElement, and every
 * change runs through PerformWithWriteableCopy, so subclasses decide where the element is found
 * and how a write reaches it. Subelements are wrapped on demand by Create, which picks a wrapper
 * class from the element's flags. The list members are read-only and their mutators forward to
 * Common.READONLY. Equality depends on runtime type, identifier and parent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.DeviceObject;
using PELTELOR.ElreVia.ScriptEngine;
using PELTELOR.ElreVia.ScriptEngine.BasicFunctionality;

namespace PELTELOR.ElreVia.ScriptDriverDeviceObject
{
    public abstract class ScriptBaseDataElement : IEquatable<ScriptBaseDataElement>, IEquatable<IScriptDataElement>
    {
        /// <summary>
        /// Captured once at construction and never changed. Nested wrappers use it as the key to
        /// find the element again in their parent, and GetHashCode uses it.
        /// </summary>
        readonly String _identifier;
        /// <summary>
        /// Cache for io_mapping, created on the first request made while the element is mappable.
        /// </summary>
        ScriptIoMapping _ioMapping;

        /// <summary>
        /// Null for a device parameter, which is the root of the chain; nested elements return the
        /// wrapper they were created from.
        /// </summary>
        internal abstract ScriptBaseDataElement ParentElement { get; }
        /// <summary>
        /// The top-level parameter the chain ends in. is_mappable_io reads it.
        /// </summary>
        internal abstract ScriptDeviceParameter DeviceParameter { get; }

        /// <summary>
        /// Resolved again on each call rather than stored, so every getter sees the current state
        /// of the element.
        /// </summary>
        protected internal abstract IDataElement DataElement { get; }

        /// <summary>
        /// All setters in this class route their change through here instead of assigning to
        /// DataElement. The subclass decides which element instance the action receives.
        /// </summary>
        protected internal abstract void PerformWithWriteableCopy(Action<IDataElement> action);

        #region Constructors

        /// <summary>
        /// The passed element is not kept, only its identifier.
        /// </summary>
        protected ScriptBaseDataElement(IDataElement element)
        {
            this._identifier = element.Identifier;
        }

        #endregion

        #region Factories

        /// <summary>
        /// Order matters: subelements win over every other flag. For example, an element that is
        /// both enumeration and range becomes ScriptRangeEnumDataElement, an enumeration without
        /// range becomes ScriptEnumDataElement, and an element with neither flag becomes
        /// ScriptValueDataElement.
        /// </summary>
        static ScriptDataElement Create(ScriptBaseDataElement parentElement, IDataElement element)
        {
            if (element.HasSubElements) return new ScriptCompoundDataElement(parentElement, element);
            if (element.IsEnumeration) {
                return element.IsRangeType ? new ScriptRangeEnumDataElement(parentElement, element)
                    : (ScriptDataElement) new ScriptEnumDataElement(parentElement, element);
            }
            return element.IsRangeType ? new ScriptRangeDataElement(parentElement, element)
                : (ScriptDataElement) new ScriptValueDataElement(parentElement, element);
        }

        /// <summary>
        /// Passes this wrapper as the parent. It is used as a method group by GetEnumerator and
        /// called by the string indexer and CopyTo.
        /// </summary>
        ScriptDataElement Create(IDataElement iElement)
        {
            return Create(this, iElement);
        }

        #endregion

        #region IDataElement members

        #region IScriptBaseDataElement members

        /// <returns>A script object representing the base object, e.g. a device object.</returns>
        public abstract object parent { get; }

        public abstract IScriptDeviceParameter parameter { get; }

        public String identifier { get { return this._identifier; } }

        public String visible_name { get { return this.DataElement.VisibleName; } }

        public String description { get { return this.DataElement.Description; } }

        public String unit { get { return this.DataElement.Unit; } }

        public long bit_size { get { return this.DataElement.GetBitSize(); } }

        /// <summary>
        /// Reads the live element, but writes through PerformWithWriteableCopy.
        /// </summary>
        public String user_comment
        {
            get { return this.DataElement.UserComment; }
            set {
                this.PerformWithWriteableCopy(element =>
                    element.UserComment = value);
            }
        }

        #endregion

        #region IScriptCompoundDataElement members

        public bool has_sub_elements { get { return this.DataElement.HasSubElements; } }

        public bool is_range_type { get { return this.DataElement.IsRangeType; } }

        public bool is_enumeration { get { return this.DataElement.IsEnumeration; } }

        /// <summary>
        /// Returns false instead of throwing when the element does not implement IDataElement5.
        /// </summary>
        public bool is_union { get { return this.DataElement is IDataElement5 && ((IDataElement5)this.DataElement).IsUnion; } }

        /// <summary>
        /// False when the element does not implement IDataElement2 or cannot be watched.
        /// </summary>
        public bool can_access_online { get { return this.DataElement is IDataElement2 && ((IDataElement2)this.DataElement).CanWatch; } }

        /// <summary>Find a subelement by its identifier.</summary>
        public virtual IScriptDataElement this[String stIdentifier]
        {
            get {
                // Looks the identifier up in the live element, and every call returns a new
                // wrapper. Two wrappers for the same subelement compare equal through Equals, not
                // by reference.
                IDataElement elem = this.DataElement[stIdentifier];
                return Create(elem);
            }
        }

        /// <summary>Checks if a subelement with the given identifier is contained in this element.</summary>
        /// <returns>True, if a subelement with the given identifier exists, else false.</returns>
        public bool contains(String stIdentifier)
        {
            // Membership is a test on identifier only.
            return this.DataElement.SubElements.Contains(stIdentifier);
        }

        /// <summary>Checks if the given subelement is contained in this element.</summary>
        /// <returns>True, if the subelement is contained in this element.</returns>
        public bool contains(IScriptDataElement sub_element)
        {
            // Only the identifier of the argument is compared, so an element from another parent
            // with the same identifier also counts as contained.
            return this.DataElement.SubElements.Contains(sub_element.identifier);
        }

        /// <summary>
        /// Python membership-protocol name, with the same result as contains.
        /// </summary>
        public bool __contains__(String stIdentifier)
        {
            return contains(stIdentifier);
        }

        public bool __contains__(IScriptDataElement sub_element)
        {
            return contains(sub_element);
        }

        #endregion

        #region IList<IScriptDataElement> Members

        public bool Contains(IScriptDataElement item) {
            return this.contains(item);
        }

        public int IndexOf(IScriptDataElement item)
        {
            // A null item gives -1 instead of throwing.
            if (item == null) return -1;
            IDataElement self = this.DataElement;
            // Linear scan comparing identifiers. With subelements a, b and c, an item whose
            // identifier is "b" gives 1.
            for (int i = 0; i < self.SubElements.Count; i++) {
                if (self.SubElements[i].Identifier == item.identifier) 
                	return i;
            }
            return -1;
        }

        public void Insert(int index, IScriptDataElement item)
        {
            // Like the other mutators, this forwards to Common.READONLY, matching IsReadOnly being
            // true.
            Common.READONLY.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            Common.READONLY.RemoveAt(index);
        }

        public IScriptDataElement this[int index]
        {
            get
            {
                // Indexes the live subelement collection, then wraps the result with this as
                // parent.
                IDataElement elm = this.DataElement.SubElements[index];
                return Create(this, elm);
            }

            set
            {
                Common.READONLY[index] = value;
            }
        }

        public void Add(IScriptDataElement item) {
            Common.READONLY.Add(item);
        }

        public void Clear() {
            Common.READONLY.Clear();
        }

        public void CopyTo(IScriptDataElement[] array, int arrayIndex) {
            IDataElementCollection elements = this.DataElement.SubElements;
            // Checked before anything is written, so an oversized request copies nothing. With an
            // array length of 5, an arrayIndex of 3 and 3 subelements, 3 + 3 = 6 > 5 throws.
            if (arrayIndex + elements.Count > array.Length)
                throw new IndexOutOfRangeException(
                    string.Format("arrayIndex={0} + Count={1} > array.Length={2}", arrayIndex, elements.Count, array.Length));
            foreach (IDataElement e in elements) {
                array[arrayIndex] = Create(e);
                ++arrayIndex;
            }
        }

        public int Count { get { return this.DataElement.SubElements.Count; } }

        public bool IsReadOnly { get { return true; } }

        public bool Remove(IScriptDataElement item) {
            return Common.READONLY.Remove(item);
        }

        /// <summary>Returns an iterator over all Subelements</summary>
        /// <returns>Iterator over all Subelements.</returns>
        public IEnumerator<IScriptDataElement> GetEnumerator()
        {
            // OfType keeps only IDataElement items and Select wraps them lazily, so wrappers are
            // created while enumerating, from the collection as it is at that time.
            return this.DataElement.SubElements.OfType<IDataElement>().Select(Create).GetEnumerator();
        }

        #endregion

        #region Online access (IScriptDataElement)

        /// <summary>
        /// Reads the value from a monitored device, using the actual monitoring list, and reads this value.
        /// </summary>
        /// <param name="nTimeOut">
        /// TimeOut in ms when reading the value from the device.
        /// If no response arrives before, an Exception is thrown.
        /// </param>
        /// <returns>Value, read from device</returns>
        public String read_online_value(int nTimeOut)
        {
            // Needs IDataElement8 with CanWatch, otherwise throws before anything is connected.
            var dataElement = this.DataElement as IDataElement8;
            if (dataElement == null || !dataElement.CanWatch)
                throw new InvalidOperationException("Online access not possible!");
            // The device is found through the parameter chain. Its handle must match the primary
            // project's handle.
            IScriptObject deviceObject = this.parameter.get_device_object().BaseObject;
            if (APEnvironment.Engine.Projects.PrimaryProject == null ||
                APEnvironment.Engine.Projects.PrimaryProject.Handle != deviceObject.handle)
                throw new InvalidOperationException("Online access only in primary project!");

            // Declared outside the try so that finally can release whatever was acquired before a
            // failure.
            IOnlineVarRef varRef = null;
            IOnlineDevice3 onlineDevice = null;
            try {
                varRef = dataElement.CreateWatch(true);
                // If the cast or lookup throws, onlineDevice stays null and finally only releases
                // the watch.
                onlineDevice = (IOnlineDevice3) APEnvironment.OnlineMgr.GetOnlineDevice(deviceObject.guid);
                // This wrapper is passed as the owner of the shared connection, and finally passes
                // the same object to SharedDisconnect.
                onlineDevice.SharedConnect(this);
                // Order: create the watch, connect, resume monitoring, wait, suspend. The value is
                // read only after monitoring is suspended.
                varRef.ResumeMonitoring();
                // Waits until the watch has left both the preparing-initial-value state and the
                // reading-value state, bounded by nTimeOut.
                Common.WaitForCondition(() => varRef.State != VarRefState.PreparingInitialValue && varRef.State != VarRefState.ReadingValue, nTimeOut);
                varRef.SuspendMonitoring();
                TypeClass cc = varRef.Expression.Type.Class;
                // Turns the raw value into IEC literal text, using the type class of the watched
                // expression.
                return Common.ConverterToIec.GetLiteralText(varRef.Value, cc);
            } finally {
                // Disconnect comes before release, and each step runs only if its resource was
                // acquired.
                if (onlineDevice != null)
                    onlineDevice.SharedDisconnect(this);
                if (varRef != null)
                    varRef.Release();
            }
        }

        /// <summary>
        /// Write a given value into a variable, using the actual monitoring list.
        /// </summary>
        /// <param name="valueToWrite">string representation of Value which shall be written.</param>
        public void write_online_value(String valueToWrite)
        {
            // Same preconditions as read_online_value: a watchable IDataElement8 in the primary
            // project.
            var dataElement = this.DataElement as IDataElement8;
            if (dataElement == null || !dataElement.CanWatch)
                throw new InvalidOperationException("Online access not possible!");
            IScriptObject deviceObject = this.parameter.get_device_object().BaseObject;
            if (APEnvironment.Engine.Projects.PrimaryProject == null ||
                APEnvironment.Engine.Projects.PrimaryProject.Handle != deviceObject.handle)
                throw new InvalidOperationException("Online access only in primary project!");

            Object varExpression = null;
            TypeClass eType = default(TypeClass);
            // The text is converted to a value before any watch or connection exists.
            Common.ConverterFromIec.GetLiteralValue(valueToWrite, out varExpression, out eType);

            IOnlineVarRef varRef = null;
            IOnlineDevice3 onlineDevice = null;
            try {
                varRef = dataElement.CreateWatch(true);
                // The prepared value must be set before WriteVariables, which is given this watch.
                varRef.PreparedValue = varExpression;
                onlineDevice = (IOnlineDevice3) APEnvironment.OnlineMgr.GetOnlineDevice(deviceObject.guid);
                onlineDevice.SharedConnect(this);
                onlineDevice.WriteVariables(new[] {varRef});
            } finally {
                if (onlineDevice != null)
                    onlineDevice.SharedDisconnect(this);
                if (varRef != null)
                    varRef.Release();
            }
        }

        #endregion

        #region IScriptValueDataElement members

        public String default_value { get { return this.DataElement.DefaultValue; } }

        /// <summary>
        /// The getter reads the live element. The setter goes through PerformWithWriteableCopy, and
        /// enum_value and value_index assign through it.
        /// </summary>
        public String value
        {
            get { return this.DataElement.Value; }
            set {
                this.PerformWithWriteableCopy(element =>
                    element.Value = value);
            }
        }

        public String base_type { get { return this.DataElement.BaseType; } }

        #endregion

        #region IScriptEnumerationDataElement members

        public IScriptEnumerationValue enum_value
        {
            get {
                // Casts to IEnumerationDataElement, so reading this on a non-enumeration element
                // throws InvalidCastException.
                IDataElement dataElement = this.DataElement;
                String stValue = value;
                int nIndex;
                // Finds the enumeration entry for the current value text, and the index comes back
                // through the out parameter.
                IEnumerationValue iValue = ((IEnumerationDataElement) dataElement).GetEnumerationValue(stValue, out nIndex);
                return new ScriptEnumerationValue(this, nIndex, iValue, stValue);
            }
            set {
                IEnumerationDataElement dataElement = (IEnumerationDataElement) this.DataElement;
                int nIndex;
                // Uses only the text of the given value. It is mapped to its entry and back to the
                // element's value text, which is then assigned through the value setter.
                IEnumerationValue iValue = dataElement.GetEnumerationValue(value.value, out nIndex);
                String stValue = dataElement.GetValueForEnumeration(iValue);
                this.value = stValue;
            }
        }

        // Reads the value from a monitored device, using the actual monitoring list, and reads this value.
        public IScriptEnumerationValue read_online_enum_value(int nTimeout)
        {
            // Reuses the IEC literal read from the device and maps it onto the enumeration with
            // the same lookup that enum_value uses.
            String iecConstant = read_online_value(nTimeout);
            int nIndex;
            IEnumerationValue proValue = ((IEnumerationDataElement) this.DataElement).GetEnumerationValue(iecConstant, out nIndex);
            return new ScriptEnumerationValue(this, nIndex, proValue, iecConstant);
        }

        // Write a given enum value into a variable, using the actual monitoring list.
        // valueToWrite: Value which shall be written.
        public void write_online_value(IScriptEnumerationValue valueToWrite)
        {
            // Writes the enumeration value's text through the string overload, with its checks.
            this.write_online_value(valueToWrite.value);
        }

        public IEnumerable<IScriptEnumerationValue> allowed_values
        {
            get {
                IEnumerationDataElement dataElement = (IEnumerationDataElement)this.DataElement;
                // This iterator body runs lazily, so the cast and the array read happen on the
                // first MoveNext, not when the property is read.
                IEnumerationValue[] valueArray = dataElement.EnumerationValues;

                for (int i = 0; i < valueArray.Length; i++) {
                    // The index given to each value is its position in EnumerationValues.
                    yield return new ScriptEnumerationValue(this, i, valueArray[i], dataElement.GetValueForEnumeration(valueArray[i]));
                }
            }
        }

        public int value_index
        {
            get {
                return ((IEnumerationDataElement) this.DataElement).GetValueEnumerationIndex();
            }
            set {
                var dataElement = (IEnumerationDataElement)this.DataElement;
                // The index goes straight into EnumerationValues, so an out-of-range value throws
                // IndexOutOfRangeException. Setting 2 picks the third entry and assigns its value
                // text.
                IEnumerationValue enumValue = dataElement.EnumerationValues[value];
                String stValue = dataElement.GetValueForEnumeration(enumValue);
                this.value = stValue;
            }
        }

        public String min_value { get { return this.DataElement.MinValue; } }

        public String max_value { get { return this.DataElement.MaxValue; } }

        #endregion

        #region IEquatable<ScriptBaseDataElement>

        public bool Equals(ScriptBaseDataElement other) {
            // A null argument or one that is not an IScriptDataElement ends in the null check of
            // the overload below.
            return Equals(other as IScriptDataElement);
        }

        #endregion

        #region IEquatable<IScriptDataElement>

        public virtual bool Equals(IScriptDataElement other) {
            if (other == null) return false;
            // Requires the exact same runtime type, so a ScriptEnumDataElement never equals a
            // ScriptRangeEnumDataElement with the same identifier. Parents are compared with
            // Equals, which for nested wrappers recurses up the chain.
            return GetType().Equals(other.GetType()) && identifier == other.identifier && parent.Equals(other.parent);
        }

        #endregion

        #endregion

        #region Object overrides

        public override bool Equals(object obj) {
            return Equals(obj as IScriptDataElement);
        }

        public override int GetHashCode() {
            // Uses only the identifier. This stays consistent with Equals, because equal wrappers
            // always share an identifier.
            return _identifier.GetHashCode();
        }

        #endregion

        #region IO-Mapping

        public bool is_mappable_io
        {
            get
            {
                ScriptDeviceParameter scriptParameter = DeviceParameter;
                // Mappable only when a device parameter exists, its channel type is not NoChannel,
                // and the element has an IO mapping.
                return scriptParameter != null && scriptParameter.channel_type != ChannelType.NoChannel && DataElement.IoMapping != null;
            }
        }

        public IScriptIoMapping io_mapping { get {
            // Re-checked on every access, so null is returned whenever the element is not
            // mappable, even if a mapping was cached before.
            if (!is_mappable_io) return null;
            if (_ioMapping == null)
                _ioMapping = new ScriptIoMapping(this);
            return _ioMapping;
        } }

        #endregion

    }
}
