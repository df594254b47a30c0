// Stand-in for the host platform: the enumerations of the language model.
using System;

namespace PELTELOR.ElreVia.Core.LanguageModel
{
    [Flags]
    public enum AccessFlag
    {
        None = 0,
        Read = 1,
        Write = 2,
        ReadAddress = 4,
        WriteAddress = 8,
        Structured = 16,

        /// <summary>Named without reading or writing it (an object's name in a setting).</summary>
        Used = 32
    }

    [Flags]
    public enum VarFlag
    {
        None = 0,
        VarInput = 1,
        VarOutput = 2,
        VarInOut = 4,
        Local = 8,
        VarExternal = 16,
        VarConst = 32,
        Global = 64
    }

    public enum ELementKind
    {
        ELK_ASSIGN,
        ELK_ASSIGN_IN,
        ELK_ASSIGN_OUT
    }

    public enum WhatToFind
    {
        WhatFindStatement,
        WhatFindAssignExpression,
        WhatFindExpression,
        WhatFindCallExpression
    }

    /// <summary>The kinds of tokens; some kinds go by two names.</summary>
    public enum TokenType
    {
        Identifier,
        Literal,
        Operator,
        Keyword,
        Comment,
        MultilineComment,
        MultilineMarker,
        AttributeStart,
        AttributePragmaStart,
        Whitespace,
        NewLine,
        LineBreak = NewLine,
        File,
        EOF = File,
        Eot = File
    }

    public enum Operator
    {
        None,
        Comma,
        comma = Comma,
        Semicolon,
        semicolon = Semicolon,
        LeftParentheses,
        RightParentheses,
        Assign,
        OutputAssign,
        Dot,
        Period = Dot,
        Colon,
        Plus,
        Minus,
        Multiply,
        Divide,
        Equal,
        NotEqual,
        Less,
        LessEqual,
        Greater,
        GreaterEqual,
        LeftBracket,
        RightBracket,
        Range,
        Dereference,
        ModeIn,
        Not,
        varGlobalInit,
        VarInput,
        VarInOut,
        NoOp,
        FbInstance,
        Integer,
        VarLocal,
        VISULIB_VAR_INPUT_INPUT,
        VISULIB_VAR_INOUT_INOUT,
        VISULIB_VAR_INOUT_POINTER,
        VISULIB_VAR_EXTERNAL_SYMBOL,
        VISULIB_VAR_CONST,
        VISULIB_INVALID_OP,
        ServerReference,
        ServerInOut,
        InOut,
        InputParameter,
        VarInConst,
        /// <summary>A local variable (VAR).</summary>
        Var,
        // The kinds of a visualisation's interface variables under their IEC names.
        VAR_INPUT = VISULIB_VAR_INPUT_INPUT,
        VAR_IN_OUT = VISULIB_VAR_INOUT_INOUT,
        // The operators and declaration kinds of the visualisation's generated code (032), under
        // each name its callers use.
        AddressOf,
        And,
        Or,
        ParallelOr,
        LogicalBinaryNOT,
        LogicalBinaryOR,
        Conditional,
        SizeOf,
        Reference,
        PragmaDefined,
        PragmaIf,
        varConst,
        VarInputConst,
        /// <summary>A variable declared at an address (AT).</summary>
        VarAt,
        VarStaticLocal,
        /// <summary>No operator recognised yet.</summary>
        Unknown,
        /// <summary>A variable in its owner's own section (VAR_GLOBAL of a list, VAR of a block).</summary>
        Public,
        /// <summary>A call the linker resolves late (its text given as a literal).</summary>
        Late,
        // The operators of the visualisation's variable assignments (032), under the names they use.
        /// <summary>Bitwise AND of integers.</summary>
        BitAnd,
        /// <summary>Shift right: SHR(value, bits).</summary>
        RSHIFT,
        /// <summary>Assigns a list of event handlers (REF=).</summary>
        ASSIGN_EVENT_LIST,
        EXTRACTBUT,
        PROPERTYINFO,
        SYSVAR_GET_LAZY,
        EXTERNALVISUPARAMETER,
        EXTERNALVISUPARAMETEROPT,
        // The kinds of a visualisation's interface variables that stand below a function block's or a VIP interface (036).
        INTERNAL_INTERFACE_CHILD_VARIABLE,
        INTERNAL_INTERFACE_CHILD_STRUCTURE,
        // the ST operators the parser reads that have no other member
        Xor,
        Mod,
        Add = Plus,
        Sub = Minus,
        Eq = Equal,
        Equals = Equal,
        NotEquals = NotEqual,
        Unequals = NotEqual,
        Lesser = Less,
        Smaller = Less,
        LogicalAnd = And,
        LogicalOr = Or,
        LogicalNot = Not,
        BoolNegation = Not,
        AddressOfOperator = AddressOf,
        Adr = AddressOf,
        GetAddress = AddressOf,
        GetAdr = AddressOf,
        Referencing = Reference,
        Constant = varConst,
        /// <summary>A plain declaration (VAR): the kind a declared variable has until another is set.</summary>
        Decl = None,
        VAR_GLOBAL_CONSTANT = varConst,
        /// <summary>A local variable (VAR), under its IEC name.</summary>
        VAR = Var,
        /// <summary>The pointer operator (^), under the name declarations are given it.</summary>
        POINTEROPERATOR = Dereference,
        OR = Or,
        AND = And,
        NOT = Not,
        SIZEOF = SizeOf,
        Ref = Reference,
        ASSIGN = Assign,
        /// <summary>An input of a visualisation's interface: the kind 032's interface parser gives an input is the kind its
        /// interface info keeps as the interface's entries (its inputs).</summary>
        InterfaceEntry = VISULIB_VAR_INPUT_INPUT
    }
}
