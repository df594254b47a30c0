/*
 * Binds three DNP3 address parameters to their labels and numeric inputs through one
 * FormParameterLoader. Reload rebuilds those bindings and reads values from the given connector
 * provider, and Save writes back what the loader holds.
 */
using System.Windows.Forms;
using Evsatro.Forms.Util.ParamLoader;
using Evsatro.Utilities;

namespace Evsatro.Forms.ModulePages.CPU
{
   public partial class CpuSoeAdvancedForm : Form
   {
      private FormParameterLoader _loader;

      public CpuSoeAdvancedForm()
      {
         InitializeComponent();
         Icon = ProductOEMCustomization.FormIcon;
         _loader = new FormParameterLoader(this);
      }

      public void Reload(IConnectorProvider connectorProvider, bool isClient2Enabled)
      {
         // Cleared first so that calling Reload on the same form again starts from an empty set of
         // bindings.
         _loader.Reset();

         // With auto-update off, edits should reach the device only through Save.
         _loader.IsAutoUpdateParameters = false;

         const long DNP3_CLASS_ID = 2147484930L;

         _loader.New.Param(DNP3_CLASS_ID, "SOURCE_ADDRESS")
             .ParamLabel(sourceAddressLabel)
             .NumericUpDown(sourceAddressNud);

         _loader.New.Param(DNP3_CLASS_ID, "DESTINATION_CLIENT_1")
             .ParamLabel(destinationAddressClient1Label)
             .NumericUpDown(destinationAddressClient1Nud);

         _loader.New.Param(DNP3_CLASS_ID, "DESTINATION_CLIENT_2")
             .ParamLabel(destinationAddressClient2Label)
             .NumericUpDown(destinationAddressClient2Nud);

         // The client 2 field stays bound and loaded even when disabled; only editing is blocked.
         destinationAddressClient2Label.Enabled = isClient2Enabled;
         destinationAddressClient2Nud.Enabled = isClient2Enabled;

         // Runs last, once every binding above exists.
         _loader.Reload(connectorProvider);
      }

      public void Save()
      {
         _loader.SaveAllParameters();
      }
   }
}
