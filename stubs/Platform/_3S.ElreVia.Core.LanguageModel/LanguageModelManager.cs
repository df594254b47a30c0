// Stand-in for the host platform: the language model manager. It builds no code: a compile
// tells the before- and after-compile listeners of the application (and, where it found no error,
// the after-code-generation ones), asks the project's objects of both namespaces that give a language
// model for theirs (the second namespace's structured-text POUs as they are written) and reports the
// error pragmas of the application's language models, nothing more. It parses and
// writes IEC literals (2#, 8#, 16#, typed literals such as UINT#5, TRUE/FALSE) and scans
// identifiers and direct addresses.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Globalization;
using System.Text.RegularExpressions;
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.Core.LanguageModel
{
    [TypeGuid("{53bd10e6-6755-46b8-a23e-2c0f8c93796d}")]
    [SystemInterface("_3S.ElreVia.Core.LanguageModel.ILanguageModelManager")]
    public class LanguageModelManager : ILanguageModelManager21, ILanguageModelManager6
    {
        private static readonly string[] Keywords =
        {
            "IF", "THEN", "ELSE", "ELSIF", "END_IF", "FOR", "TO", "BY", "DO", "END_FOR", "WHILE", "END_WHILE", "REPEAT", "UNTIL",
            "END_REPEAT", "CASE", "OF", "END_CASE", "VAR", "END_VAR", "PROGRAM", "FUNCTION", "FUNCTION_BLOCK", "TYPE", "STRUCT",
            "AND", "OR", "XOR", "NOT", "MOD", "TRUE", "FALSE", "RETURN", "EXIT", "AT", "BOOL", "BYTE", "WORD", "DWORD", "LWORD",
            "SINT", "INT", "DINT", "LINT", "USINT", "UINT", "UDINT", "ULINT", "REAL", "LREAL", "STRING", "WSTRING", "TIME"
        };

        public event CompileEventHandler BeforeCompile;

        public event CompileEventHandler AfterCompile;

        public event AddLanguageModelEventHandler AddLateLanguageModel;

        public event CompileEventHandler BeforeLocation;

        public event CompileEventHandler AfterLocation;

        public event CompileEventHandler AfterGenerateCode;

        /// <summary>Not raised: the stand-in holds no signatures.</summary>
        public event SignatureChangedEventHandler SignatureInserted;

        public event SignatureChangedEventHandler SignatureChanged;

        public event SignatureChangedEventHandler SignatureDeleted;

        public void Compile(Guid applicationGuid)
        {
            // A build starts with an empty list of compile messages.
            var storage = ComponentManager.Singleton.GetSystemInstance<Messages.IMessageStorage>();
            var category = ComponentManager.Singleton.InstanceFactory.SystemInstances.OfType<Messages.CompileMessageCategory>().First();
            storage.ClearMessages(category);
            var e = new BeforeCompileEventArgs(applicationGuid);
            PutProvidedLanguageModels(applicationGuid);
            BeforeCompile?.Invoke(this, e);
            AddLateLanguageModel?.Invoke(this, new AddLanguageModelEventArgs(applicationGuid));
            foreach (string error in ErrorPragmas(applicationGuid))
            {
                e.AddMessage(new CompileMessage(error));
            }
            foreach (var message in e.Messages)
            {
                storage.AddMessage(category, message);
            }
            _compileContexts[applicationGuid] = new CompileContext(applicationGuid, ApplicationModels(applicationGuid));
            _compiledIds[applicationGuid] = (IdOf(ApplicationModels(applicationGuid)), IdOf(ApplicationModels(applicationGuid).SelectMany(lm => lm.Descendants("var"))));
            // Its code is generated (the ids above) where the compile itself found no error.
            if (!e.Messages.Any(m => m.Severity == Messages.Severity.Error))
                AfterGenerateCode?.Invoke(this, e);
            AfterCompile?.Invoke(this, e);
        }

        /// <summary>
        /// Before the compile's listeners put theirs, the build asks the objects of the application's project that give a
        /// language model for it, in both namespaces (one host under two namespaces: the second namespace's manager hands
        /// its models on), and takes the second namespace's structured-text POUs below the application (or below none) as
        /// they are written, which that namespace's manager compiles: one compile context for both.
        /// </summary>
        private void PutProvidedLanguageModels(Guid applicationGuid)
        {
            var objects = ComponentManager.Singleton.GetSystemInstance<Objects.ObjectManager>();
            int handle = objects.ProjectHandles.FirstOrDefault(h => objects.ExistsObject(h, applicationGuid));
            if (!objects.ExistsObject(handle, applicationGuid))
                handle = PELTELOR.ElreVia.Core.Objects.ObjectManager.FindMetaObject(applicationGuid)?.ProjectHandle ?? handle;
            foreach (Guid objectGuid in objects.GetAllObjects(handle))
            {
                if (objects.GetObjectToRead(handle, objectGuid).Object is ILanguageModelProvider provider)
                    PutLanguageModel(provider, true);
            }
            foreach (PELTELOR.ElreVia.Core.Objects.IMetaObject mo in new PELTELOR.ElreVia.Core.Objects.ObjectManager().GetAllObjects(handle))
            {
                if (mo.Object is PELTELOR.ElreVia.Core.LanguageModel.ILanguageModelProvider secondProvider)
                {
                    new PELTELOR.ElreVia.Core.LanguageModel.LanguageModelManager().PutLanguageModel(secondProvider, true);
                }
                else if (mo.Object is PELTELOR.ElreVia.POUObject.IPOUObject pou && pou.Interface is PELTELOR.ElreVia.VarDeclObject.ITextVarDeclObject declaration
                    && new[] { applicationGuid, Guid.Empty }.Contains(ApplicationAbove(mo)))
                {
                    PutLanguageModel(new XElement("language-model", new XAttribute("application-id", applicationGuid),
                        new XElement("pou", new XAttribute("id", mo.ObjectGuid), new XAttribute("name", mo.Name),
                            new XElement("interface", declaration.TextDocument.Text),
                            new XElement("body", (pou.Implementation as PELTELOR.ElreVia.STObject.ISTImplementationObject)?.TextDocument.Text))).ToString());
                }
            }
        }

        /// <summary>The application a second-namespace object stands below; Guid.Empty where it stands below none.</summary>
        private static Guid ApplicationAbove(PELTELOR.ElreVia.Core.Objects.IMetaObject mo)
        {
            for (PELTELOR.ElreVia.Core.Objects.IMetaObject parent = mo.ParentMetaObject; parent != null; parent = parent.ParentMetaObject)
            {
                if (parent.Object is PELTELOR.ElreVia.ApplicationObject.IApplicationObject)
                    return parent.ObjectGuid;
            }
            return Guid.Empty;
        }

        private readonly Dictionary<Guid, (Guid CodeId, Guid DataId)> _compiledIds = new Dictionary<Guid, (Guid, Guid)>();

        public void GetCompiledIds(Guid applicationGuid, out Guid codeId, out Guid dataId)
        {
            _compiledIds.TryGetValue(applicationGuid, out (Guid CodeId, Guid DataId) ids);
            codeId = ids.CodeId;
            dataId = ids.DataId;
        }

        private IEnumerable<XElement> ApplicationModels(Guid applicationGuid)
        {
            return LanguageModels.Values.Distinct().Select(XElement.Parse)
                .Where(lm => (string)lm.Attribute("application-id") == applicationGuid.ToString());
        }

        /// <summary>An id that stays while the text stays and changes with it: the MD5 of the elements' text.</summary>
        private static Guid IdOf(IEnumerable<XElement> elements)
        {
            string text = string.Concat(elements.Select(element => element.ToString(SaveOptions.DisableFormatting)));
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                return new Guid(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(text)));
            }
        }

        /// <summary>The texts of the {error '...'} pragmas in the bodies of the application's language models.</summary>
        private IEnumerable<string> ErrorPragmas(Guid applicationGuid)
        {
            return LanguageModels.Values.Distinct().Select(XElement.Parse)
                .Where(lm => (string)lm.Attribute("application-id") == applicationGuid.ToString())
                .SelectMany(lm => lm.Elements("pou").Elements("body"))
                .SelectMany(body => Regex.Matches(body.Value, @"\{error '([^']*)'").Cast<Match>().Select(m => m.Groups[1].Value));
        }

        private sealed class CompileMessage : Messages.IMessage
        {
            internal CompileMessage(string text)
            {
                Text = text;
            }

            public Messages.Severity Severity => Messages.Severity.Error;

            public string Text { get; }
        }

        /// <summary>The language models the providers put, by the id of each POU and global variable list they hold.</summary>
        public IDictionary<Guid, string> LanguageModels { get; } = new Dictionary<Guid, string>();

        public void PutLanguageModel(ILanguageModelProvider provider, bool bUpdateNow)
        {
            // A structured provider builds its model with the manager's builder.
            if (provider is IStructuredLanguageModelProvider structured)
            {
                provider = structured.GetStructuredLanguageModel(new LanguageModelBuilder()) as ILanguageModelProvider;
                if (provider == null)
                    return;
            }
            PutLanguageModel(provider.GetLanguageModel());
        }

        /// <summary>A model as its provider wrote it (the second namespace's manager hands on those put to it).</summary>
        public void PutLanguageModel(string languageModel)
        {
            // A provider with nothing to publish gives an empty model.
            if (string.IsNullOrEmpty(languageModel))
                return;
            foreach (XElement pou in XElement.Parse(languageModel).Elements().Where(e => e.Name == "pou" || e.Name == "global-interface"))
            {
                LanguageModels[new Guid((string)pou.Attribute("id"))] = languageModel;
            }
        }

        public void RemoveLanguageModelOfObject(int nProjectHandle, Guid objectGuid)
        {
            LanguageModels.Remove(objectGuid);
        }

        private readonly Dictionary<Guid, CompileContext> _compileContexts = new Dictionary<Guid, CompileContext>();

        /// <summary>The context the application's last build left; null before its first build.</summary>
        public ICompileContext GetCompileContext(Guid applicationGuid)
        {
            _compileContexts.TryGetValue(applicationGuid, out CompileContext context);
            return context;
        }

        /// <summary>No code is built, so no signature has a scope.</summary>
        public IScope CreateScope(ISignature signature, Guid applicationGuid)
        {
            return null;
        }

        public IConverterFromIEC GetConverterFromIEC()
        {
            return new FromIec();
        }

        public IConverterToIEC GetConverterToIEC(bool fConvert, bool bMessage, DisplayMode eDisplayMode)
        {
            return new ToIec(fConvert, eDisplayMode);
        }

        public IScanner CreateScanner(string stText, bool bVerbatimPragmas, bool bVerbatimComments, bool bVerbatimWhitespaces, bool bEnableIncrementalCompile)
        {
            return new Scanner(stText ?? string.Empty);
        }

        /// <summary>A parser over the text the scanner has not read yet.</summary>
        public IParser CreateParser(IScanner scanner)
        {
            return new TypeParser(((Scanner)scanner).Rest);
        }

        private sealed class FromIec : IConverterFromIEC2
        {
            public void GetInteger(string stLiteral, out object value, out TypeClass typeClass)
            {
                string text = stLiteral.Trim().Replace("_", string.Empty);
                typeClass = TypeClass.DInt;
                int hash = text.IndexOf('#');
                if (hash > 0 && !char.IsDigit(text[0]))
                {
                    typeClass = (TypeClass)Enum.Parse(typeof(TypeClass), text.Substring(0, hash), true);
                    text = text.Substring(hash + 1);
                    hash = text.IndexOf('#');
                }
                bool negative = text.StartsWith("-");
                if (negative || text.StartsWith("+"))
                {
                    text = text.Substring(1);
                }
                ulong number = hash > 0
                    ? Convert.ToUInt64(text.Substring(hash + 1), int.Parse(text.Substring(0, hash), CultureInfo.InvariantCulture))
                    : ulong.Parse(text, CultureInfo.InvariantCulture);
                value = negative ? (object)(-(long)number) : number;
            }

            public void GetLiteralValue(string stLiteral, out object value, out TypeClass typeClass)
            {
                string text = stLiteral.Trim();
                if (string.Equals(text, "TRUE", StringComparison.OrdinalIgnoreCase) || string.Equals(text, "FALSE", StringComparison.OrdinalIgnoreCase))
                {
                    value = GetBoolean(text);
                    typeClass = TypeClass.Bool;
                    return;
                }
                double real;
                if (text.Contains(".") && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out real))
                {
                    value = real;
                    typeClass = TypeClass.LReal;
                    return;
                }
                GetInteger(text, out value, out typeClass);
            }

            public bool GetBoolean(string stLiteral)
            {
                string text = stLiteral.Trim();
                if (string.Equals(text, "TRUE", StringComparison.OrdinalIgnoreCase) || text == "1")
                {
                    return true;
                }
                if (string.Equals(text, "FALSE", StringComparison.OrdinalIgnoreCase) || text == "0")
                {
                    return false;
                }
                throw new FormatException("Not a BOOL literal: " + stLiteral);
            }

            /// <summary>A TIME literal (T#1s500ms, TIME#10ms, ...) in whole milliseconds.</summary>
            public long GetDuration(string stLiteral)
            {
                string text = stLiteral.Trim().Replace("_", string.Empty);
                text = text.Substring(text.IndexOf('#') + 1);
                var units = new Dictionary<string, double> { { "d", 86400000 }, { "h", 3600000 }, { "m", 60000 }, { "s", 1000 }, { "ms", 1 }, { "us", 0.001 }, { "ns", 0.000001 } };
                var parts = Regex.Matches(text, @"(\d+(?:\.\d+)?)(ms|us|ns|d|h|m|s)", RegexOptions.IgnoreCase);
                if (parts.Count == 0)
                    throw new FormatException("Not a TIME literal: " + stLiteral);
                double total = 0;
                foreach (Match part in parts)
                    total += double.Parse(part.Groups[1].Value, CultureInfo.InvariantCulture) * units[part.Groups[2].Value.ToLowerInvariant()];
                return (long)total;
            }
        }

        private sealed class ToIec : IConverterToIEC
        {
            private readonly bool _typed;
            private readonly DisplayMode _mode;

            internal ToIec(bool bTyped, DisplayMode mode)
            {
                _typed = bTyped;
                _mode = mode;
            }

            /// <summary>Integers as GetInteger writes them, booleans as TRUE/FALSE, anything else as its invariant text.</summary>
            public string GetLiteralText(object value, TypeClass typeClass)
            {
                if (typeClass >= TypeClass.Byte && typeClass <= TypeClass.ULInt)
                    return GetInteger(value, typeClass);
                if (value is bool b)
                    return b ? "TRUE" : "FALSE";
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            }

            public string GetInteger(object value, TypeClass typeClass)
            {
                long number = Convert.ToInt64(value, CultureInfo.InvariantCulture);
                string text;
                switch (_mode)
                {
                    case DisplayMode.Hexadecimal:
                        text = "16#" + number.ToString("X", CultureInfo.InvariantCulture);
                        break;
                    case DisplayMode.Binary:
                        text = "2#" + Convert.ToString(number, 2);
                        break;
                    default:
                        text = number.ToString(CultureInfo.InvariantCulture);
                        break;
                }
                return _typed ? typeClass.ToString().ToUpperInvariant() + "#" + text : text;
            }

            public string GetBoolean(bool value)
            {
                string text = value ? "TRUE" : "FALSE";
                return _typed ? "BOOL#" + text : text;
            }

            /// <summary>An IEC STRING literal: quoted with ', where $ and ' are escaped by $.</summary>
            public string GetSingleByteString(string value)
            {
                return "'" + (value ?? string.Empty).Replace("$", "$$").Replace("'", "$'") + "'";
            }
        }

        private sealed class Token : IToken
        {
            internal Token(TokenType type, string text)
            {
                Type = type;
                Text = text;
            }

            public TokenType Type { get; }

            internal string Text { get; }
        }

        private sealed class Scanner : IScanner
        {
            private static readonly Regex Next = new Regex(
                @"\G\s*(?:(?<dv>%[IQM][XBWDL]?\d+(?:\.\d+)*)|(?<typed>[A-Za-z_][A-Za-z0-9_]*#[-+]?[0-9A-Za-z_#.]+)|(?<id>[A-Za-z_][A-Za-z0-9_]*)|(?<lit>[0-9][0-9#_A-Fa-f.]*)|(?<str>'[^']*')|(?<op>\S))");

            private string _text;
            private int _position;

            internal Scanner(string text)
            {
                _text = text;
            }

            internal string Rest => _text.Substring(_position);

            public void Initialize(string stText)
            {
                _text = stText ?? string.Empty;
                _position = 0;
            }

            public void GetInteger(IToken token, out ulong ulValue, out bool bOverflow, out Operator op, out bool bError)
            {
                ulValue = 0;
                bOverflow = false;
                bError = false;
                op = Operator.None;
                try
                {
                    object value;
                    TypeClass typeClass;
                    new FromIec().GetInteger(((Token)token).Text, out value, out typeClass);
                    ulValue = unchecked((ulong)Convert.ToInt64(value is ulong ? (long)(ulong)value : value, CultureInfo.InvariantCulture));
                }
                catch (OverflowException)
                {
                    bOverflow = true;
                }
                catch (Exception)
                {
                    bError = true;
                }
            }

            public void GetReal(IToken token, out double dValue, out Operator op, out bool bError)
            {
                string text = ((Token)token).Text;
                op = Operator.None;
                bError = !double.TryParse(text.Substring(text.LastIndexOf('#') + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out dValue);
            }

            public bool GetBoolean(IToken token)
            {
                string text = ((Token)token).Text;
                return new FromIec().GetBoolean(text.Substring(text.LastIndexOf('#') + 1));
            }

            public Operator GetOperator(IToken token)
            {
                switch (((Token)token).Text)
                {
                    case "+":
                        return Operator.Plus;
                    case "-":
                        return Operator.Minus;
                    case "*":
                        return Operator.Mul;
                    case "/":
                        return Operator.Div;
                    default:
                        // The declaration keywords, which the older token reading gives as operators.
                        switch (((Token)token).Text.ToUpperInvariant())
                        {
                            case "PROGRAM":
                                return Operator.Program;
                            case "FUNCTION":
                                return Operator.Function;
                            case "FUNCTION_BLOCK":
                                return Operator.FunctionBlock;
                            case "TYPE":
                                return Operator.Type;
                            default:
                                return Operator.None;
                        }
                }
            }

        public int GetNext(out IToken token)
            {
                Match m = Next.Match(_text, _position);
                if (!m.Success)
                {
                    token = new Token(TokenType.EndOfText, string.Empty);
                    return 0;
                }
                _position = m.Index + m.Length;
                string text = m.Value.Trim();
                string value = text.Substring(text.IndexOf('#') + 1);
                TokenType type = m.Groups["dv"].Success ? TokenType.DirectVariableToken
                    : m.Groups["typed"].Success ? (value == "TRUE" || value == "FALSE" ? TokenType.Keyword | TokenType.KeBuL
                        : value.Contains(".") ? TokenType.Literal | TokenType.RealLiteral : TokenType.Integer)
                    : m.Groups["id"].Success ? (text == "TRUE" || text == "FALSE" ? TokenType.Keyword | TokenType.KeBuL
                        : Array.IndexOf(Keywords, text.ToUpperInvariant()) >= 0 ? TokenType.Keyword : TokenType.Identifier)
                    : m.Groups["lit"].Success ? (text.Contains(".") ? TokenType.Literal | TokenType.RealLiteral : TokenType.Integer)
                    : m.Groups["str"].Success ? TokenType.Literal | TokenType.String
                    : text == "," ? TokenType.Operator | TokenType.Comma : TokenType.Operator;
                token = new Token(type, text);
                return m.Length;
            }

            public int Match(TokenType type, bool bSkipWhitespace, out IToken token)
            {
                int start = _position;
                int length = GetNext(out token);
                if (token.Type != type)
                {
                    _position = start;
                    return 0;
                }
                return length;
            }

            public string GetTokenText(IToken token)
            {
                return ((Token)token).Text;
            }

            public void GetDirectVariable(IToken token, out DirectVariableLocation location, out DirectVariableSize size, out int[] indices, out bool bIncomplete)
            {
                Match m = Regex.Match(((Token)token).Text, @"^%(?<l>[IQM])(?<s>[XBWDL]?)(?<n>\d+(?:\.\d+)*)$");
                bIncomplete = !m.Success;
                location = !m.Success || m.Groups["l"].Value == "I" ? DirectVariableLocation.Input
                    : m.Groups["l"].Value == "Q" ? DirectVariableLocation.Output : DirectVariableLocation.Memory;
                size = (DirectVariableSize)Math.Max(0, "XBWDL".IndexOf(m.Groups["s"].Value.Length == 0 ? "X" : m.Groups["s"].Value, StringComparison.Ordinal));
                indices = m.Success ? m.Groups["n"].Value.Split('.').Select(n => int.Parse(n, CultureInfo.InvariantCulture)).ToArray() : new int[0];
            }

            /// <summary>The older form of GetNext: keywords come as operators, named by GetOperator.</summary>
            TokenType IScanner.GetNext(ref IToken token)
            {
                GetNext(out token);
                TokenType type = token.Type == TokenType.Keyword ? TokenType.Operator : token.Type;
                token = new Token(type, ((Token)token).Text);
                return type;
            }

            public string GetIdentifier(IToken token)
            {
                return ((Token)token).Text;
            }
        }

        /// <summary>A reference to the expression in the application; the device stand-in resolves it.</summary>
        public IVarRef GetVarReference(Guid applicationGuid, string stExpression)
        {
            // The expression names its variable whatever blanks surround it.
            stExpression = stExpression.Trim();
            var varRef = new VarRef(applicationGuid, stExpression);
            if (_compileContexts.TryGetValue(applicationGuid, out CompileContext context))
            {
                // A variable of the application as last built has its type, its signature and a place on the device.
                if (context.TryResolve(stExpression, out ISignature signature, out IVariable variable))
                {
                    varRef.Type = variable.OriginalType;
                    varRef.SignatureId = context.IdOf(signature);
                    varRef.AddressInfo = varRef;
                }
                // A name the built signature does not declare names no variable.
                else if (signature != null)
                {
                    varRef.NamesNoVariable = true;
                }
            }
            return varRef;
        }

        /// <summary>No code is compiled here, so no instance path holds variables.</summary>
        public IVarRef[] GetAllVarReferences(string stInstancePath, string[] filter)
        {
            return new IVarRef[0];
        }

        private sealed class VarRef : IVarRef2, IExpression, IAddressInfo
        {
            private readonly string _expression;

            internal VarRef(Guid applicationGuid, string expression)
            {
                ApplicationGuid = applicationGuid;
                _expression = expression;
            }

            public Guid ApplicationGuid { get; }

            public IExpression WatchExpression => NamesNoVariable ? null : this;

            internal bool NamesNoVariable { get; set; }

            public string Expression => _expression;

            /// <summary>The variable's type in the application as last built; null when it names none.</summary>
            public ICompiledType Type { get; set; }

            /// <summary>The signature the variable is declared in; -1 when it names none.</summary>
            public int SignatureId { get; set; } = -1;

            public IAddressInfo AddressInfo { get; set; }

            public override string ToString() => _expression;
        }

        private readonly LanguageModelBuilder.Model _ownModel = new LanguageModelBuilder.Model(Guid.Empty);

        /// <summary>A POU added to the manager itself is kept like a provider's, in a model of no application.</summary>
        public void AddPou(ILMPOU pou)
        {
            _ownModel.AddPou(pou);
            PutLanguageModel(_ownModel, true);
        }

        public void AddGlobalVariableList(ILMGlobVarlist gvl)
        {
            _ownModel.AddGlobalVariableList(gvl);
            PutLanguageModel(_ownModel, true);
        }

        /// <summary>The signatures of every application of the open projects; the stand-in has no library or hidden ones.</summary>
        public ISignature[] AllPrecompiledSignatures(bool includeLibraries, bool includeHidden)
        {
            var objects = ComponentManager.Singleton.GetSystemInstance<Objects.ObjectManager>();
            return objects.ProjectHandles
                .SelectMany(h => objects.GetAllObjects(h).Where(g => typeof(_3S.ElreVia.ApplicationObject.IApplicationObject).IsAssignableFrom(objects.GetMetaObjectStub(h, g).ObjectType)))
                .SelectMany(g => GetPrecompileContext(g)?.AllSignatures ?? new ISignature[0])
                .ToArray();
        }

        /// <summary>The application's global variable lists as the object manager holds them, in its folders too.</summary>
        public IPreCompileContext GetPrecompileContext(Guid applicationGuid)
        {
            var objects = ComponentManager.Singleton.GetSystemInstance<Objects.ObjectManager>();
            int handle = objects.ProjectHandles.FirstOrDefault(h => objects.ExistsObject(h, applicationGuid));
            if (!objects.ExistsObject(handle, applicationGuid))
                return null;
            var signatures = new List<ISignature>();
            var pending = new Queue<Guid>(objects.GetMetaObjectStub(handle, applicationGuid).SubObjectGuids);
            while (pending.Count > 0)
            {
                var stub = objects.GetMetaObjectStub(handle, pending.Dequeue());
                if (typeof(GVLObject.IGVLObject).IsAssignableFrom(stub.ObjectType))
                    signatures.Add(new Signature(stub.ObjectGuid, stub.Name));
                foreach (Guid child in stub.SubObjectGuids)
                    pending.Enqueue(child);
            }
            return new PreCompileContext(signatures.ToArray());
        }

        private sealed class PreCompileContext : IPreCompileContext12
        {
            internal PreCompileContext(ISignature[] gvlSignatures)
            {
                GVLSignatures = gvlSignatures;
            }

            public ISignature[] GVLSignatures { get; }

            public ISignature[] AllSignatures => GVLSignatures;

            public ISignature GetSignature(Guid objectGuid) => AllSignatures.FirstOrDefault(s => s.ObjectGuid == objectGuid);

            /// <summary>IEC names are not case-sensitive.</summary>
            public ISignature GetSignature(string name) => AllSignatures.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase));

            /// <summary>The stand-in's names are all global, so every object's scope is the context.</summary>
            public IPreCompileScope CreatePrecompileScope(Guid objectGuid) => new Scope(this);

            private sealed class Scope : IPreCompileScope
            {
                private readonly PreCompileContext _context;

                internal Scope(PreCompileContext context)
                {
                    _context = context;
                }

                public ISignature FindSignatureGlobal(string name) => _context.GetSignature(name);
            }
        }

        private sealed class Signature : ISignature
        {
            internal Signature(Guid objectGuid, string name)
            {
                ObjectGuid = objectGuid;
                Name = name;
            }

            public Guid ObjectGuid { get; }

            public string Name { get; }

            public string OrgName => Name;

            public Guid MessageGuid => ObjectGuid;

            /// <summary>The stand-in reads no declarations, so a signature holds no variables and no attributes.</summary>
            public IVariable[] All { get; } = new IVariable[0];

            public IVariable[] Constant => All;

            public bool HasAttribute(string stAttribute) => false;

            /// <summary>The stand-in's signatures are global variable lists, which declare no POU.</summary>
            public Operator POUType => Operator.None;

            /// <summary>No declaration is read, so no flag is set.</summary>
            public SignatureFlag Flags => SignatureFlag.None;

            public bool GetFlag(SignatureFlag flag) => (Flags & flag) != 0;
        }

        /// <summary>No code is built or downloaded, so no application holds a download context to clear.</summary>
        public void ClearDownloadContext(Guid applicationGuid)
        {
        }

        public bool CanConvertRaw(byte[] rawValue, IType type, Guid applicationGuid, ByteOrder byteOrder)
        {
            int size = RawSize(type);
            return rawValue != null && size > 0 && rawValue.Length >= size;
        }

        public object ConvertRaw(byte[] rawValue, IType type, Guid applicationGuid, ByteOrder byteOrder)
        {
            if (!CanConvertRaw(rawValue, type, applicationGuid, byteOrder))
            {
                throw new ArgumentException("The bytes hold no value of the type " + type);
            }
            byte[] bytes = InMachineOrder(rawValue.Take(RawSize(type)).ToArray(), byteOrder);
            switch (type.Class)
            {
                case TypeClass.Bool: return bytes[0] != 0;
                case TypeClass.Byte: case TypeClass.USInt: return bytes[0];
                case TypeClass.SInt: return (sbyte)bytes[0];
                case TypeClass.Word: case TypeClass.UInt: return BitConverter.ToUInt16(bytes, 0);
                case TypeClass.Int: return BitConverter.ToInt16(bytes, 0);
                case TypeClass.DWord: case TypeClass.UDInt: return BitConverter.ToUInt32(bytes, 0);
                case TypeClass.DInt: return BitConverter.ToInt32(bytes, 0);
                case TypeClass.LWord: case TypeClass.ULInt: return BitConverter.ToUInt64(bytes, 0);
                case TypeClass.LInt: return BitConverter.ToInt64(bytes, 0);
                case TypeClass.Real: return BitConverter.ToSingle(bytes, 0);
                default: return BitConverter.ToDouble(bytes, 0);
            }
        }

        public byte[] ConvertToRaw(object value, IType type, Guid applicationGuid, ByteOrder byteOrder)
        {
            IFormatProvider invariant = CultureInfo.InvariantCulture;
            byte[] bytes;
            switch (type.Class)
            {
                case TypeClass.Bool: bytes = new[] { (byte)(Convert.ToBoolean(value, invariant) ? 1 : 0) }; break;
                case TypeClass.Byte: case TypeClass.USInt: bytes = new[] { Convert.ToByte(value, invariant) }; break;
                case TypeClass.SInt: bytes = new[] { (byte)Convert.ToSByte(value, invariant) }; break;
                case TypeClass.Word: case TypeClass.UInt: bytes = BitConverter.GetBytes(Convert.ToUInt16(value, invariant)); break;
                case TypeClass.Int: bytes = BitConverter.GetBytes(Convert.ToInt16(value, invariant)); break;
                case TypeClass.DWord: case TypeClass.UDInt: bytes = BitConverter.GetBytes(Convert.ToUInt32(value, invariant)); break;
                case TypeClass.DInt: bytes = BitConverter.GetBytes(Convert.ToInt32(value, invariant)); break;
                case TypeClass.LWord: case TypeClass.ULInt: bytes = BitConverter.GetBytes(Convert.ToUInt64(value, invariant)); break;
                case TypeClass.LInt: bytes = BitConverter.GetBytes(Convert.ToInt64(value, invariant)); break;
                case TypeClass.Real: bytes = BitConverter.GetBytes(Convert.ToSingle(value, invariant)); break;
                case TypeClass.LReal: bytes = BitConverter.GetBytes(Convert.ToDouble(value, invariant)); break;
                default: throw new ArgumentException("No raw form for the type " + type);
            }
            return InMachineOrder(bytes, byteOrder);
        }

        /// <summary>The size of an elementary type's value; 0 for any other type.</summary>
        private static int RawSize(IType type)
        {
            switch (type?.Class)
            {
                case TypeClass.Bool: case TypeClass.Byte: case TypeClass.USInt: case TypeClass.SInt: return 1;
                case TypeClass.Word: case TypeClass.UInt: case TypeClass.Int: return 2;
                case TypeClass.DWord: case TypeClass.UDInt: case TypeClass.DInt: case TypeClass.Real: return 4;
                case TypeClass.LWord: case TypeClass.ULInt: case TypeClass.LInt: case TypeClass.LReal: return 8;
                default: return 0;
            }
        }

        /// <summary>Swaps the bytes between the byte order and this machine's (the swap is its own inverse).</summary>
        private static byte[] InMachineOrder(byte[] bytes, ByteOrder byteOrder)
        {
            if ((byteOrder == ByteOrder.MotorolaWord) == BitConverter.IsLittleEndian)
            {
                Array.Reverse(bytes);
            }
            return bytes;
        }

        /// <summary>The signature of the object in the precompile context of the application it stands in.</summary>
        public ISignature FindSignature(Guid objectGuid, out IPreCompileContext precompileContext)
        {
            var objects = ComponentManager.Singleton.GetSystemInstance<Objects.ObjectManager>();
            int handle = objects.ProjectHandles.FirstOrDefault(h => objects.ExistsObject(h, objectGuid));
            precompileContext = null;
            if (!objects.ExistsObject(handle, objectGuid))
                return null;
            var stub = objects.GetMetaObjectStub(handle, objectGuid);
            while (stub != null && !typeof(_3S.ElreVia.ApplicationObject.IApplicationObject).IsAssignableFrom(stub.ObjectType))
                stub = stub.ParentObjectGuid == Guid.Empty ? null : objects.GetMetaObjectStub(handle, stub.ParentObjectGuid);
            precompileContext = stub == null ? null : GetPrecompileContext(stub.ObjectGuid);
            return precompileContext?.GetSignature(objectGuid);
        }

        /// <summary>Whether the build property the object carries leaves it out of the build.</summary>
        public bool IsExcludedFromBuild(int nProjectHandle, Guid objectGuid)
        {
            var objects = ComponentManager.Singleton.GetSystemInstance<Objects.ObjectManager>();
            return objects.GetMetaObjectStub(nProjectHandle, objectGuid).Properties.OfType<IBuildProperty>().Any(p => p.ExcludeFromBuild);
        }
    }
}
