// Stand-in for the host platform: the string table of a parameter set; a reference keeps its default text.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.DeviceObject
{
    public class StringTable : IStringTable
    {
        public IStringRef CreateStringRef(string stNamespace, string stIdentifier, string stDefault)
        {
            return new StringRef(stIdentifier, stDefault);
        }

        private sealed class StringRef : IStringRef
        {
            internal StringRef(string identifier, string defaultText)
            {
                Identifier = identifier;
                Default = defaultText;
            }

            public string Identifier { get; }

            public string Default { get; }
        }
    }
}
