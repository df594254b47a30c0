/*
 * Holder for one executable command: the display name and description shown to users and the
 * identifier used as its key, all fixed at construction and exposed only through read-only
 * properties.
 */
namespace PELTELOR.ElreVia.VisualElem
{
    #region class ExecuteCommandMappingItem

    internal class ExecuteCommandMappingItem
    {
        private string _stName;
        private string _stDescription;
        private string _stIdentifier;

        internal ExecuteCommandMappingItem(string stName, string stDesc, string stIdent)
        {
            this._stName = stName;
            this._stDescription = stDesc;
            _stIdentifier = stIdent;
        }

        public string CommandName
        {
            get { return this._stName; }
        }

        public string CommandDescription
        {
            get { return this._stDescription; }
        }

        public string Identifier
        {
            get { return _stIdentifier; }
        }
    }

    #endregion
}
