// Stand-in for the host platform: the language model manager. POUs are compiled from their declaration and
// implementation documents (structured text); it answers which exprement stands at a source position, gives
// signatures and precompile contexts, visits variables, and finds cross references of variables and POUs.
using System;
using System.Collections.Generic;
using System.Linq;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.POUObject;
using PELTELOR.ElreVia.STObject;
using PELTELOR.ElreVia.VarDeclObject;
using PELTELOR.ElreVia.LanguageModelUtilities;
using PELTELOR.ElreVia.TextDocument;

namespace PELTELOR.ElreVia.Core.LanguageModel
{
    [TypeGuid("{46b78f02-d871-41df-a993-382aff8fc20c}")]
    public class LanguageModelManager : ILanguageModelManager22, IPreCompileUtilities7, ICrossReferenceService4
    {
        public ISourcePosition CreateSourcePosition(int nProjectHandle, Guid objectGuid, long lPosition, short sOffset, short sLength) => new SourcePosition(lPosition, sOffset, sLength, objectGuid);

        public IAccessInfo2 CreateAccessInfo(ISourcePosition position, AccessFlag access, Guid parentObjectGuid, Guid objectGuid) => new AccessInfo(position, access, parentObjectGuid, objectGuid);

        public ICrossReferenceNode CreateNode(string stName, IAccessInfo2 accessInfo, IVariable variable, ISignature signature, CrossRefSearchType searchType, CrossRefOccurence occurence, CrossReferenceMatchType matchType) =>
            new CrossReferenceNode(stName, accessInfo, variable, signature, searchType, occurence, matchType);

        public IPreCompileContext GetPrecompileContext(Guid applicationGuid)
        {
            CompileProjectOf(applicationGuid);
            return new PreCompileContext();
        }

        public IConverterToIEC GetConverterToIEC(bool fConvert, bool bMessage, DisplayMode eDisplayMode)
        {
            return new ConverterToIEC(fConvert, eDisplayMode);
        }

        /// <summary>The compiled POUs of the process, by object GUID.</summary>
        private static readonly Dictionary<Guid, CompiledPou> s_pous = new Dictionary<Guid, CompiledPou>();

        public IScanner CreateScanner(string stSource, bool bIncludeComments, bool bIncludePragmas, bool bIncludeWhitespaces, bool bIncludeEndOfLines)
        {
            return new StScanner(stSource, bIncludeComments, bIncludePragmas, bIncludeWhitespaces, bIncludeEndOfLines);
        }

        public IParser CreateParser(IScanner scanner) => new StParser(scanner, Guid.Empty);

        public ILanguageModelBuilder CreateLanguageModelBuilder() => new LanguageModelBuilder();

        /// <summary>Compiles a POU from its documents; it replaces the POU compiled before for the same object or name.</summary>
        public ISignature Compile(Guid objectGuid, ITextDocument declaration, ITextDocument implementation)
        {
            StPouDeclarationStatement decl = (StPouDeclarationStatement)new StParser(new StScanner(Snippet(declaration), false, false, false, false), objectGuid).ParseVariableDeclarationList();
            StSequenceStatement body = implementation == null ? null : (StSequenceStatement)new StParser(new StScanner(Snippet(implementation), false, false, false, false), objectGuid).ParseStatement();
            CompiledPou pou = new CompiledPou(objectGuid, decl, body, declaration, implementation);
            foreach (Guid other in s_pous.Where(p => p.Value.Name != null && string.Equals(p.Value.Name, pou.Name, StringComparison.OrdinalIgnoreCase)).Select(p => p.Key).ToList())
                s_pous.Remove(other);
            s_pous[objectGuid] = pou;
            return pou.Signature;
        }

        public static string Snippet(ITextDocument document)
        {
            string[] lines = new string[document.LineCount];
            for (int i = 0; i < lines.Length; i++)
                lines[i] = StScanner.LINE_ID_START + document.GetLineId(i).ToString() + StScanner.LINE_ID_END + document.GetLineText(i);
            return string.Join("\n", lines);
        }

        public IExprement FindExpressionAtSourcePosition(ISourcePosition position, WhatToFind whatToFind, out IPreCompileContext context)
        {
            context = new PreCompileContext();
            CompiledPou pou;
            if (position == null || !s_pous.TryGetValue(position.ObjectGuid, out pou) || pou.Body == null)
                return null;
            int nLine = pou.Implementation.FindLineById(position.Position);
            if (nLine < 0)
                return null;
            int nStart = pou.Implementation.GetLineStartOffset(nLine) + position.PositionOffset;
            int nEnd = nStart + position.Length;
            IEnumerable<StNode> covering = Walk(pou.Body).Where(n => n.Position != null && n != pou.Body && n.Start <= nStart && nEnd <= n.End);
            switch (whatToFind)
            {
                case WhatToFind.WhatFindStatement: covering = covering.Where(n => n is IStatement); break;
                case WhatToFind.WhatFindAssignExpression: covering = covering.Where(n => n is IAssignmentExpression && !IsCallArgument(pou.Body, n)); break;
                case WhatToFind.WhatFindCallExpression: covering = covering.Where(n => n is ICallExpression); break;
                default: covering = covering.Where(n => n is IExpression); break;
            }
            return covering.OrderBy(n => n.Position.Length).FirstOrDefault();
        }

        private static bool IsCallArgument(StNode root, StNode node) => Walk(root).OfType<StCallExpression>().Any(c => c.InputAssigns.Contains((IAssignmentExpression)node) || c.OutputAssigns.Contains((IAssignmentExpression)node));

        public IPreCompileContext GetPrecompileContextOfSignature(ISignature signature) => new PreCompileContext();

        public ISignature FindSignature(Guid objectGuid, ref IPreCompileContext precompileContext)
        {
            if (precompileContext == null)
                precompileContext = new PreCompileContext();
            return precompileContext.GetSignature(objectGuid);
        }

        internal static IEnumerable<StNode> Walk(StNode node)
        {
            if (node == null)
                yield break;
            yield return node;
            foreach (StNode child in node.Children)
                foreach (StNode inner in Walk(child))
                    yield return inner;
        }

        public void VisitAllVariables(IVariableVisitor visitor, ISignature signature, IPreCompileContext context, IExprement exprement)
        {
            foreach (StVariableExpression variable in Walk(exprement as StNode).OfType<StVariableExpression>())
                visitor.visit(variable, AccessFlag.Read, new PrecompileScope(signature, context));
        }

        /// <summary>An expression that calls something may change more than its own value.</summary>
        public bool ExpressionHasSideEffects(IExpression expression, ISignature4 signature, IPreCompileContext9 context)
        {
            return Walk(expression as StNode).Any(n => n is StCallExpression);
        }

        /// <summary>
        /// The references of a variable of the POU (its declaration and uses, also as formal parameter in calls of
        /// the POU), or, for the POU's own name, its declaration and the places it is called.
        /// </summary>
        public IList<ICrossReferenceNode> FindReferences(Guid objectGuid, string stVariableName)
        {
            CompileProjectOf(objectGuid);
            CompiledPou target = s_pous[objectGuid];
            List<ICrossReferenceNode> nodes = new List<ICrossReferenceNode>();
            bool bPou = string.Equals(stVariableName, target.Name, StringComparison.OrdinalIgnoreCase);
            StVariable variable = bPou ? null : (StVariable)target.Signature[stVariableName];
            if (!bPou && variable == null)
                return nodes;
            if (bPou && target.Declaration.NameExpression != null)
                nodes.Add(new CrossReferenceNode(target.Name, target.Declaration.NameExpression.Position, AccessFlag.WriteAddress, null));
            if (!bPou)
                nodes.Add(new CrossReferenceNode(variable.Name, variable.NameExpression.Position, AccessFlag.WriteAddress, variable));
            foreach (CompiledPou pou in s_pous.Values.Where(p => p.Body != null))
            {
                HashSet<StNode> done = new HashSet<StNode>();
                foreach (StCallExpression call in Walk(pou.Body).OfType<StCallExpression>())
                {
                    if (!ReferenceEquals(pou.Callee(call), target))
                        continue;
                    if (bPou)
                        nodes.Add(new CrossReferenceNode(target.Name, call.Callee.Position, AccessFlag.ReadAddress, null));
                    foreach (StAssignmentExpression assign in call.InputAssigns.Concat(call.OutputAssigns).Cast<StAssignmentExpression>())
                    {
                        StVariableExpression formal = (assign.KindOf == ELementKind.ELK_ASSIGN_IN ? assign.RValue : assign.LValue) as StVariableExpression;
                        done.Add(formal);
                        if (!bPou && formal != null && string.Equals(formal.Name, variable.Name, StringComparison.OrdinalIgnoreCase))
                            nodes.Add(new CrossReferenceNode(formal.Name, formal.Position, assign.KindOf == ELementKind.ELK_ASSIGN_IN ? AccessFlag.Read : AccessFlag.Write, variable));
                    }
                }
                if (bPou || pou != target)
                    continue;
                foreach (StVariableExpression use in Walk(pou.Body).OfType<StVariableExpression>().Where(v => !done.Contains(v) && string.Equals(v.Name, variable.Name, StringComparison.OrdinalIgnoreCase)))
                    nodes.Add(new CrossReferenceNode(use.Name, use.Position, IsWritten(pou.Body, use) ? AccessFlag.Write : AccessFlag.Read, variable));
            }
            return nodes;
        }

        /// <summary>Compiles the ST POUs of the object manager's project that holds the object anew, from their current text.</summary>
        private static void CompileProjectOf(Guid objectGuid)
        {
            IMetaObject owner = Objects.ObjectManager.FindMetaObject(objectGuid);
            if (owner == null)
                return;
            foreach (IMetaObject mo in new Objects.ObjectManager().GetAllObjects(owner.ProjectHandle))
            {
                IPOUObject pou = mo.Object as IPOUObject;
                ITextVarDeclObject declaration = pou?.Interface as ITextVarDeclObject;
                if (declaration != null)
                    new LanguageModelManager().Compile(mo.ObjectGuid, declaration.TextDocument, (pou.Implementation as ISTImplementationObject)?.TextDocument);
            }
        }

        private static bool IsWritten(StNode body, StVariableExpression use) => Walk(body).OfType<StAssignmentExpression>().Any(a => a.KindOf == ELementKind.ELK_ASSIGN && a.LValue == use);

        /// <summary>Drops what was compiled for the object (in the joined host's models too).</summary>
        public void RemoveLanguageModelOfObject(int nProjectHandle, Guid objectGuid)
        {
            s_pous.Remove(objectGuid);
            s_providedModels.Remove(objectGuid);
            _3S.ElreVia.Core.LanguageModel.LanguageModelManager host = null;
            _3S.ElreVia.Core.Components.ComponentManager.Singleton?.InstanceFactory.TryGetSystemInstance(out host);
            host?.RemoveLanguageModelOfObject(nProjectHandle, objectGuid);
        }

        private static readonly Dictionary<Guid, string> s_providedModels = new Dictionary<Guid, string>();

        /// <summary>The language models the providers put, by the GUID of the provider's object.</summary>
        public static IDictionary<Guid, string> ProvidedLanguageModels => s_providedModels;

        private static CompileEventHandler s_beforeCompile;
        private static bool s_bJoinedHostCompile;

        /// <summary>Raised before the platform compiles an application (one compile for both namespaces); the messages
        /// the handlers add are the compile's.</summary>
        public event CompileEventHandler BeforeCompile
        {
            add
            {
                _3S.ElreVia.Core.LanguageModel.LanguageModelManager host = null;
                if (!s_bJoinedHostCompile && _3S.ElreVia.Core.Components.ComponentManager.Singleton != null && _3S.ElreVia.Core.Components.ComponentManager.Singleton.InstanceFactory.TryGetSystemInstance(out host))
                {
                    host.BeforeCompile += (sender, e) =>
                    {
                        BeforeCompileEventArgs args = new BeforeCompileEventArgs(e.ApplicationGuid);
                        s_beforeCompile?.Invoke(sender, args);
                        foreach (Messages.IMessage message in args.Messages)
                            ((_3S.ElreVia.Core.LanguageModel.BeforeCompileEventArgs)e).AddMessage(new Messages.HostMessage(message));
                    };
                    s_bJoinedHostCompile = true;
                }
                s_beforeCompile += value;
            }
            remove { s_beforeCompile -= value; }
        }

        // The stand-in clears no models wholesale, has no simulation mode and puts out no compile messages of its own,
        // so these are never raised.
        public event EventHandler BeforeClearAll { add { } remove { } }
        public event SimulationModeChangedEventHandler AfterSimulationModeChanged { add { } remove { } }
        public event BeforeMessageOutputEventHandler BeforeMessageOutput { add { } remove { } }
        public event FilterMessageOutputEventHandler FilterMessageOutput { add { } remove { } }
        public event AfterMessageOutputEventHandler AfterMessageOutput { add { } remove { } }

        /// <summary>The ids the platform's compile gave the application (one compile for both namespaces); left as they
        /// are where it was not compiled.</summary>
        public void GetDownloadIds(Guid applicationGuid, ref Guid codeId, ref Guid dataId)
        {
            _3S.ElreVia.Core.LanguageModel.LanguageModelManager host = null;
            _3S.ElreVia.Core.Components.ComponentManager.Singleton?.InstanceFactory.TryGetSystemInstance(out host);
            if (host == null)
                return;
            Guid code, data;
            host.GetCompiledIds(applicationGuid, out code, out data);
            if (code != Guid.Empty)
            {
                codeId = code;
                dataId = data;
            }
        }

        /// <summary>The POUs compiled (the stand-in compiles each POU as its documents ask, for any application).</summary>
        public ICompileContext GetCompileContext(Guid applicationGuid) => new StCompileContext(applicationGuid);

        private sealed class StCompileContext : ICompileContext10
        {
            internal StCompileContext(Guid applicationGuid)
            {
                ApplicationGuid = applicationGuid;
            }

            public Guid ApplicationGuid { get; }

            public ISignature[] AllSignatures => SignaturesOf(ApplicationGuid);

            public ISignature GetSignature(Guid objectGuid) => AllSignatures.FirstOrDefault(s => s.ObjectGuid == objectGuid);

            public ISignature GetSignature(string stName) => AllSignatures.FirstOrDefault(s => string.Equals(s.Name, stName, StringComparison.OrdinalIgnoreCase));

            public ISignature GetSignatureById(int nSignatureId) => AllSignatures.FirstOrDefault(s => s.Id == nSignatureId);

            public IScope CreateGlobalIScope() => new GlobalScope();

            public ISignature4[] GetAllSignaturesFlatEx() => s_pous.Values.Select(p => p.Signature).OfType<ISignature4>().ToArray();

            private sealed class GlobalScope : IScope
            {
            }
        }

        /// <summary>The signatures of the POUs of the application's project, compiled from their current text.</summary>
        private static ISignature[] SignaturesOf(Guid applicationGuid)
        {
            CompileProjectOf(applicationGuid);
            IMetaObject application = Objects.ObjectManager.FindMetaObject(applicationGuid);
            return s_pous.Values.Where(p => application != null && Objects.ObjectManager.FindMetaObject(p.Signature.ObjectGuid)?.ProjectHandle == application.ProjectHandle)
                .Select(p => (ISignature)p.Signature).ToArray();
        }

        /// <summary>A typifier of the application's POUs, in the scope of the signature (-1: the application's). No file
        /// says what the two flags select; the stand-in types the same either way.</summary>
        public IExpressionTypifier CreateTypifier(Guid applicationGuid, int nScopeSignatureId, bool bFlag1, bool bFlag2) => new StTypifier(SignaturesOf(applicationGuid), nScopeSignatureId);

        /// <summary>A structured provider builds its model with the manager's builder; where it builds none, its textual model is taken.
        /// The platform's language models are one for both namespaces: the model is also the joined host's.</summary>
        public void PutLanguageModel(ILanguageModelProvider provider, bool bUpdateNow)
        {
            IObject obj = provider as IObject;
            Guid objectGuid = obj != null && obj.MetaObject != null ? obj.MetaObject.ObjectGuid : Guid.Empty;
            ILanguageModel model = (provider as IStructuredLanguageModelProvider)?.GetStructuredLanguageModel(new LanguageModelBuilder());
            string stModel = model != null ? model.ToString() : provider.GetLanguageModel();
            s_providedModels[objectGuid] = stModel;
            _3S.ElreVia.Core.LanguageModel.LanguageModelManager host = null;
            _3S.ElreVia.Core.Components.ComponentManager.Singleton?.InstanceFactory.TryGetSystemInstance(out host);
            host?.PutLanguageModel(stModel);
        }

        /// <summary>Drops what was compiled for the object and, where asked, for the objects below it.</summary>
        public void RemoveLanguageModelOfObject(int nProjectHandle, Guid objectGuid, bool bIncludingSubObjects)
        {
            RemoveLanguageModelOfObject(nProjectHandle, objectGuid);
            if (bIncludingSubObjects)
                foreach (Guid sub in Objects.ObjectManager.SubObjectGuidsOf(nProjectHandle, objectGuid))
                    RemoveLanguageModelOfObject(nProjectHandle, sub, true);
        }

        private class PreCompileContext : IPreCompileContext9, ICompileContextCommon
        {
            public ISignature[] FindSignature(string stName) =>
                s_pous.Values.Where(p => string.Equals(p.Name, stName, StringComparison.OrdinalIgnoreCase)).Select(p => (ISignature)p.Signature).ToArray();

            public ISignature[] AllSignatures => s_pous.Values.Select(p => (ISignature)p.Signature).ToArray();

            public ISignature GetSignature(Guid objectGuid)
            {
                CompileProjectOf(objectGuid);
                CompiledPou pou;
                return s_pous.TryGetValue(objectGuid, out pou) ? pou.Signature : null;
            }
        }

        private class CompiledPou
        {
            internal CompiledPou(Guid objectGuid, StPouDeclarationStatement declaration, StSequenceStatement body, ITextDocument declarationDocument, ITextDocument implementation)
            {
                Declaration = declaration;
                Body = body;
                Implementation = implementation;
                Name = declaration.Name;
                List<StVariable> variables = new List<StVariable>();
                foreach (StVariableDeclarationListStatement list in declaration.DeclarationLists.Cast<StVariableDeclarationListStatement>())
                    foreach (StVariableDeclarationStatement decl in list.Declarations.Cast<StVariableDeclarationStatement>())
                        foreach (StVariableExpression name in decl.VariableNames.Cast<StVariableExpression>())
                            variables.Add(new StVariable(name, list.Flags, decl.TypeName, decl.TypeExpression));
                Signature = new StSignature(objectGuid, Name, variables.ToArray());
            }

            internal string Name { get; }
            internal StPouDeclarationStatement Declaration { get; }
            internal StSequenceStatement Body { get; }
            internal ITextDocument Implementation { get; }
            internal StSignature Signature { get; }

            /// <summary>The POU a call calls: a function by its name, a function block through an instance variable.</summary>
            internal CompiledPou Callee(StCallExpression call)
            {
                string stCallee = call.Callee.ToString();
                CompiledPou byName = s_pous.Values.FirstOrDefault(p => string.Equals(p.Name, stCallee, StringComparison.OrdinalIgnoreCase));
                if (byName != null)
                    return byName;
                StVariable instance = (StVariable)Signature[stCallee];
                return instance == null ? null : s_pous.Values.FirstOrDefault(p => string.Equals(p.Name, instance.TypeName, StringComparison.OrdinalIgnoreCase));
            }
        }

        /// <summary>Whether the object's build property leaves it out of the build.</summary>
        public bool IsExcludedFromBuild(int nProjectHandle, Guid objectGuid)
        {
            IBuildProperty3 buildProperty = new Objects.ObjectManager().GetMetaObjectStub(nProjectHandle, objectGuid).GetProperty(new Guid("{24568A24-C491-472c-A21F-EE5D33859FAB}")) as IBuildProperty3;
            return buildProperty != null && buildProperty.ExcludeFromBuildLocal;
        }
    }

    public class StVariable : IVariable
    {
        private readonly VarFlag _flags;

        internal StVariable(StVariableExpression name, VarFlag flags, string stTypeName, IExpression typeExpression)
        {
            NameExpression = name;
            _flags = flags;
            TypeName = stTypeName;
            Type = new StType(typeExpression) { Name = stTypeName };
        }

        public string Name => NameExpression.Name;
        public string OrgName => NameExpression.Name;
        public IType Type { get; }
        internal string TypeName { get; }
        internal StVariableExpression NameExpression { get; }
        public bool HasFlag(VarFlag flag) => (_flags & flag) != 0;
        public bool GetFlag(VarFlag flag) => HasFlag(flag);
        public IExpression Address { get; internal set; }
        public IExpression Initial { get; internal set; }
        /// <summary>Where the variable's name stands.</summary>
        public ISourcePosition SourcePosition => NameExpression.Position;
        /// <summary>The stand-in's parser reads no comments or attribute pragmas of a declaration.</summary>
        public string Comment => null;
        public string[] Attributes => new string[0];
        public bool HasAttribute(string stName) => false;
        public string GetAttributeValue(string stName) => null;
        public override string ToString() => Name;

        private class StType : IUserdefType2
        {
            internal StType(IExpression nameExpression) { NameExpression = nameExpression; }
            public IExpression NameExpression { get; }
            public string Name { get; internal set; }
            /// <summary>The elementary types by their names; any other name a user-defined type.</summary>
            public TypeClass Class => Enum.TryParse(Name, true, out TypeClass c) && c != TypeClass.Structure && c != TypeClass.Userdef ? c : TypeClass.Userdef;
        }
    }

    public class StSignature : ISignature4
    {
        internal StSignature(Guid objectGuid, string stName, IVariable[] variables)
            : this(objectGuid, stName, variables, new Messages.IMessage[0])
        {
        }

        internal StSignature(Guid objectGuid, string stName, IVariable[] variables, Messages.IMessage[] messages)
        {
            ObjectGuid = objectGuid;
            Name = stName;
            All = variables;
            Messages = messages;
        }

        public Messages.IMessage[] Messages { get; }

        public Guid ObjectGuid { get; }

        /// <summary>A POU's messages go to its object.</summary>
        public Guid MessageGuid => ObjectGuid;

        /// <summary>A POU's signature is named by its object (its id is the object's hash).</summary>
        public int Id => ObjectGuid.GetHashCode() & int.MaxValue;
        public string Name { get; }
        public string OrgName => Name;

        /// <summary>The stand-in compiles the project's own POUs only.</summary>
        public string LibraryPath => string.Empty;
        public IVariable this[int nVariableId] => All[nVariableId];
        public IVariable[] All { get; }
        public IVariable[] AllInputs => All.Where(v => v.HasFlag(VarFlag.VarInput) || v.HasFlag(VarFlag.VarInOut)).ToArray();
        public IVariable this[string stName] => All.FirstOrDefault(v => string.Equals(v.Name, stName, StringComparison.OrdinalIgnoreCase));

        /// <summary>The attribute pragmas of the declaration (the reader keeps none yet).</summary>
        public string[] Attributes { get; internal set; } = new string[0];

        public bool HasAttribute(string stName) => Attributes.Contains(stName, StringComparer.OrdinalIgnoreCase);
    }

    public class CrossReferenceNode : ICrossReferenceNode2, IAccessInfo
    {
        internal CrossReferenceNode(string stName, ISourcePosition position, AccessFlag access, IVariable variable)
        {
            Name = stName;
            _position = position;
            Access = access;
            Variable = variable;
        }

        /// <summary>A node made by the cross reference service for a caller's own reference (a virtual one, say).</summary>
        internal CrossReferenceNode(string stName, IAccessInfo2 accessInfo, IVariable variable, ISignature signature, CrossRefSearchType searchType, CrossRefOccurence occurence, CrossReferenceMatchType matchType)
            : this(stName, accessInfo.Position, accessInfo.Access, variable)
        {
            _matchType = matchType;
            Signature = signature;
            SearchType = searchType;
            Occurence = occurence;
        }

        private readonly ISourcePosition _position;
        private readonly CrossReferenceMatchType _matchType = CrossReferenceMatchType.FirstDecl;

        public ISignature Signature { get; }
        public CrossRefSearchType SearchType { get; } = CrossRefSearchType.Variable;
        public CrossRefOccurence Occurence { get; }

        public string Name { get; }
        public long Position => _position.Position;
        public short PositionOffset => _position.PositionOffset;
        public short Length => _position.Length;
        public IAccessInfo AccessInfo => this;
        public AccessFlag Access { get; }
        ISourcePosition IAccessInfo.Position => _position;
        public CrossReferenceMatchType MatchType => _matchType;
        public IVariable Variable { get; }
        public string AccessText => Access.ToString();
        public string AddressText => Name;
        public string NameText => Name;
        public bool Shadowed => false;
        public string ShadowedOldText => null;
        public string ShadowedNewText => null;
        public override string ToString() => Name + " @" + Position + ":" + PositionOffset + " " + Access;
    }

    /// <summary>Where and how a reference accesses its name, with the object it stands in and that object's parent.</summary>
    public class AccessInfo : IAccessInfo2
    {
        public AccessInfo(ISourcePosition position, AccessFlag access, Guid parentObjectGuid, Guid objectGuid)
        {
            Position = position;
            Access = access;
            ParentObjectGuid = parentObjectGuid;
            ObjectGuid = objectGuid;
        }

        public AccessFlag Access { get; }
        public ISourcePosition Position { get; }
        public Guid ParentObjectGuid { get; }
        public Guid ObjectGuid { get; }
    }

    /// <summary>The scope variables are visited in: the signature's own variables, else the POUs of the context by name.</summary>
    public class PrecompileScope : IPrecompileScope5
    {
        private readonly ISignature _signature;
        private readonly IPreCompileContext _context;

        public PrecompileScope(ISignature signature, IPreCompileContext context)
        {
            _signature = signature;
            _context = context;
        }

        /// <summary>The variable of the name and the signature it is declared in; for a POU's name, no variable and its signature.</summary>
        internal IVariable Find(string stName, out ISignature signature)
        {
            IVariable variable = _signature?[stName];
            if (variable != null)
            {
                signature = _signature;
                return variable;
            }
            signature = (_context as IPreCompileContext9)?.FindSignature(stName).FirstOrDefault();
            return null;
        }
    }
}
