// Stand-in for the host platform: the SFC implementation, its element factory and its settings
// property.
using System;
using System.Collections.Generic;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.SFCObject
{
    [TypeGuid("{74f81948-1328-492c-b6c1-a9ea72048b28}")]
    public class SFCImplementationObject : ISFCImplementationObject
    {
        public IMetaObject MetaObject { get; set; }

        public IObject OwnerObject { get; set; }

        public IList<ISFCElement> Elements { get; } = new List<ISFCElement>();

        /// <summary>The implicit flags the chart declares (SFCInit, SFCReset and SFCPause by default).</summary>
        public ISet<Flags> DeclaredFlags { get; } = new HashSet<Flags>();

        public void AddCategoriesAndAttributes()
        {
            DeclaredFlags.Add(Flags.SFCInit);
            DeclaredFlags.Add(Flags.SFCReset);
            DeclaredFlags.Add(Flags.SFCPause);
        }

        public string GetContentString(ref long nPosition, ref int nLength, bool bWord) => string.Empty;

        public string GetPositionText(long nPosition) => nPosition >= 0 && nPosition < Elements.Count ? Elements[(int)nPosition].Name : string.Empty;
    }

    public class SFCElement : ISFCElement
    {
        public SFCElement(string kind)
        {
            Kind = kind;
        }

        public string Kind { get; }

        public string Name { get; set; }

        public bool Initial { get; set; }

        public string Text { get; set; }

        public IList<string> Actions { get; } = new List<string>();
    }

    [TypeGuid("{bab5042c-f193-4f33-8783-01175f3b3267}")]
    public class SFCElementFactory : ISFCElementFactory
    {
        public ISFCElement CreateStep(string stName, bool bInitial) => new SFCElement("Step") { Name = stName, Initial = bInitial };

        public ISFCElement CreateTransition(string stCondition) => new SFCElement("Transition") { Text = stCondition };

        public ISFCElement CreateJump(string stTargetStep) => new SFCElement("Jump") { Text = stTargetStep };
    }

    [TypeGuid("{58548D2C-F1B1-453d-9195-66C94E2A3AE0}")]
    public class SFCSettingsProperty : ISFCProperty2
    {
        private readonly Dictionary<Flags, FlagData> _flags = new Dictionary<Flags, FlagData>();

        public string LibTitle { get; set; }

        public string LibCompany { get; set; }

        public string LibVersion { get; set; }

        public string LibNamespace { get; set; }

        public bool CalcActiveTransOnly { get; set; }

        public bool UseDefaults { get; set; } = true;

        public ISFCPropertyFlagData GetFlagData(Flags flag)
        {
            FlagData data;
            if (!_flags.TryGetValue(flag, out data))
            {
                data = new FlagData();
                _flags[flag] = data;
            }
            return data;
        }

        private sealed class FlagData : ISFCPropertyFlagData
        {
            public bool Declare { get; set; }

            public bool Use { get; set; }
        }
    }
}
