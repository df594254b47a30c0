/*
 * Device editor with a single DPV1 page. The page is created on the first Reload and reused after
 * that. Save and Dispose pass straight to that page.
 */
namespace Evsatro.DiagramEditor.ModulePages.Profibus.Dpv1
{
    using System;

    using _3S.ElreVia.Core.Components;

    /// <summary>
    /// The configuration page editor class.
    /// </summary>
    [TypeGuid("{8B48A254-B9B1-4AFE-8BD1-93A8DAA5E0B1}")]
    public sealed class Dpv1ConfigurationEditor : BaseConfigurationEditor, IDisposable
    {
        private Dpv1ConfigurationEditorPage dpv1ConfigurationEditorPage;

        /// <inheritdoc/>
        public Dpv1ConfigurationEditor()
        {
        }

        /// <inheritdoc/>
        public override void Reload()
        {
            // Building the page here rather than in the constructor lets it use DeviceEditorFrame,
            // and the null check keeps it to a single instance.
            if (Pages == null)
            {
                this.dpv1ConfigurationEditorPage = new Dpv1ConfigurationEditorPage(this.DeviceEditorFrame);

                Pages = new[] { this.dpv1ConfigurationEditorPage };
            }

            this.dpv1ConfigurationEditorPage.Reload();
        }

        /// <inheritdoc/>
        public override void Save(bool bCommit)
        {
            // bCommit is not passed on; the page writes through its own control.
            this.dpv1ConfigurationEditorPage.Save();
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            // The null-conditional covers disposal before any Reload has created the page.
            this.dpv1ConfigurationEditorPage?.Dispose();
        }
    }
}
