using System.Collections.Generic;
using System.Linq;
using CodeBase.Helper;

namespace Evsatro.Devices.Configurations.Helpers
{
    /// <summary>
    /// Holds, per Ethernet field, the variable name, its value and an error message. A field with
    /// an empty value is never stored.
    /// </summary>
    public class EthernetData
    {
        private Dictionary<EthernetFieldsEnum, string> _fieldNameDict = new Dictionary<EthernetFieldsEnum, string>();
        private Dictionary<EthernetFieldsEnum, string> _fieldValueDict = new Dictionary<EthernetFieldsEnum, string>();
        private Dictionary<EthernetFieldsEnum, ErrorMessage> _fieldErrorMessageDict = new Dictionary<EthernetFieldsEnum, ErrorMessage>();

        /// <summary>
        /// Initializes a new instance of the <see cref="EthernetData" /> class.
        /// </summary>
        /// <param name="ipMethod">IP method using this data</param>
        /// <param name="isNX5000">  True if the data is from a NX5000 IP address, false if from an NX4000 </param>
        /// <param name="supportsEmptyGateway">Gateway address is optional</param>
        public EthernetData(IpMethodEnum ipMethod, bool isNX5000, bool supportsEmptyGateway)
        {
            IpMethod = ipMethod;
            IsNx5000Data = isNX5000;
            IgnoreGatewayIfEmpty = supportsEmptyGateway;
        }

        /// <summary>
        /// With this overload the gateway address is treated as required.
        /// </summary>
        public EthernetData(IpMethodEnum ipMethod, bool isNX5000) : this(ipMethod, isNX5000, false)
        {
        }

        /// <summary>
        /// Gets IP method used to acquire the IP Address.
        /// </summary>
        public IpMethodEnum IpMethod { get; }

        /// <summary>
        /// Gets a value indicating whether this carries data for a NX5000 IP Address.
        /// </summary>
        public bool IsNx5000Data { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the subnet is valid.
        /// </summary>
        public bool IsValidSubnet { get; set; }

        /// <summary>
        /// If Gateway address is optional, Gateway address will be ignored if it's empty
        /// </summary>
        public bool IgnoreGatewayIfEmpty { get; }

        /// <summary>
        /// Add a variable field to ethernetData intance.
        /// </summary>
        /// <param name="field">EthernetFieldsEnum filed</param>
        /// <param name="fieldName">Variable name.</param>
        /// <param name="fieldValue">Variable Value.</param>
        public void AddField(EthernetFieldsEnum field, string fieldName, string fieldValue)
        {
            // Null or empty values are ignored. A field therefore keeps any earlier value and
            // cannot be cleared through this method.
            if (!string.IsNullOrEmpty(fieldValue))
            {
                if (!_fieldNameDict.ContainsKey(field))
                {
                    _fieldNameDict.Add(field, null);
                }

                // A later call replaces both the name and the value of the field.
                _fieldNameDict[field] = fieldName;

                if (!_fieldValueDict.ContainsKey(field))
                {
                    _fieldValueDict.Add(field, null);
                }

                _fieldValueDict[field] = fieldValue;
            }
        }

        /// <summary>
        /// Add a error message to ethernetData instance.
        /// </summary>
        /// <param name="field">EthernetFieldsEnum filed.</param>
        /// <param name="errorMessage">ErrorMessage message.</param>
        public void AddFieldErrorMessages(EthernetFieldsEnum field, ErrorMessage errorMessage)
        {
            if (errorMessage != null)
            {
                // Messages with neither full nor short text are dropped, and any earlier message
                // for the field stays in place.
                if (!string.IsNullOrEmpty(errorMessage.FullMessage) || !string.IsNullOrEmpty(errorMessage.ShortMessage))
                {
                    if (!_fieldErrorMessageDict.ContainsKey(field))
                    {
                        _fieldErrorMessageDict.Add(field, null);
                    }

                    _fieldErrorMessageDict[field] = errorMessage;
                }
            }
        }

        /// <summary>
        /// Gets all error messages.
        /// </summary>
        public List<KeyValuePair<EthernetFieldsEnum, ErrorMessage>> GetAllErrorMessages
        {
            get
            {
                // Sorted by enum value, and a new list is built on each call, so changing the list
                // does not touch the stored messages.
                return _fieldErrorMessageDict.OrderBy(x => x.Key).ToList();
            }
        }

        /// <summary>
        /// Gets whether a field exists from ethernetData.
        /// </summary>
        /// <param name="field">EthernetFieldsEnum  field.</param>
        /// <returns>bool, updated field/</returns>
        public bool HasField(EthernetFieldsEnum field)
        {
            // AddField writes both dictionaries together, so either both hold the key or neither
            // does.
            if (_fieldNameDict.ContainsKey(field) && _fieldValueDict.ContainsKey(field))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets a field name from ethernetData instance.
        /// </summary>
        /// <param name="field">EthernetFieldsEnum filed.</param>
        /// <returns>Var name.</returns>
        public string GetFieldName(EthernetFieldsEnum field)
        {
            if (_fieldNameDict.ContainsKey(field))
            {
                return _fieldNameDict[field];
            }

            // A missing field gives an empty string, but a field added with a null name still
            // returns null.
            return string.Empty;
        }

        /// <summary>
        /// Gets a Variable Value from ethernetData instance.
        /// </summary>
        /// <param name="field">EthernetFieldsEnum filed.</param>
        /// <returns>_fieldValueDict[field].</returns>
        public string GetFieldValue(EthernetFieldsEnum field)
        {
            if (_fieldValueDict.ContainsKey(field))
            {
                return _fieldValueDict[field];
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets an error Message from ethernetData instance.
        /// </summary>
        /// <param name="field">EthernetFieldsEnum filed.</param>
        /// <returns>_fieldErrorMessageDict[field].</returns>
        public ErrorMessage GetFieldErrorMessage(EthernetFieldsEnum field)
        {
            if (_fieldErrorMessageDict.ContainsKey(field))
            {
                return _fieldErrorMessageDict[field];
            }

            // A missing field yields a new empty message instead of null, so callers can read its
            // text without a null check.
            return new ErrorMessage(string.Empty, string.Empty);
        }
    }
}
