/*
 * Checks the IndexOffset text of an I/O mapping binding against the device it belongs to. The text
 * must be a number optionally followed by delimiter-separated sub-indexes. The number must lie
 * within the search range of the binding type's IOMappingBindAttribute and select an existing host
 * parameter on the connector named by its ConnectorBindAttribute, and each sub-index must pick an
 * existing sub-element one level deeper. Every failure fills the message, severity and denied-save
 * properties and returns false. Success paths leave those properties untouched.
 */
using System.Linq;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Messages;
using _3S.Common.Public;
using _3S.ElreVia.LanguageModelAbstract;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.ApplicationObject;
using System;
using CodeBase;
using CodeBase.CommonInterfaces;
using CodeBase.DeviceBinding;
using CodeBase.Helper;
using IEC61131.Data;
using static IEC61131.Data.DataType;
using System.Text.RegularExpressions;
using Evsatro.Resources;
using System.Globalization;

namespace Evsatro.Devices.ModuleBindings.Verifiers
{
    /// <summary>
    /// Class defines generic Variable Validation Rule
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IOMappingIndexOffsetVerifierAttribute : Attribute, IDeviceVerifier
    {
        #region IDeviceVerifier Members

        /// <summary>
        /// Saves a message for message manager
        /// </summary>
        public string FullMessage { get; private set; }

        /// <summary>
        /// Saves a message for message manager
        /// </summary>
        public string ShortMessage { get; private set; }

        /// <summary>
        /// Saves a severity for message manager
        /// </summary>
        public Severity Severity { get; private set; }

        /// <summary>
        /// Indicates whether saving is denied
        /// </summary>
        public bool IsDeniedSave { get; private set; }

        /// <summary>
        /// Verifier method
        /// </summary>
        /// <param name="deviceBinding">Corresponding device binding</param>
        /// <returns>Result of verification</returns>
        public bool Verifier(IDeviceBinding deviceBinding)
        {
            IEventManager eventManager = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IEventManager>(); // do not use project eventmanager -- IOMappingCommonCode methods trigger Checker!

            // During compile or locate the check is skipped and reported as passed.
            if (eventManager != null && eventManager.IsCompilingOrLocating)
                return true;

            string message = string.Empty;
            IOMappingAbstract ioMapp = deviceBinding as IOMappingAbstract;

            // Bindings that are not I/O mappings have no IndexOffset and always pass.
            if (ioMapp == null)
                return true;

            // The delimiter is prefixed with a backslash so a punctuation delimiter such as '.' is
            // matched literally. For example, "3.1.0" with delimiter "." gives Index "3" and
            // SubIndexes ".1.0", while "3." or "a" fail to match.
            Match match = Regex.Match(ioMapp.IndexOffset, @"^(?<Index>\d+)(?<SubIndexes>(\" + ioMapp.IndexOffsetDelimiter + @"\d+)*)?$");

            // A failed match has length 0, and a successful one has at least one digit, so this
            // separates well-formed from malformed text.
            if (match.Length > 0)
            {
                Type t = deviceBinding.GetType();
                object[] customAttribuesIO = t.GetCustomAttributes(typeof(IOMappingBindAttribute), true);
                object[] customAttribuesCo = t.GetCustomAttributes(typeof(ConnectorBindAttribute), true);

                // A binding type that lacks either attribute cannot be resolved to a parameter, so
                // the offset is accepted unchecked.
                if (customAttribuesCo == null || customAttribuesCo.Length == 0 || customAttribuesIO == null || customAttribuesIO.Length == 0)
                    return true;

                IOMappingBindAttribute ioAttrib = customAttribuesIO[0] as IOMappingBindAttribute;
                ConnectorBindAttribute coAttrib = customAttribuesCo[0] as ConnectorBindAttribute;

                if (ioAttrib == null || coAttrib == null)
                    return true;

                Int32 index;
                // TryParse fails on a digit string too large for Int32, and index is never
                // negative after \d+. Either a failed parse or an index above SearchRange falls
                // through to the error built after this block.
                if (ioAttrib != null && Int32.TryParse(match.Groups["Index"].Value, out index) && index >= 0 && index <= ioAttrib.SearchRange)
                {
                    IConnector connector = null;
                    // A missing meta object or a non-device object leaves connector null, which
                    // also ends in the error after this block. As a result, MetaObject is known to
                    // be non-null wherever a connector was found.
                    if (deviceBinding.MetaObject != null)
                    {
                        IDeviceObject dob = deviceBinding.MetaObject.Object as IDeviceObject;
                        if (dob != null)
                        {
                            connector = coAttrib.FindConnector(dob.Connectors);
                        }
                    }

                    if (connector != null)
                    {
                        // The parameter id is the attribute's FirstId plus the index, for example
                        // FirstId 1000 and index 3 give parameter 1003.
                        IParameter param = connector.HostParameterSet.GetParameter(ioAttrib.FirstId + index);

                        if (param != null && param.IoMapping != null)
                        {
                            // A plain index with no sub-indexes needs no further checks.
                            if (String.IsNullOrEmpty(match.Groups["SubIndexes"].Value))
                                return true;

                            MatchCollection subsCollection = Regex.Matches(match.Groups["SubIndexes"].Value, @"\d+");
                            Int32 subIndex = 0;

                            IDataElement4 dataElement = param as IDataElement4;

                            // Each sub-index descends one level, so ".1.0" takes sub-element 1 of
                            // the parameter, then sub-element 0 of that. If the current element is
                            // not an IDataElement4, the remaining sub-indexes are skipped and
                            // accepted.
                            foreach (var sub in subsCollection)
                            {
                                if (dataElement != null)
                                {
                                    // The sub-index must be a valid position in the current
                                    // element's SubElements. A value equal to Count is one past
                                    // the end.
                                    if (!Int32.TryParse(sub.ToString(), out subIndex)
                                        || subIndex < 0
                                        || subIndex >= dataElement.SubElements.Count)
                                    {
                                        message = string.Format(CultureInfo.InvariantCulture, Strings.IOMappingIndexOffset_InvalidIndexOffsetMessage,
                                                                ioMapp.IndexOffset,
                                                                ((System.Linq.Expressions.Expression<Func<string>>)(() => ioMapp.IndexOffset)).GetPropertyName(),
                                                                deviceBinding.MetaObject.Name);

                                        FullMessage = message;
                                        ShortMessage = message;
                                        Severity = Severity.Error;
                                        IsDeniedSave = true;
                                        return false;
                                    }

                                    dataElement = dataElement.SubElements[subIndex] as IDataElement4;
                                }
                            }
                            return true;
                        }
                        else if (param != null)
                        {
                            // A parameter that exists but has no IoMapping is accepted without
                            // validating any sub-indexes.
                            return true;
                        }
                        else
                        {
                            // No parameter has the computed id on this connector.
                            message = string.Format(CultureInfo.InvariantCulture, Strings.IOMappingIndexOffset_InvalidIndexOffsetMessage,
                                                    ioMapp.IndexOffset,
                                                    ((System.Linq.Expressions.Expression<Func<string>>)(() => ioMapp.IndexOffset)).GetPropertyName(),
                                                    deviceBinding.MetaObject.Name);

                            FullMessage = message;
                            ShortMessage = message;
                            Severity = Severity.Error;
                            IsDeniedSave = true;
                            return false;
                        }
                    }
                }

                // Reached when the index is out of range, unparsable, or no connector was found.
                // The null-conditional is needed here because MetaObject may be null on the
                // no-connector path.
                message = string.Format(CultureInfo.InvariantCulture, Strings.IOMappingIndexOffset_InvalidIndexOffsetMessage,
                                        ioMapp.IndexOffset,
                                        ((System.Linq.Expressions.Expression<Func<string>>)(() => ioMapp.IndexOffset)).GetPropertyName(),
                                        deviceBinding.MetaObject?.Name);
            }
            else
            {
                // The text did not match the index/sub-index pattern at all, so the format message
                // is used, which does not name the object.
                message = string.Format(CultureInfo.InvariantCulture, Strings.IOMappingIndexOffset_InvalidIndexOffsetFormatMessage,
                                        ioMapp.IndexOffset,
                                        ((System.Linq.Expressions.Expression<Func<string>>)(() => ioMapp.IndexOffset)).GetPropertyName());
            }

            FullMessage = message;
            ShortMessage = message;
            Severity = Severity.Error;
            IsDeniedSave = true;
            return false;
        }

        #endregion
    }
}
