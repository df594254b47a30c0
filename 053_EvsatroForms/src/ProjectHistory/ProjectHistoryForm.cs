/*
 * Shows the primary project's recorded occurrences as rows of a details-mode list, one row per
 * occurrence. The constructor builds the controls and then fills the list once, so later changes
 * to the registry are not shown while the form stays open. Each row is a string array whose
 * positions must match the column order set up when the controls are created.
 */
namespace Evsatro.Forms.ProjectHistory
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;
    using _3S.ElreVia.Core;
    using Evsatro.Resources;

    /// <summary>
    /// Form Project History.
    /// </summary>
    public class ProjectHistoryForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private ListView HistoryList;
        private ColumnHeader Action;
        private ColumnHeader Profile;
        private ColumnHeader TargetId;
        private ColumnHeader TargetGuid;
        private ColumnHeader Date;
        private ColumnHeader TargetVersion;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectHistoryForm"/> class.
        /// </summary>
        public ProjectHistoryForm()
        {
            // InitializeComponent must run first because it creates HistoryList, which
            // LoadRegistries fills.
            this.InitializeComponent();
            this.LoadRegistries();

            this.Icon = Evsatro.Utilities.ProductOEMCustomization.Icon;
        }

        private void LoadRegistries()
        {
            // Builds one row in the order Date, Action, Profile, TargetId, TargetVersion,
            // TargetGuid. This must match the columns added in InitializeComponent, since
            // ListViewItem maps array positions to columns.
            string[] FormatOccurrence(License.OccurrenceRegistry.IOccurrence occurrence)
            {
                var culture = CultureInfo.CurrentUICulture;
                // "G" gives the general short date plus long time pattern of the current UI
                // culture.
                var dateTime = occurrence.DateTime.ToString("G", culture);

                return new string[] { dateTime, FormatAction(occurrence), occurrence.ProfileName, occurrence.TargetId, occurrence.TargetVersion, occurrence.TargetGuid.ToString() };
            }

            // Maps the action to a localized label; any value outside the three handled cases
            // gives an empty cell.
            string FormatAction(License.OccurrenceRegistry.IOccurrence occurrence)
            {
                switch (occurrence.Action)
                {
                    case License.OccurrenceRegistry.OccurrenceActionEnum.Created:
                        return string.Format(CultureInfo.InvariantCulture, Strings.ProjectHistory_CreatedAction);
                    case License.OccurrenceRegistry.OccurrenceActionEnum.Saved:
                        return string.Format(CultureInfo.InvariantCulture, Strings.ProjectHistory_SavedAction);
                    case License.OccurrenceRegistry.OccurrenceActionEnum.Updated:
                        return string.Format(CultureInfo.InvariantCulture, Strings.ProjectHistory_UpdatedAction);
                    default:
                        return string.Empty;
                }
            }

            var primaryProject = AP.PrimaryProject;

            // Without a primary project, or with an empty active application GUID, the list stays
            // empty.
            if (primaryProject != null && primaryProject.ActiveApplication != Guid.Empty)
            {
                var project = primaryProject.Handle;
                var registryService = AP.Deps.OccurrenceRegistryService;
                // Select is lazy, so each occurrence is formatted only when the loop below reaches
                // it.
                var registries = Enumerable.Select(registryService.LoadOrCreate(project).Occurrences, FormatOccurrence);

                foreach (string[] item in registries)
                {
                    var listviewItem = new ListViewItem(item);
                    HistoryList.Items.Add(listviewItem);
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">Shows if it should dispose of resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Column headers and form layout come from the form's resources through ApplyResources,
        /// keyed by control name.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Reviewed. Suppression is OK here.")]
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectHistoryForm));
            this.HistoryList = new System.Windows.Forms.ListView();
            this.Date = new System.Windows.Forms.ColumnHeader();
            this.Action = new System.Windows.Forms.ColumnHeader();
            this.Profile = new System.Windows.Forms.ColumnHeader();
            this.TargetId = new System.Windows.Forms.ColumnHeader();
            this.TargetVersion = new System.Windows.Forms.ColumnHeader();
            this.TargetGuid = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();

            this.HistoryList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.Date, this.Action, this.Profile, this.TargetId, this.TargetVersion, this.TargetGuid });
            resources.ApplyResources(this.HistoryList, "HistoryList");
            this.HistoryList.HideSelection = false;
            this.HistoryList.Name = "HistoryList";
            this.HistoryList.UseCompatibleStateImageBehavior = false;
            this.HistoryList.View = System.Windows.Forms.View.Details;
            resources.ApplyResources(this.Date, "Date");
            resources.ApplyResources(this.Action, "Action");
            resources.ApplyResources(this.Profile, "Profile");
            resources.ApplyResources(this.TargetId, "TargetId");
            resources.ApplyResources(this.TargetVersion, "TargetVersion");
            resources.ApplyResources(this.TargetGuid, "TargetGuid");
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;

            this.Controls.Add(this.HistoryList);
            this.Name = "ProjectHistoryForm";
            this.ResumeLayout(false);
        }
    }
}
