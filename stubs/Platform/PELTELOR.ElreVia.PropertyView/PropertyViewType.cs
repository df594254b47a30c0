// Stand-in for the host platform: how the property view shows and edits an item's value (the kinds the plug-ins ask
// for: an item edited as an expression).
namespace PELTELOR.ElreVia.PropertyView
{
    public enum PropertyViewType
    {
        Expression,

        TypeMenu,

        TypeComboListEdit,

        TypeControlEditor,

        TypeCheckBox
    }
}
