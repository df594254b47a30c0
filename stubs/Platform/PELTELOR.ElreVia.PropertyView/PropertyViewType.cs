// Stand-in for the host platform: how the property view shows and edits an item's value (the kinds the plug-ins ask
// for: an item edited as an expression, one edited as plain text).
namespace PELTELOR.ElreVia.PropertyView
{
    public enum PropertyViewType
    {
        Expression,

        Text,

        TypeMenu,

        TypeComboListEdit,

        TypeControlEditor,

        TypeCheckBox
    }
}
