namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>The table element's helper: its members' values and ids, and its column templates.</summary>
    public interface ITableComplexElementDelegate
    {
        /// <summary>The integer value of the element's member, or the default when it cannot be read.</summary>
        int GetVisualElemMemberIntValue(string stMemberPath, int iDefault);

        /// <summary>The CRC id of a member path of the element.</summary>
        long CalculateCRCId(string stMemberPath);

        /// <summary>The template node a column is shown with: its own template or the table's column template.</summary>
        ITypeNode GetTemplateNode(ITypeNode columnTypeNode);

        /// <summary>The statement with each occurrence of the token replaced by the replacement.</summary>
        string ReplaceTokenInString(string stStatement, string stToken, string stReplacement);

        /// <summary>Takes the table (or combo box array) element the following calls are about.</summary>
        void Initialize(IVisualElem elem);

        /// <summary>The number of the element's columns.</summary>
        int GetColumnCount();
    }
}
