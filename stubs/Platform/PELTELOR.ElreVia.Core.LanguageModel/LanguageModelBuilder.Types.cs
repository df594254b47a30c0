// Stand-in for the host platform: the builder parses a type given as IEC text (the return
// types and type tests of the visualisation's generated code).
using System;

namespace PELTELOR.ElreVia.Core.LanguageModel
{
    public partial interface ILanguageModelBuilder3
    {
        ICompiledType ParseType(string stType);

        ICompiledType ParseType(string stType, bool bImplicit);
    }

    public partial class LanguageModelBuilder
    {
        public ICompiledType ParseType(string stType)
        {
            return ParseType(stType, false);
        }

        public ICompiledType ParseType(string stType, bool bImplicit)
        {
            if (stType == null)
                throw new ArgumentNullException("stType");
            return new CompiledType(stType.Trim());
        }

        /// <summary>A type of the given IEC text; an elementary type name gives its class, any other a user-defined one.</summary>
        private sealed class CompiledType : ICompiledType
        {
            internal CompiledType(string stName)
            {
                Name = stName;
                TypeClass typeClass;
                Class = stName.Length > 0 && !char.IsDigit(stName[0]) && Enum.TryParse(stName, true, out typeClass) ? typeClass : TypeClass.Userdef;
            }

            public string Name { get; }

            public TypeClass Class { get; }

            public override string ToString()
            {
                return Name;
            }
        }
    }
}
