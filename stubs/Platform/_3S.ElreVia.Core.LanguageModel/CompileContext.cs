// Stand-in for the host platform: the compile context a build leaves of an application: the signatures
// of the POUs and global variable lists of its language models, each by its id (its place in the
// build), with the variables their interfaces declare (`name, name AT %addr : type := init;` lines in
// VAR... END_VAR sections; types as TypeParser reads them). A variable reference `Signature.name`
// names a variable of one of them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace _3S.ElreVia.Core.LanguageModel
{
    internal sealed class CompileContext : ICompileContext
    {
        private static readonly Regex Section = new Regex(@"\b(?<kind>VAR_GLOBAL|VAR_INPUT|VAR_OUTPUT|VAR_IN_OUT|VAR_STAT|VAR_TEMP|VAR)\b(?<flags>(\s+(CONSTANT|RETAIN|PERSISTENT))*)(?<body>.*?)\bEND_VAR\b", RegexOptions.Singleline | RegexOptions.IgnoreCase);
        private static readonly Regex Declaration = new Regex(@"^\s*(?<names>[A-Za-z_]\w*(\s*,\s*[A-Za-z_]\w*)*)\s*(AT\s+%\S+\s*)?:\s*(?<type>[^;]+?)\s*(:=[^;]*)?$", RegexOptions.Singleline | RegexOptions.IgnoreCase);

        private readonly List<Signature> _signatures = new List<Signature>();

        internal CompileContext(Guid applicationGuid, IEnumerable<XElement> models)
        {
            ApplicationGuid = applicationGuid;
            foreach (XElement element in models.SelectMany(lm => lm.Elements()).Where(e => e.Name == "pou" || e.Name == "global-interface"))
            {
                string text = (string)element.Element("interface") ?? string.Empty;
                var signature = new Signature(_signatures.Count, new Guid((string)element.Attribute("id")), (string)element.Attribute("name"), PouType(element, text));
                foreach (Match section in Section.Matches(text))
                {
                    VarFlag flags = Flags(section.Groups["kind"].Value.ToUpperInvariant(), section.Groups["flags"].Value.ToUpperInvariant());
                    foreach (string line in section.Groups["body"].Value.Split(';'))
                    {
                        Match declaration = Declaration.Match(Regex.Replace(line, @"\(\*.*?\*\)|//[^\n]*", string.Empty, RegexOptions.Singleline));
                        if (!declaration.Success)
                            continue;
                        ICompiledType type = new TypeParser(declaration.Groups["type"].Value).ParseTypeDeclaration();
                        foreach (string name in declaration.Groups["names"].Value.Split(',').Select(n => n.Trim()))
                            signature.Variables.Add(new Variable(name, type, flags));
                    }
                }
                _signatures.Add(signature);
            }
        }

        public Guid ApplicationGuid { get; }

        /// <summary>The in-process device holds values in this machine's byte order.</summary>
        public ICodeGenerator Codegenerator { get; } = new CodeGenerator();

        public ISignature GetSignatureById(int nSignatureId) => nSignatureId >= 0 && nSignatureId < _signatures.Count ? _signatures[nSignatureId] : null;

        /// <summary>IEC names are not case-sensitive.</summary>
        public ISignature GetSignature(string stName) => _signatures.FirstOrDefault(s => string.Equals(s.Name, stName, StringComparison.OrdinalIgnoreCase));

        internal int IdOf(ISignature signature) => _signatures.IndexOf((Signature)signature);

        /// <summary>The variable `Signature.name` names and its signature; false for any other expression.</summary>
        internal bool TryResolve(string expression, out ISignature signature, out IVariable variable)
        {
            signature = null;
            variable = null;
            string[] parts = expression.Trim().Split('.');
            if (parts.Length != 2)
                return false;
            signature = GetSignature(parts[0]);
            variable = signature?.All.FirstOrDefault(v => string.Equals(v.Name, parts[1], StringComparison.OrdinalIgnoreCase));
            return variable != null;
        }

        private static Operator PouType(XElement element, string text)
        {
            if (element.Name == "global-interface")
                return Operator.None;
            string first = Regex.Match(text, @"^\s*(\w+)").Groups[1].Value.ToUpperInvariant();
            return first == "PROGRAM" ? Operator.Program : first == "FUNCTION_BLOCK" ? Operator.FunctionBlock : Operator.None;
        }

        private static VarFlag Flags(string kind, string flags)
        {
            VarFlag flag = kind == "VAR_GLOBAL" ? VarFlag.Global : kind == "VAR_INPUT" ? VarFlag.Input : kind == "VAR_OUTPUT" ? VarFlag.Output
                : kind == "VAR_IN_OUT" ? VarFlag.Input | VarFlag.Output : kind == "VAR_STAT" ? VarFlag.Static : kind == "VAR_TEMP" ? VarFlag.Temp : VarFlag.None;
            if (flags.Contains("CONSTANT"))
                flag |= VarFlag.Constant;
            if (flags.Contains("RETAIN"))
                flag |= VarFlag.Retain;
            if (flags.Contains("PERSISTENT"))
                flag |= VarFlag.Persistent;
            return flag;
        }

        private sealed class CodeGenerator : ICodeGenerator
        {
            public bool MotorolaByteOrder => !BitConverter.IsLittleEndian;
        }

        private sealed class Signature : ISignature
        {
            internal Signature(int id, Guid objectGuid, string name, Operator pouType)
            {
                Id = id;
                ObjectGuid = objectGuid;
                Name = name;
                POUType = pouType;
            }

            internal int Id { get; }

            internal List<IVariable> Variables { get; } = new List<IVariable>();

            public Guid ObjectGuid { get; }

            public string Name { get; }

            public string OrgName => Name;

            public Guid MessageGuid => ObjectGuid;

            public IVariable[] All => Variables.ToArray();

            public IVariable[] Constant => Variables.Where(v => v.GetFlag(VarFlag.Constant)).ToArray();

            /// <summary>The stand-in reads no attributes.</summary>
            public bool HasAttribute(string stAttribute) => false;

            public Operator POUType { get; }

            public bool GetFlag(SignatureFlag flag) => false;
        }

        private sealed class Variable : IVariable3
        {
            private readonly VarFlag _flags;

            internal Variable(string name, ICompiledType type, VarFlag flags)
            {
                Name = name;
                OriginalType = type;
                _flags = flags;
            }

            public string OrgName => Name;

            public string Name { get; }

            public IType Type => OriginalType;

            public ICompiledType OriginalType { get; }

            /// <summary>The stand-in's variables are located by the device, not at a direct address.</summary>
            public IDirectVariable Address => null;

            public ISourcePosition SourcePosition => null;

            public IExpression Initial => null;

            public bool HasFlag(VarFlag flag) => (_flags & flag) != 0;

            public bool GetFlag(VarFlag flag) => HasFlag(flag);
        }
    }
}
