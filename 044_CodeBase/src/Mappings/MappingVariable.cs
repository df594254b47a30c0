using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.VarDeclObject;

namespace CodeBase.Mappings
{
    /// <summary>
    /// An IEC variable a device parameter refers to by name. The name is looked up in the variable
    /// declarations of the device's project, which give its type, its array dimensions and its
    /// size in elements.
    /// </summary>
    public class MappingVariable : global::DeviceBinding.Mappings.IMappingVariable
    {
        private static readonly Regex DeclarationBlock = new Regex(@"\bVAR_GLOBAL\b(?<constant>\s+CONSTANT\b)?(?<body>.*?)\bEND_VAR\b", RegexOptions.Singleline | RegexOptions.IgnoreCase);

        private readonly bool[] _options;

        private IMetaObject _metaObject;

        private string _variableName;

        private int _suspended;

        private bool _isConstant;

        /// <summary>
        /// The eight options are kept as given; the value variables of a mapping set the third,
        /// the quality and diagnostic variables the seventh.
        /// </summary>
        public MappingVariable(bool option1, bool option2, bool option3, bool option4, bool option5, bool option6, bool option7, bool option8)
        {
            _options = new[] { option1, option2, option3, option4, option5, option6, option7, option8 };
        }

        public string VariableName
        {
            get
            {
                return _variableName;
            }

            set
            {
                _variableName = value;

                // The name a caller reads back: a direct address as it is, else the name without the
                // bit it may end in ("Var.3" is bit 3 of Var).
                Match bitOf = Regex.Match(_variableName ?? string.Empty, @"^(?<name>.+)\.(?<bit>\d+)$");
                DirectVariable = _variableName != null && _variableName.StartsWith("%", StringComparison.Ordinal) ? _variableName : null;
                BitIndex = bitOf.Success ? int.Parse(bitOf.Groups["bit"].Value, CultureInfo.InvariantCulture) : (int?)null;
                AccessName = DirectVariable ?? (bitOf.Success ? bitOf.Groups["name"].Value : _variableName);
                Resolve();
            }
        }

        public string AccessName { get; set; }

        /// <summary>
        /// Gets the element type of the variable (for an array, the type of its elements), or null
        /// when the variable is not found.
        /// </summary>
        public string VariableType { get; private set; }

        /// <summary>
        /// Gets the declared type as written, for an array with its bounds.
        /// </summary>
        public string IecDataType { get; private set; }

        /// <summary>
        /// Gets the number of elements: 1 for a scalar, the product of the bounds for an array.
        /// </summary>
        public int Size { get; private set; }

        /// <summary>
        /// Gets the array dimensions: empty for a scalar, null when no variable is found.
        /// </summary>
        public IList<IArrayDimension> ArrayDimensions { get; private set; }

        /// <summary>
        /// Gets the number of array dimensions, 0 for a scalar.
        /// </summary>
        public int Dimension
        {
            get { return ArrayDimensions == null ? 0 : ArrayDimensions.Count; }
        }

        /// <summary>
        /// Returns whether the variable is declared in a constant list.
        /// </summary>
        public bool IsConstant(VarConstant constant)
        {
            return _isConstant;
        }

        /// <summary>
        /// Gets the error text when a given name is not declared in the project, else empty.
        /// </summary>
        public string ErrorText { get; private set; }

        public void SetMetaObject(IMetaObject metaObject)
        {
            _metaObject = metaObject;
            Resolve();
        }

        public void SuspendPropertyReload()
        {
            _suspended++;
        }

        public void ResumePropertyReload()
        {
            if (_suspended > 0 && --_suspended == 0)
            {
                Resolve();
            }
        }

        private void Resolve()
        {
            if (_suspended > 0)
            {
                return;
            }

            VariableType = null;
            IecDataType = null;
            Size = 0;
            ArrayDimensions = null;
            _isConstant = false;
            ErrorText = string.Empty;
            if (string.IsNullOrEmpty(_variableName) || _metaObject == null)
            {
                return;
            }

            string name = (BitIndex == null ? _variableName : AccessName).Split('.').Last();
            var declaration = new Regex(@"(^|[;\s])" + Regex.Escape(name) + @"\s*:\s*(?<type>(ARRAY\s*\[(?<bounds>[^\]]*)\]\s*OF\s*)?(?<element>\w+))", RegexOptions.IgnoreCase);
            foreach (string text in DeclarationTexts(_metaObject.ProjectHandle))
            {
                foreach (Match block in DeclarationBlock.Matches(text))
                {
                    Match match = declaration.Match(block.Groups["body"].Value);
                    if (!match.Success)
                    {
                        continue;
                    }

                    IecDataType = Regex.Replace(match.Groups["type"].Value, @"\s+", " ").ToUpperInvariant();
                    VariableType = match.Groups["element"].Value.ToUpperInvariant();
                    List<ArrayDimension> dimensions = match.Groups["bounds"].Success
                        ? match.Groups["bounds"].Value.Split(',').Select(ArrayDimension.Parse).ToList()
                        : new List<ArrayDimension>();
                    ArrayDimensions = dimensions.Cast<IArrayDimension>().ToList();
                    Size = dimensions.Aggregate(1, (size, dimension) => size * (int)(dimension.Upper.LongValue - dimension.Lower.LongValue + 1));
                    _isConstant = block.Groups["constant"].Success;
                    return;
                }
            }

            ErrorText = string.Format(CultureInfo.CurrentCulture, Strings.MappingVariable_NotDeclared, _variableName);
        }

        /// <summary>
        /// A declared array dimension with literal bounds.
        /// </summary>
        private sealed class ArrayDimension : IArrayDimension
        {
            public Literal Lower { get; private set; }

            public Literal Upper { get; private set; }

            public IExpression LowerBorder
            {
                get { return Lower; }
            }

            public IExpression UpperBorder
            {
                get { return Upper; }
            }

            public static ArrayDimension Parse(string range)
            {
                string[] limits = range.Split(new[] { ".." }, StringSplitOptions.None);
                return new ArrayDimension { Lower = new Literal(limits[0]), Upper = new Literal(limits[1]) };
            }
        }

        private sealed class Literal : ILiteralExpression
        {
            public Literal(string text)
            {
                LongValue = long.Parse(text.Trim(), CultureInfo.InvariantCulture);
            }

            public long LongValue { get; }

            public ICompiledType Type
            {
                get { return null; }
            }
        }

        private static IEnumerable<string> DeclarationTexts(int projectHandle)
        {
            IObjectManager objectManager = SystemInstances.ObjectMgr;
            foreach (Guid objectGuid in objectManager.GetAllObjects(projectHandle))
            {
                if (objectManager.GetObjectToRead(projectHandle, objectGuid).Object is ITextVarDeclObject declaration)
                {
                    yield return declaration.TextDocument.Text;
                }
            }
        }

        /// <summary>The object whose project the name is looked up in.</summary>
        public IMetaObject MetaObject => _metaObject;

        /// <summary>The bit the name ends in ("Var.3", "%IX0.3"), else null.</summary>
        public int? BitIndex { get; private set; }

        /// <summary>The name when it is a direct address (%I, %Q, %M), else null.</summary>
        public string DirectVariable { get; private set; }
    }

    /// <summary>
    /// What <see cref="MappingVariable.IsConstant"/> asks of the variable.
    /// </summary>
    public enum VarConstant
    {
        Is = 1,

        Constant = Is,
    }

    /// <summary>
    /// A binding that maps a device value to an IEC variable.
    /// </summary>
    public interface IMappingVariable
    {
        MappingVariable MappingVariable { get; }
    }

    /// <summary>
    /// Marks a binding property that holds a <see cref="MappingVariable"/>: the device adapter
    /// reads and writes the variable's name in the bound parameter.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class MappingVariableAccessProviderAttribute : Attribute, CodeBase.DeviceBinding.IParameterAccessProvider
    {
        public object Read(_3S.ElreVia.DeviceObject.IDataElement element, object current)
        {
            ((MappingVariable)current).VariableName = element.Value;
            return current;
        }

        public void Write(_3S.ElreVia.DeviceObject.IDataElement element, object value)
        {
            element.Value = ((MappingVariable)value).VariableName ?? string.Empty;
        }

        /// <summary>
        /// The sub-element of a data-location parameter that holds the address expression, as
        /// ADR(expression).
        /// </summary>
        private const string AddressSubElement = "Address";

        /// <summary>
        /// Reads the expression a data-location parameter points at.
        /// </summary>
        public object GetValue(global::DeviceBinding.IDeviceEditorWrapper wrapper, global::DeviceBinding.ParameterReference reference)
        {
            return ExtractExpression(wrapper.GetDataElementValue(ToAddress(reference)));
        }

        /// <summary>
        /// Points a data-location parameter at the expression (an empty one clears it); with save,
        /// the editor is saved.
        /// </summary>
        public void SetValue(global::DeviceBinding.IDeviceEditorWrapper wrapper, global::DeviceBinding.ParameterReference reference, object value, bool save = false)
        {
            string expression = value as string;
            wrapper.SetDataElementValue(string.IsNullOrEmpty(expression) ? string.Empty : "ADR(" + expression + ")", ToAddress(reference));
            if (save)
            {
                wrapper.Save(true);
            }
        }

        /// <summary>
        /// The expression of an address value: the text inside ADR( ); a value without it is
        /// returned as it is.
        /// </summary>
        public static string ExtractExpression(string address)
        {
            if (string.IsNullOrEmpty(address))
            {
                return string.Empty;
            }

            int open = address.IndexOf('(');
            int close = address.LastIndexOf(')');
            return open >= 0 && close > open ? address.Substring(open + 1, close - open - 1).Trim() : address.Trim();
        }

        private static global::DeviceBinding.ParameterReference ToAddress(global::DeviceBinding.ParameterReference reference)
        {
            return new global::DeviceBinding.ParameterReference(reference.ConnectorId, reference.ParameterId, AddressSubElement);
        }
    }
}
