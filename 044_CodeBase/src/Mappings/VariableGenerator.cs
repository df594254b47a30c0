/*
 * Gives device list entries whose chosen string property is empty a new global variable and
 * declares it. The public methods only choose how a name is built. Generate loads the entries and
 * fills the empty properties with list-qualified names, collecting a declaration for each. It
 * writes the declarations into the named global variable list of the active application, creating
 * the list if missing, and then saves the changed entries.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.VarDeclObject;
using CodeBase.DeviceBinding;
using CodeBase.Gvl;

namespace CodeBase.Mappings
{
    /// <summary>
    /// Fills an empty variable property of the edited device's list entries with a new global
    /// variable: declared, of the generator's type, in the global variable list of the generator's
    /// name in the active application (made if missing).
    /// </summary>
    public class VariableGenerator
    {
        private readonly IEditor _editor;

        private readonly string _gvlName;

        private readonly string _prefix;

        private readonly string _type;

        public VariableGenerator(IEditor editor, string gvlName, string prefix, string type)
        {
            _editor = editor;
            _gvlName = gvlName;
            _prefix = prefix;
            _type = type;
        }

        /// <summary>Variables named after the device and the entry's index: PREFIX_Device_Index.</summary>
        public void GenerateVariables(Type deviceBindingType, string propertyName)
        {
            string device = _editor.GetObjectToRead().Name;
            // Example: prefix Q, device Dev1 and index 3 give Q_Dev1_3. The binding type must
            // implement IDeviceIndexed, or the cast throws.
            Generate(deviceBindingType, propertyName, binding => string.Format(CultureInfo.InvariantCulture, "{0}_{1}_{2}", _prefix, device, ((IDeviceIndexed)binding).Index));
        }

        /// <summary>Variables named after the variable the entry maps: PREFIX_Variable; entries that map none are left.</summary>
        public void GenerateVariablesByMappingVariable(Type deviceBindingType, string propertyName)
        {
            PropertyInfo mapping = deviceBindingType.GetProperty("MappingVariable");
            Generate(deviceBindingType, propertyName, binding =>
            {
                // The binding type must have a public MappingVariable property. With prefix Q, a
                // variable x.y gives Q_x_y, while an empty one gives null and that entry is
                // skipped.
                string variable = ((MappingVariable)mapping.GetValue(binding)).VariableName;
                return string.IsNullOrEmpty(variable) ? null : _prefix + "_" + variable.Replace('.', '_');
            });
        }

        private void Generate(Type deviceBindingType, string propertyName, Func<IDeviceBinding, string> name)
        {
            PropertyInfo property = deviceBindingType.GetProperty(propertyName);
            var adapter = new DeviceAdapter(new[] { deviceBindingType });
            var declarations = new StringBuilder();
            var changed = new List<IDeviceBinding>();
            // The type must match exactly, so entries of derived binding types are left out.
            foreach (IDeviceBinding binding in adapter.LoadDevices(_editor.GetObjectToRead()).Where(b => b.GetType() == deviceBindingType))
            {
                // Only empty properties get a name; an existing assignment is never replaced here.
                string variable = string.IsNullOrEmpty((string)property.GetValue(binding)) ? name(binding) : null;
                if (variable != null)
                {
                    // With list name Io, the property gets Io.Q_Dev1_3, while the declaration uses
                    // the bare Q_Dev1_3.
                    property.SetValue(binding, _gvlName + "." + variable);
                    declarations.AppendFormat(CultureInfo.InvariantCulture, "    {0} : {1};\n", variable, _type);
                    changed.Add(binding);
                }
            }

            // With nothing to add, the list is neither created nor rewritten.
            if (changed.Count == 0)
            {
                return;
            }

            IMetaObjectStub application = CodeObject.Finder.GetActiveApplication();
            IMetaObjectStub gvlStub = CodeObject.Finder.GetGvlFrom(application, _gvlName);
            Guid gvl = gvlStub != null ? gvlStub.ObjectGuid : GvlHelper.CreateGvl(application.ProjectHandle, application.ObjectGuid, _gvlName).MetaObject.ObjectGuid;
            string text = ((ITextVarDeclObject)SystemInstances.ObjectMgr.GetObjectToRead(application.ProjectHandle, gvl).Object).TextDocument.Text;
            int end = text.LastIndexOf("END_VAR", StringComparison.OrdinalIgnoreCase);
            // New lines go just before the last END_VAR, found without regard to case. A text with
            // no END_VAR is replaced by a fresh VAR_GLOBAL block that holds only the new
            // declarations.
            text = end < 0 ? "VAR_GLOBAL\n" + declarations + "END_VAR\n" : text.Insert(end, declarations.ToString());
            GvlHelper.UpdateGvlContent(application.ProjectHandle, gvl, text, null, null);
            // Entries are saved only after the list holds their declarations.
            adapter.SaveDevices(changed);
        }
    }
}
