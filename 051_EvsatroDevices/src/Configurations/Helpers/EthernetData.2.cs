/*
 * Holds one Ethernet configuration's fields, keyed by EthernetFieldsEnum: a display name and a
 * value per field, plus an optional error message per field, with the IP method and Nx5000 flag
 * fixed at construction. Callers add fields and errors, then query them. Lookups of absent keys
 * return an empty string or an empty ErrorMessage instead of throwing.
 */
using System.Collections.Generic;
using CodeBase.Helper;
using System.Linq;

namespace Evsatro.Devices.Configurations.Helpers
{
    public class EthernetData
    {
        #region Private fields

        private Dictionary<EthernetFieldsEnum, string> _fieldNameDict;
        private Dictionary<EthernetFieldsEnum, string> _fieldValueDict;
        private Dictionary<EthernetFieldsEnum, ErrorMessage> _fieldErrorMessageDict;

        #endregion Private fields

        #region Constructor

        public EthernetData(IpMethodEnum ipMethod, int projectHandle, bool isNx5000Data)
        {
            _fieldNameDict = new Dictionary<EthernetFieldsEnum, string>();
            _fieldValueDict = new Dictionary<EthernetFieldsEnum, string>();
            _fieldErrorMessageDict = new Dictionary<EthernetFieldsEnum, ErrorMessage>();

            IpMethod = ipMethod;
            IsNx5000Data = isNx5000Data;
        }

        #endregion Constructor

        #region Properties

        public IpMethodEnum IpMethod { get; private set; }
        public bool IsNx5000Data { get; private set; }
        /// <summary>
        /// Unlike the two properties above, callers can change this one after construction.
        /// </summary>
        public bool IsValidSubnet { get; set; }

        public List<KeyValuePair<EthernetFieldsEnum, ErrorMessage>> GetAllErrorMessages
        {
            // Sorted by the enum key's value rather than by insertion order; each read builds a
            // new list.
            get { return _fieldErrorMessageDict.OrderBy(x => x.Key).ToList(); }
        }

        #endregion Properties

        #region Public methods

        /// <summary>
        /// A null or empty value is ignored entirely, so the name is not recorded either. A later
        /// call with a non-empty value overwrites both the name and the value.
        /// </summary>
        public void AddField(EthernetFieldsEnum field, string fieldName, string fieldValue)
        {
            if (!string.IsNullOrEmpty(fieldValue))
            {
                if (!_fieldNameDict.ContainsKey(field))
                {
                    _fieldNameDict.Add(field, null);
                }

                _fieldNameDict[field] = fieldName;

                if (!_fieldValueDict.ContainsKey(field))
                {
                    _fieldValueDict.Add(field, null);
                }

                _fieldValueDict[field] = fieldValue;
            }
        }

        /// <summary>
        /// Stored only when it has a non-empty full or short message; a later valid message for the
        /// same field replaces the earlier one.
        /// </summary>
        public void AddFieldErrorMessages(EthernetFieldsEnum field, ErrorMessage errorMessage)
        {
            if (errorMessage != null && (!string.IsNullOrEmpty(errorMessage.FullMessage) || !string.IsNullOrEmpty(errorMessage.ShortMessage)))
            {
                if (!_fieldErrorMessageDict.ContainsKey(field))
                {
                    _fieldErrorMessageDict.Add(field, null);
                }

                _fieldErrorMessageDict[field] = errorMessage;
            }
        }

        public bool HasField(EthernetFieldsEnum field)
        {
            // AddField writes both dictionaries together, so this is true only for fields added
            // with a non-empty value.
            if (_fieldNameDict.ContainsKey(field) && _fieldValueDict.ContainsKey(field))
            {
                return true;
            }

            return false;
        }

        public string GetFieldName(EthernetFieldsEnum field)
        {
            if (_fieldNameDict.ContainsKey(field))
            {
                return _fieldNameDict[field];
            }

            return string.Empty;
        }

        public string GetFieldValue(EthernetFieldsEnum field)
        {
            if (_fieldValueDict.ContainsKey(field))
            {
                return _fieldValueDict[field];
            }

            return string.Empty;
        }

        public ErrorMessage GetFieldErrorMessage(EthernetFieldsEnum field)
        {
            if (_fieldErrorMessageDict.ContainsKey(field))
            {
                return _fieldErrorMessageDict[field];
            }

            // Returns a fresh empty message rather than null.
            return new ErrorMessage(string.Empty, string.Empty);
        }

        #endregion Public methods
    }
}
