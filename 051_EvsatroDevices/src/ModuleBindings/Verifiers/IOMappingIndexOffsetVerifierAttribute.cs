/*
 * Validates the IndexOffset text of an IOMappingAbstract binding: an index, then any number of
 * sub-indexes joined by the binding's IndexOffsetDelimiter. The index is range-checked against
 * SearchRange from the type's IOMappingBind attribute. It is then added to that attribute's
 * FirstId to find a host parameter on the connector chosen by the ConnectorBind attribute. Each
 * sub-index descends one level into that parameter's sub-elements. A failure writes one error text
 * into all message properties, denies saving and returns false, while compiling or locating, other
 * binding types and missing attributes all pass.
 */
using System;
using System.Globalization;
using System.Linq.Expressions;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.DeviceObject;
using CodeBase.CommonInterfaces;
using CodeBase.Helper;
using DeviceBinding;
using CodeBase.DeviceBinding;
using DeviceBinding.Verifiers;



namespace Evsatro.Devices.ModuleBindings.Verifiers
{
    /// <summary>
    /// Checks if Offset property is valid. Offset can be <index>[.<subindex>]. index and subindex are positive integers.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IOMappingIndexOffsetVerifierAttribute : Attribute, ILegacyDeviceVerifier, IDeviceMessage
    {
        /// <summary>
        /// Returns true when the offset is acceptable or cannot be checked; a true result leaves
        /// the message properties as an earlier failing call left them.
        /// </summary>
        public bool Verifier(IDeviceBinding deviceBinding)
        {
            IEventManager evMgr = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IEventManager>();

            // During compiling or locating every binding passes, so no parameter lookups happen
            // then; if no event manager is found, the check still runs.
            if (evMgr != null && evMgr.IsCompilingOrLocating)
            {
                return true;
            }

            string messageFormat = String.Empty;
            IOMappingAbstract ioMapp = deviceBinding as IOMappingAbstract;
            // Only IOMappingAbstract bindings carry an IndexOffset, so any other binding passes.
            if (ioMapp == null)
            {
                return true;
            }

            // The delimiter is escaped so it matches literally; with delimiter "." the text
            // "3.1.2" gives Index "3" and SubIndexes ".1.2", while "3." or "a.1" does not match.
            Match m = Regex.Match(ioMapp.IndexOffset, @"^(?<Index>\d+)" + $@"(?<SubIndexes>(\{ioMapp.IndexOffsetDelimiter}\d+)*)?$");
            // A failed match has length zero and leads to the format message; any successful match
            // covers at least one digit.
            if (m.Length > 0)
            {
                Type type = deviceBinding.GetType();
                // Both attributes are read with inherit set to true; without either one the offset
                // cannot be resolved, so it is accepted.
                var iomb = type.GetCustomAttributes(typeof(IOMappingBindAttribute), true);
                var cb = type.GetCustomAttributes(typeof(ConnectorBindAttribute), true);
                if (cb == null || cb.Length == 0 || iomb == null || iomb.Length == 0)
                {
                    return true;
                }

                IOMappingBindAttribute iomba = iomb[0] as IOMappingBindAttribute;
                ConnectorBindAttribute cba = cb[0] as ConnectorBindAttribute;
                if (iomba == null || cba == null)
                {
                    return true;
                }

                int idx;
                // The index must parse as an int and lie in 0..SearchRange inclusive; a value too
                // large for int fails TryParse and, like an out-of-range one, ends in the generic
                // message below.
                if (iomba != null && int.TryParse(m.Groups["Index"].Value, out idx) && (idx >= 0) && (idx <= iomba.SearchRange))
                {
                    IConnector connector = null;

                    // The connector is searched only when the meta object wraps an IDeviceObject;
                    // otherwise connector stays null and the offset is reported invalid.
                    if (deviceBinding.MetaObject != null)
                    {
                        IDeviceObject di = deviceBinding.MetaObject.Object as IDeviceObject;
                        if (di != null)
                        {
                            connector = cba.FindConnector(di.Connectors);
                        }
                    }

                    if (connector != null)
                    {
                        // The parameter id is FirstId plus the index, so with FirstId 100 and
                        // Index "3" parameter 103 is looked up.
                        IParameter p = connector.HostParameterSet.GetParameter(iomba.FirstId + idx);
                        if ((p != null) && (p.IoMapping != null))
                        {
                            // A bare index that names a parameter with an IoMapping is valid.
                            if (String.IsNullOrEmpty(m.Groups["SubIndexes"].Value))
                            {
                                return true;
                            }

                            // Extracts each number of the sub-index part in order, so ".1.2"
                            // yields 1 and then 2.
                            var subIndexes = System.Text.RegularExpressions.Regex.Matches(m.Groups["SubIndexes"].Value, @"\d+");
                            int subIndex = 0;
                            IDataElement4 dataElement = p as IDataElement4;

                            foreach (var k in subIndexes)
                            {
                                // Once the current element is not an IDataElement4, the remaining
                                // sub-indexes are passed over and the loop ends in true.
                                if (dataElement != null)
                                {
                                    // Each sub-index must be below the current element's
                                    // SubElements count; with 4 sub-elements, 0 to 3 pass and 4
                                    // fails.
                                    if (!int.TryParse(k.ToString(), out subIndex) || (subIndex < 0) || (subIndex >= dataElement.SubElements.Count))
                                    {
                                        // MetaObject is non-null here because the connector could
                                        // only be found through it.
                                        messageFormat = string.Format(CultureInfo.InvariantCulture, Resources.Strings.IOMappingIndexOffset_InvalidIndexOffsetMessage, ioMapp.IndexOffset, Property.GetPropertyName<string>(() => ioMapp.IndexOffset), deviceBinding.MetaObject.Name);
                                        FullMessage = messageFormat;
                                        ShortMessage = messageFormat;
                                        Severity = Severity.Error;
                                        IsDeniedSave = true;
                                        return false;
                                    }

                                    // Descends into the chosen sub-element so the next sub-index
                                    // is checked against that element's children.
                                    dataElement = dataElement.SubElements[subIndex] as IDataElement4;
                                }
                            }

                            return true;
                        }
                        else if (p != null)
                        {
                            // A parameter that exists but has no IoMapping is accepted without
                            // looking at its sub-indexes.
                            return true;
                        }

                        // No parameter has the computed id, so the offset points nowhere on this
                        // connector.
                        messageFormat = string.Format(CultureInfo.InvariantCulture, Resources.Strings.IOMappingIndexOffset_InvalidIndexOffsetMessage, ioMapp.IndexOffset, Property.GetPropertyName<string>(() => ioMapp.IndexOffset), deviceBinding.MetaObject.Name);
                        FullMessage = messageFormat;
                        ShortMessage = messageFormat;
                        Severity = Severity.Error;
                        IsDeniedSave = true;
                        return false;
                    }
                }

                // Reached when the index is out of range or no connector was found; MetaObject may
                // be null on this path, hence the null-conditional Name.
                messageFormat = string.Format(CultureInfo.InvariantCulture, Resources.Strings.IOMappingIndexOffset_InvalidIndexOffsetMessage, ioMapp.IndexOffset, Property.GetPropertyName<string>(() => ioMapp.IndexOffset), deviceBinding.MetaObject?.Name);
            }
            else
            {
                // A text that does not fit the pattern gets the format message, which names the
                // offset and the property but not the object.
                messageFormat = string.Format(CultureInfo.InvariantCulture, Resources.Strings.IOMappingIndexOffset_InvalidIndexOffsetFormatMessage, ioMapp.IndexOffset, Property.GetPropertyName<string>(() => ioMapp.IndexOffset));
            }

            // Every failure is an error whose text fills both messages and denies saving.
            FullMessage = messageFormat;
            ShortMessage = messageFormat;
            Severity = Severity.Error;
            IsDeniedSave = true;
            return false;
        }

        /// <summary>
        /// The message properties are written only by Verifier on a failing check and are exposed
        /// through IDeviceMessage.
        /// </summary>
        public string FullMessage
        {
            get;
            private set;
        }

        public string ShortMessage
        {
            get;
            private set;
        }

        /// <summary>
        /// Error after any failure; before the first failure it holds the default Severity value.
        /// </summary>
        public Severity Severity
        {
            get;
            private set;
        }

        public bool IsDeniedSave
        {
            get;
            private set;
        }
    }
}
