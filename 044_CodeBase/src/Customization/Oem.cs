using System;
using System.Globalization;
using System.IO;
using System.Linq;
using CodeBase.Customization.Serializable;

namespace CodeBase.Customization
{
    /// <summary>
    /// The OEM customization file of the product: its project profiles and its texts.
    /// </summary>
    public static class Oem
    {
        private static OemSerializable oemDeserialized;
        private static ProjectProfiles profiles;

        /// <summary>
        /// Gets or sets the file name of the OEM customization file, in the product's working folder.
        /// </summary>
        public static string OEMFileName { get; set; } = "OEM_MasterToolIECXE.xml";

        /// <summary>
        /// Gets the full path of the OEM customization file: in the working folder, or the program's
        /// folder before the product is set up (the launcher reads it first).
        /// </summary>
        public static string OemFilePath
        {
            get { return Path.Combine(ProductDef.WorkingFolder ?? AppDomain.CurrentDomain.BaseDirectory, OEMFileName); }
        }

        /// <summary>
        /// Gets the project profiles of the OEM customization file; the file is read on first use.
        /// </summary>
        public static ProjectProfiles Profiles
        {
            get { return profiles ?? (profiles = new ProjectProfiles(OemDeserialized)); }
        }

        private static OemSerializable OemDeserialized
        {
            get { return oemDeserialized ?? (oemDeserialized = OemSerializable.Load(OemFilePath)); }
        }

        /// <summary>
        /// Gets the text of the OEM customization file for a name in the current UI language: the
        /// text of that language, else of its neutral language, else the text without language;
        /// the name itself when the file holds no text for it.
        /// </summary>
        /// <param name="name">The name of the text.</param>
        /// <returns>The text.</returns>
        public static string GetString(string name)
        {
            var texts = (OemDeserialized.Strings ?? new OemString[0]).Where(text => text.Name == name).ToArray();
            var culture = CultureInfo.CurrentUICulture;
            var text = texts.FirstOrDefault(t => t.Language == culture.Name)
                ?? texts.FirstOrDefault(t => t.Language == culture.TwoLetterISOLanguageName)
                ?? texts.FirstOrDefault(t => string.IsNullOrEmpty(t.Language));
            return text?.Value ?? name;
        }

        /// <summary>
        /// Gets the controllers the OEM customization file allows, each with its runtime systems.
        /// </summary>
        public static OemPlc[] AllowedPlcs
        {
            get { return OemDeserialized.AllowedPlcs ?? new OemPlc[0]; }
        }

        /// <summary>
        /// Gets the new-project wizard's section of the OEM customization file (empty when the file has none).
        /// </summary>
        public static OemWizard Wizard
        {
            get { return OemDeserialized.Wizard ?? (OemDeserialized.Wizard = new OemWizard()); }
        }

        /// <summary>Gets the tasks and POUs a profile puts on the common task page.</summary>
        public static System.Collections.Generic.IEnumerable<IWizardObject> GetCommonObjects(string profileName)
        {
            return GetWizardObjects(profileName, profile => profile.CommonObjects);
        }

        /// <summary>Gets the tasks and POUs a profile puts on the interrupt task page.</summary>
        public static System.Collections.Generic.IEnumerable<IWizardObject> GetInterruptObjects(string profileName)
        {
            return GetWizardObjects(profileName, profile => profile.InterruptObjects);
        }

        /// <summary>Gets the tasks and POUs a profile puts on the free task page.</summary>
        public static System.Collections.Generic.IEnumerable<IWizardObject> GetFreeObjects(string profileName)
        {
            return GetWizardObjects(profileName, profile => profile.FreeObjects);
        }

        private static System.Collections.Generic.IEnumerable<IWizardObject> GetWizardObjects(string profileName, Func<OemProfile, object[]> objects)
        {
            var name = Profiles.FixProfileName(profileName);
            var profile = (OemDeserialized.Profiles?.Profiles ?? new OemProfile[0]).FirstOrDefault(p => p.Name == name);
            var items = profile == null ? null : objects(profile);
            return (items ?? new object[0]).Select(item => item is OemTask task ? (IWizardObject)new Task(task) : new Pou((OemPou)item)).ToArray();
        }

        /// <summary>Gets the task of a profile's task pages by name; null when the profile has none so named.</summary>
        public static BaseTask GetTask(string profileName, string taskName)
        {
            return GetCommonObjects(profileName).Concat(GetInterruptObjects(profileName)).Concat(GetFreeObjects(profileName))
                .OfType<Task>().FirstOrDefault(task => task.TaskName == taskName);
        }

        /// <summary>Gets the first task constraint whose expression matches the task name; null when none does.</summary>
        public static BaseTask GetTaskConstraint(string taskName)
        {
            return (OemDeserialized.TaskConstraints ?? new OemRegularExpression[0])
                .Select(constraint => new RegularExpressionTask(constraint))
                .FirstOrDefault(constraint => constraint.Expression.IsMatch(taskName));
        }

        /// <summary>Gets the default task of the OEM customization file; null when the file has none.</summary>
        public static BaseTask GetDefaultTask()
        {
            return OemDeserialized.DefaultTask == null ? null : new Task(OemDeserialized.DefaultTask);
        }

        /// <summary>Gets whether the profile grants complete access; false for a profile the file does not hold.</summary>
        public static bool GetCompleteAccess(string profileName)
        {
            var name = Profiles.FixProfileName(profileName);
            var profile = (OemDeserialized.Profiles?.Profiles ?? new OemProfile[0]).FirstOrDefault(p => p.Name == name);
            return profile != null && profile.CompleteAccess;
        }

        /// <summary>Gets the task of a profile's task pages that runs the program; null when none does.</summary>
        public static BaseTask GetTaskToProgram(string profileName, string programName)
        {
            return GetCommonObjects(profileName).Concat(GetInterruptObjects(profileName)).Concat(GetFreeObjects(profileName))
                .OfType<Task>().FirstOrDefault(task => task.ProgramName == programName);
        }
    }
}
