// Stand-in for the host platform: a named section of a parameter set and its sub-sections.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.DeviceObject
{
    public class ParameterSection : IParameterSection2
    {
        private readonly List<IParameterSection2> _subSections = new List<IParameterSection2>();

        public ParameterSection(string name)
        {
            Name = name;
        }

        public ParameterSection(string name, string description)
            : this(name)
        {
            Description = description;
        }

        public string Name { get; }

        public string Description { get; set; }

        public IParameterSection Section { get; set; }

        public IParameterSection2[] SubSections => _subSections.ToArray();

        public IParameterSection2 AddSubSection(IStringRef name, IStringRef description, int nBefore)
        {
            var section = new ParameterSection(name.Default) { Description = description?.Default, Section = this };
            _subSections.Insert(nBefore < 0 || nBefore > _subSections.Count ? _subSections.Count : nBefore, section);
            return section;
        }

        public void RemoveSubSection(IParameterSection section)
        {
            _subSections.Remove((IParameterSection2)section);
        }
    }
}
