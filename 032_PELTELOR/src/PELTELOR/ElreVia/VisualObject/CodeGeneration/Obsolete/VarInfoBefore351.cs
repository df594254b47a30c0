/*
 * Keeps a variable's attributes in a CaseInsensitiveHashtable keyed by attribute name, where
 * adding an existing name replaces its value.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration.Obsolete
{
    /// <summary>
    /// Implementation for before version 3.5.1
    /// </summary>
    public class VarInfoBefore351 : VarInfo
    {
        private Hashtable attributes = new CaseInsensitiveHashtable();

        public override void AddAttribute(string attr, string attrValue)
        {
            // A null name is rejected before it reaches the table.
            if (attr == null)
                throw new ArgumentNullException("attr");
            attributes[attr] = attrValue;
        }

        public override string GetAttributeValue(string attr)
        {
            // An attribute that was never added yields whatever the table returns for a missing
            // key, normally null.
            return (string)attributes[attr];
        }

        public override IEnumerable<KeyValuePair<string, string>> AttributesEnumeration
        {
            get
            {
                // Enumeration follows the hashtable's internal order, not insertion order.
                foreach (DictionaryEntry de in attributes)
                {
                    yield return new KeyValuePair<string, string>((string)de.Key, (string)de.Value);
                }
            }
        }
    }
}
