using System;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// A text list an integer combo box shows (the checks record it for the manager's text list infos):
    /// its name, its object and, where the object is given, the project it stands in.
    /// </summary>
    internal class ComboboxTextlistInfo : IComboboxTextlistInfo3
    {
        public ComboboxTextlistInfo(string stTextlistName, Guid gdTextlist)
        {
            TextlistName = stTextlistName;
            TextlistGuid = gdTextlist;
        }

        public ComboboxTextlistInfo(string stTextlistName, Guid gdTextlist, IMetaObject metaObject)
            : this(stTextlistName, gdTextlist)
        {
            if (metaObject != null)
                ProjectId = APEnvironment.Engine.Projects.GetProjectByHandle(metaObject.ProjectHandle).Id;
        }

        public string TextlistName { get; private set; }

        public Guid TextlistGuid { get; private set; }

        public string ProjectId { get; private set; }

        /// <summary>Whether the text list holds the texts of a text list enumeration.</summary>
        public bool BelongsToTextListEnumeration { get; set; }
    }
}
