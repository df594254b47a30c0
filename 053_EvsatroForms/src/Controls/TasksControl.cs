/*
 * Builds a WinForms panel that shows one caption and one language combo box for each wizard
 * object, grouped by each object's GroupString. It keeps those combos in step with the project's
 * redundancy mode and default language. LoadWizardObjects must run first: it keys each object by a
 * fresh Guid, fills the group and dependency maps, builds the controls, and wires dependent
 * objects to the combo of the program they depend on. The other public methods walk the same maps
 * to refill combos, reselect languages, show or hide rows, or pass the chosen factories to
 * WizardUtil. Each method that takes the two redundancy flags stores them again, so later handler
 * calls see the newest mode.
 */
#pragma warning disable SA1649 // File name should match first type name
namespace Evsatro.Forms.Controls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;
    using global::CodeBase.Customization;
    using global::CodeBase.Guids;
    using global::Evsatro.Forms.Wizard;
    using global::Evsatro.Resources;
    using _3S.ElreVia.DeviceObject;
    using _3S.ElreVia.ImplementationObject;

    public class TasksControl : UserControl
    {
        /// <summary>
        /// Prefix for combo names; SetLanguage names each combo with this prefix plus the program
        /// name, for example cb_MainPrg.
        /// </summary>
        public static readonly string PrefixComboBoxName = "cb_";
        /// <summary>
        /// Maps a group caption key to the generated keys of its objects, in the order they were
        /// added; BuildForm makes one group table per entry.
        /// </summary>
        private Dictionary<string, List<Guid>> _groupedObjects;
        /// <summary>
        /// Maps the key of an object whose combo others depend on to the keys of those dependents;
        /// each key here gets exactly one SelectedValueChanged handler during a load.
        /// </summary>
        private Dictionary<Guid, List<Guid>> _dependences;
        /// <summary>
        /// Maps a per-load key to a wizard object; keys come from Guid.NewGuid, so two equal
        /// objects still get separate entries and separate controls.
        /// </summary>
        private Dictionary<Guid, IWizardObject> _wizardObjects;
        /// <summary>
        /// True when either cluster or CPU redundancy is on.
        /// </summary>
        private bool _redundantProject;
        /// <summary>
        /// Language that BuildForm, ReloadLanguages and the dependency handler reselect; it is set
        /// by SetDefaultLanguage.
        /// </summary>
        private Guid _defaultLanguage;
        private IContainer components;
        private TableLayoutPanel objectsLayout;

        public TasksControl()
        {
            InitializeComponent();

            // Starts empty, so HasObjects is false and the public loops do nothing until
            // LoadWizardObjects runs.
            _groupedObjects = new Dictionary<string, List<Guid>>();
        }

        public bool HasObjects => _groupedObjects != null && _groupedObjects.Count > 0;

        /// <summary>
        /// When true, language lists are loaded as for a redundant project: CreateCombo,
        /// ReloadLanguages and the dependency handler pass it into the redundantProject argument of
        /// GetLanguages. It must be set before LoadWizardObjects to affect the first lists.
        /// </summary>
        public bool IsConverter { get; set; }

        /// <summary>
        /// Replaces all three maps and rebuilds the form, so keys from an earlier load no longer
        /// resolve. First throws if an object's DependsOnProgram names no loaded ProgramName.
        /// </summary>
        public void LoadWizardObjects(IEnumerable<IWizardObject> wizardObjects, bool isClusterRedundantEnabled, bool isCpuRedundancyEnabled)
        {
            _redundantProject = isClusterRedundantEnabled | isCpuRedundancyEnabled;

            _groupedObjects = new Dictionary<string, List<Guid>>();
            _dependences = new Dictionary<Guid, List<Guid>>();
            _wizardObjects = new Dictionary<Guid, IWizardObject>();

            foreach (var obj in wizardObjects)
            {
                _wizardObjects.Add(Guid.NewGuid(), obj);
            }

            var dependedWizardObjects = new List<Guid>();

            foreach (var pair in _wizardObjects)
            {
                if (!_groupedObjects.ContainsKey(pair.Value.GroupString))
                {
                    _groupedObjects.Add(pair.Value.GroupString, new List<Guid>());
                }

                _groupedObjects[pair.Value.GroupString].Add(pair.Key);

                if (!string.IsNullOrEmpty(pair.Value.DependsOnProgram))
                {
                    dependedWizardObjects.Add(pair.Key);
                }
            }

            this.BuildForm();

            // Non skipped pou may depend on main program, it needs to build the form before register the events.
            foreach (var depended in dependedWizardObjects)
            {
                var dependentWizardObject = _wizardObjects[depended];
                // The first object with a matching ProgramName controls the dependent; if several
                // objects share that name, the others never drive it.
                var languageChanger = _wizardObjects.First(wo => wo.Value.ProgramName == dependentWizardObject.DependsOnProgram);

                // Attaches the handler once per controlling combo, however many dependents that
                // combo has; a second subscription would run the handler twice for each change.
                if (!_dependences.ContainsKey(languageChanger.Key))
                {
                    _dependences.Add(languageChanger.Key, new List<Guid>());
                    languageChanger.Value.LanguageControl.SelectedValueChanged += this.OnLanguageControlSelectedValueChanged;
                }

                _dependences[languageChanger.Key].Add(depended);
            }

            // Runs the handler once for each controlling combo, so its dependents match the
            // selection BuildForm just made; for example, a controlling combo left on the empty
            // entry locks its dependents at once.
            foreach (var languageChangerPair in _dependences)
            {
                var languageChanger = _wizardObjects[languageChangerPair.Key];
                this.OnLanguageControlSelectedValueChanged(languageChanger.LanguageControl, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Refills the combos for the new mode and reselects the stored default. LoadLanguages
        /// skips disabled combos, so a dependent locked by the handler keeps its single empty
        /// entry.
        /// </summary>
        public void ReloadLanguages(bool isClusterRedundantEnabled, bool isCpuRedundancyEnabled)
        {
            _redundantProject = isClusterRedundantEnabled | isCpuRedundancyEnabled;

            foreach (var group in _groupedObjects)
            {
                foreach (var objectGuid in group.Value)
                {
                    var wizardObject = _wizardObjects[objectGuid];
                    LoadLanguages(wizardObject, _redundantProject || IsConverter);
                    SetLanguage(_defaultLanguage, _redundantProject, wizardObject);
                }
            }
        }

        /// <summary>
        /// Stores the language for later reloads and applies it to every object now without
        /// refilling the lists; SetLanguage falls back to ST when an object rejects it.
        /// </summary>
        public void SetDefaultLanguage(Guid language, bool isClusterRedundantEnabled, bool isCpuRedundancyEnabled)
        {
            _redundantProject = isClusterRedundantEnabled | isCpuRedundancyEnabled;
            _defaultLanguage = language;

            foreach (var group in _groupedObjects)
            {
                foreach (var objectGuid in group.Value)
                {
                    var wizardObject = _wizardObjects[objectGuid];
                    SetLanguage(language, _redundantProject, wizardObject);
                }
            }
        }

        /// <summary>
        /// Shows or hides each object's label and combo by redundancy mode, then hides a whole
        /// group when every row in its object table is hidden.
        /// </summary>
        public void UpdateControlsState(bool isClusterRedundantEnabled, bool isCpuRedundancyEnabled)
        {
            _redundantProject = isClusterRedundantEnabled | isCpuRedundancyEnabled;

            var controlsToSetVisible = new Dictionary<Control, int>();

            foreach (var group in _groupedObjects)
            {
                foreach (var objectGuid in group.Value)
                {
                    var wizardObject = _wizardObjects[objectGuid];
                    if ((wizardObject.OnlyRedundantProject && !_redundantProject) ||
                        (wizardObject.OnlySimpleProject && _redundantProject))
                    {
                        // The combo's parent is the object table that GenerateControls filled, so
                        // hidden objects are counted per table.
                        var key = wizardObject.LanguageControl.Parent;
                        if (!controlsToSetVisible.ContainsKey(key))
                        {
                            controlsToSetVisible.Add(key, 0);
                        }

                        controlsToSetVisible[key]++;
                        WizardUtil.SetControlsVisibility(false, wizardObject.LabelControl, wizardObject.LanguageControl);
                    }
                    else
                    {
                        if (!controlsToSetVisible.ContainsKey(wizardObject.LanguageControl.Parent))
                        {
                            controlsToSetVisible.Add(wizardObject.LanguageControl.Parent, 0);
                        }

                        WizardUtil.SetControlsVisibility(true, wizardObject.LabelControl, wizardObject.LanguageControl);
                    }
                }
            }

            // Every object table is in this map, with zero when none of its objects is hidden.
            foreach (var pair in controlsToSetVisible)
            {
                // Each object adds a label and a combo, so a table holds two controls per object.
                // With three objects (six controls), two hidden gives 6 > 4 and the group stays
                // visible; three hidden gives 6 > 6, which is false, so the group table (the
                // object table's parent) is hidden.
                pair.Key.Parent.Visible = pair.Key.Controls.Count > (pair.Value * 2);
            }
        }

        /// <summary>
        /// Passes each object and its current combo to WizardUtil.AddProgramToList together with
        /// the caller's map, visiting groups in turn.
        /// </summary>
        public void AddProgramsToList(Dictionary<IWizardObject, IImplementationObjectFactory> programs)
        {
            foreach (var group in _groupedObjects)
            {
                foreach (var objectGuid in group.Value)
                {
                    var wizardObject = _wizardObjects[objectGuid];

                    WizardUtil.AddProgramToList(programs, wizardObject, wizardObject.LanguageControl);
                }
            }
        }

        /// <summary>
        /// Picks the combo value for one object in one of three ways. A Task with its own
        /// DefaultLanguage takes that value and returns at once, without renaming the combo or
        /// changing whether it is enabled. Otherwise the given language is used if IsValidLanguage
        /// accepts it, and if not, the ST implementation factory is used.
        /// </summary>
        private static void SetLanguage(Guid languageGuid, bool redundantProject, IWizardObject wizardObject)
        {
            if (wizardObject is Task task)
            {
                if (task.DefaultLanguage != null)
                {
                    WizardUtil.SelectLanguageComboBoxValue(wizardObject.LanguageControl, task.DefaultLanguage.Value);
                    return;
                }
            }

            if (wizardObject.IsValidLanguage(languageGuid, redundantProject))
            {
                wizardObject.LanguageControl.Name = PrefixComboBoxName + wizardObject.ProgramName;
                // MainPrg and NonSkippedPrg combos are editable only in a non-redundant project
                // with a real choice: two or more entries enable the combo, while one entry or a
                // redundant project disables it.
                if (wizardObject.ProgramName == "MainPrg" || wizardObject.ProgramName == "NonSkippedPrg")
                {
                    wizardObject.LanguageControl.Enabled = !redundantProject && wizardObject.LanguageControl.Items.Count > 1;
                }

                WizardUtil.SelectLanguageComboBoxValue(wizardObject.LanguageControl, languageGuid);
            }
            else
            {
                wizardObject.LanguageControl.Name = PrefixComboBoxName + wizardObject.ProgramName;
                if (wizardObject.ProgramName == "MainPrg" || wizardObject.ProgramName == "NonSkippedPrg")
                {
                    wizardObject.LanguageControl.Enabled = !redundantProject && wizardObject.LanguageControl.Items.Count > 1;
                }

                WizardUtil.SelectLanguageComboBoxValue(wizardObject.LanguageControl, ObjectGuids.STImplementationObjectFactoryGuid);
            }
        }

        /// <summary>
        /// Formats with the invariant culture, so any numbers in the label text do not depend on
        /// the current culture.
        /// </summary>
        private static Label CreateLabel(string format, params object[] args)
        {
            return new Label
            {
                Text = string.Format(CultureInfo.InvariantCulture, format, args),
                Dock = DockStyle.Fill,
                AutoSize = true,
                TextAlign = ContentAlignment.MiddleLeft,
                Margin = new Padding(0, 1, 0, 0),
            };
        }

        /// <summary>
        /// Builds a drop-down list that takes no typed text and fills it from the object's
        /// languages; isConverter is passed in as the redundantProject argument.
        /// </summary>
        private static ComboBox CreateCombo(bool allowDoNotCreate, IWizardObject wizardObject, bool isConverter = false)
        {
            var combo = new ComboBox
            {
                Dock = DockStyle.Fill,
                DropDownStyle = ComboBoxStyle.DropDownList,
                FormattingEnabled = true,
                Margin = new Padding(0, 3, 0, 0),
            };

            if (allowDoNotCreate)
            {
                combo.Items.Add(new ImplObjectFactoryEntry(Guid.Empty, null));
            }

            LoadLanguages(combo, wizardObject, isConverter);

            return combo;
        }

        /// <summary>
        /// removeMargin is used for the object tables nested inside a group table, so they add no
        /// margin of their own.
        /// </summary>
        private static TableLayoutPanel CreateTableLayout(bool removeMargin)
        {
            var table = new TableLayoutPanel
            {
                Dock = DockStyle.Fill,
                AutoSize = true,
            };

            if (removeMargin)
            {
                table.Margin = new Padding(0);
            }

            return table;
        }

        [SuppressMessage(
            "Microsoft.Reliability",
            "CA2000:DisposeObjectsBeforeLosingScope",
            Justification = "This rule does not apply here.")]
        private static void GenerateControls(ref int indexOfControl, TableLayoutPanel tableLayout, IWizardObject wizardObject, bool isConverter = false)
        {
            // An object that is not a Task must be a Pou here, because pou.ProgramName is read
            // without a null check.
            var task = wizardObject as Task;
            var pou = wizardObject as Pou;

            string programViewName = string.Empty;

            if (task != null)
            {
                // A Task shows VisibleProgramName when it is set and falls back to ProgramName; a
                // Pou always shows ProgramName.
                programViewName = string.IsNullOrEmpty(task.VisibleProgramName) ? task.ProgramName : task.VisibleProgramName;
            }
            else
            {
                programViewName = pou.ProgramName;
            }

            var label = CreateLabel(Strings.CommonTaskProgramsControl_ProgramLabel, programViewName);
            var combo = CreateCombo(wizardObject.OptionalObject, wizardObject, isConverter);

            // Each object takes two rows in its table, label then combo, and moves the caller's
            // counter on by two: the first object uses rows 0 and 1, the second rows 2 and 3.
            tableLayout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            tableLayout.Controls.Add(label, column: 0, row: indexOfControl++);

            tableLayout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            tableLayout.Controls.Add(combo, column: 0, row: indexOfControl++);

            // Hands the new controls to the object; the other methods here reach per-object
            // controls only through its LabelControl and LanguageControl.
            wizardObject.SetControls(label, combo);
        }

        /// <summary>
        /// Refreshes the object's current combo, but only while it is enabled, so combos locked by
        /// the dependency handler are left alone.
        /// </summary>
        private static void LoadLanguages(IWizardObject wizardObject, bool redundantProject = false)
        {
            if (wizardObject.LanguageControl.Enabled)
            {
                LoadLanguages(wizardObject.LanguageControl, wizardObject, redundantProject);
            }
        }

        /// <summary>
        /// Clears and refills an enabled combo in the order GetLanguages returns. Guid.Empty
        /// becomes an entry with no factory, and any other Guid gets a factory instance from
        /// ComponentManager. A disabled combo is left untouched.
        /// </summary>
        private static void LoadLanguages(ComboBox combo, IWizardObject wizardObject, bool redundantProject = false)
        {
            if (combo.Enabled)
            {
                combo.Items.Clear();

                foreach (var language in wizardObject.GetLanguages(redundantProject))
                {
                    if (language == Guid.Empty)
                    {
                        combo.Items.Add(new ImplObjectFactoryEntry(Guid.Empty, null));
                    }
                    else
                    {
                        var factory = _3S.ElreVia.Core.Components.ComponentManager.Singleton.CreateInstance<IImplementationObjectFactory>(language);
                        combo.Items.Add(new ImplObjectFactoryEntry(language, factory));
                    }
                }
            }
        }

        [SuppressMessage(
            "Microsoft.Reliability",
            "CA2000:DisposeObjectsBeforeLosingScope",
            Justification = "This rule does not apply here.")]
        private void BuildForm()
        {
            // Clears both the controls and the row styles, including the two row styles set in
            // InitializeComponent, before adding one row per group.
            objectsLayout.Controls.Clear();
            objectsLayout.RowStyles.Clear();

            // One counter serves the rows of objectsLayout and of every group table, so row
            // numbers keep rising across groups, while objectCount restarts at zero for each
            // object table.
            var i = 0;
            foreach (var group in _groupedObjects)
            {
                var groupTable = CreateTableLayout(false);
                objectsLayout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                objectsLayout.Controls.Add(groupTable, column: 0, row: i++);

                // An empty or null result from Oem.GetString means the group gets no caption row.
                var groupString = Oem.GetString(group.Key);
                if (!string.IsNullOrEmpty(groupString))
                {
                    var label = CreateLabel(groupString);
                    groupTable.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                    groupTable.Controls.Add(label, column: 0, row: i++);
                }

                var objectTable = CreateTableLayout(true);
                groupTable.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                groupTable.Controls.Add(objectTable, column: 0, row: i++);

                int objectCount = 0;

                foreach (var objectGuid in group.Value)
                {
                    var wizardObject = _wizardObjects[objectGuid];
                    // Controls are created before the language is set, because SetLanguage works
                    // on the combo that GenerateControls just handed to the object.
                    GenerateControls(ref objectCount, objectTable, wizardObject, this.IsConverter);
                    SetLanguage(_defaultLanguage, _redundantProject, wizardObject);
                }
            }
        }

        /// <summary>
        /// Finds the changed combo's dependents by matching LanguageControl, then locks them when
        /// the empty entry is picked and unlocks them when a real language is picked again. Only
        /// combos registered in LoadWizardObjects are subscribed, so the lookup finds a list for
        /// each of them.
        /// </summary>
        private void OnLanguageControlSelectedValueChanged(object sender, EventArgs e)
        {
            var combo = (ComboBox)sender;
            var selectedLanguage = (ImplObjectFactoryEntry)combo.SelectedItem;

            List<Guid> dependents = null;
            foreach (var pair in _dependences)
            {
                if (_wizardObjects[pair.Key].LanguageControl == combo)
                {
                    dependents = pair.Value;
                    break;
                }
            }

            foreach (var dependent in dependents)
            {
                var dependentWizardObject = _wizardObjects[dependent];
                var depedentCombo = dependentWizardObject.LanguageControl;

                // Is a skipped pou, it can has only one language option (?).
                if (selectedLanguage.FactoryGuid == Guid.Empty)
                {
                    depedentCombo.Items.Clear();
                    depedentCombo.Items.Add(new ImplObjectFactoryEntry(Guid.Empty, null));
                    depedentCombo.SelectedIndex = 0;
                    depedentCombo.Enabled = false;
                }
                else if (!depedentCombo.Enabled)
                {
                    depedentCombo.Enabled = true;
                    LoadLanguages(dependentWizardObject, _redundantProject || IsConverter);
                    SetLanguage(_defaultLanguage, _redundantProject, dependentWizardObject);
                }
            }
        }

        /// <summary>
        /// components is disposed only when disposing is true and it is set; base.Dispose then
        /// releases the control and its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets up a single-column, auto-sizing layout that fills the control; SuspendLayout and
        /// ResumeLayout stop it from laying out after each property is set. BuildForm later
        /// replaces its rows and contents.
        /// </summary>
        private void InitializeComponent()
        {
            this.objectsLayout = new TableLayoutPanel();
            this.SuspendLayout();

            this.objectsLayout.AutoSize = true;
            this.objectsLayout.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.objectsLayout.ColumnCount = 1;
            this.objectsLayout.ColumnStyles.Add(new ColumnStyle());
            this.objectsLayout.Dock = DockStyle.Fill;
            this.objectsLayout.Location = new Point(0, 0);
            this.objectsLayout.Name = "tableLayoutPanel1";
            this.objectsLayout.RowCount = 1;
            this.objectsLayout.RowStyles.Add(new RowStyle());
            this.objectsLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.objectsLayout.Size = new Size(150, 150);
            this.objectsLayout.TabIndex = 0;

            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.objectsLayout);
            this.Name = "TasksControl";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
