using System;
using System.Globalization;
using System.Windows.Forms;
using System.Linq;
using System.Text.RegularExpressions;

namespace CodeBase
{
    /// <summary>
    /// Helpers the product's plug-ins share: task intervals and the frame's close button.
    /// </summary>
    public static class CommonCode
    {
        /// <summary>
        /// Splits an interval in microseconds into the value and unit a task object takes: whole
        /// milliseconds as "ms", any other value as "µs".
        /// </summary>
        public static void GetIntervalAndUnit(long microseconds, out string interval, out string unit)
        {
            bool wholeMilliseconds = microseconds % 1000 == 0;
            interval = (wholeMilliseconds ? microseconds / 1000 : microseconds).ToString(CultureInfo.InvariantCulture);
            unit = wholeMilliseconds ? "ms" : "µs";
        }

        /// <summary>
        /// The same for an interval in microseconds written as a number.
        /// </summary>
        public static void GetIntervalAndUnit(string microseconds, out string interval, out string unit)
        {
            GetIntervalAndUnit(long.Parse(microseconds, CultureInfo.InvariantCulture), out interval, out unit);
        }

        /// <summary>
        /// The interval of a task that has no unit, its text read as a whole number.
        /// </summary>
        public static int ParseInterval(string interval)
        {
            return int.Parse(interval, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Keeps the user from closing the form until <see cref="EnableCloseButton"/>.
        /// </summary>
        public static void DisableCloseButton(this Form form)
        {
            form.FormClosing -= CancelUserClosing;
            form.FormClosing += CancelUserClosing;
        }

        public static void EnableCloseButton(this Form form)
        {
            form.FormClosing -= CancelUserClosing;
        }

        private static void CancelUserClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Writes the values of the source's parameters into the target's parameters of the same
        /// ids, but for the excluded ids; a parameter only one of the two sets has is left as it is.
        /// </summary>
        public static void ReplaceValuesOfAllParameters(_3S.ElreVia.DeviceObject.IParameterSet target, _3S.ElreVia.DeviceObject.IParameterSet source, System.Collections.Generic.IEnumerable<long> excludedParameterIds = null)
        {
            foreach (_3S.ElreVia.DeviceObject.IParameter parameter in source)
            {
                if (target.Contains(parameter.Id) && (excludedParameterIds == null || !System.Linq.Enumerable.Contains(excludedParameterIds, parameter.Id)))
                    target.GetParameter(parameter.Id).Value = parameter.Value;
            }
        }

        /// <summary>
        /// Closes every view open in the frame (before a project is closed or another one opened).
        /// </summary>
        public static void CloseAllViews()
        {
            var frame = AP.Deps.Engine.Frame;
            foreach (var view in frame.GetViews())
            {
                frame.CloseView(view);
            }
        }

        /// <summary>The name of a variable without its indexes ("Dev[2]" gives "Dev").</summary>
        public static string GetVariableNameWithoutIndexes(string variableName)
        {
            return Regex.Replace(variableName, @"\[[^\]]*\]", string.Empty).Trim();
        }

        /// <summary>
        /// Whether the variable of the primary project's POU or variable list (the signature) is of
        /// a data type of a library, that is a type named with its library's namespace, such as
        /// LibDataTypes.QUALITY (of an array, its elements' type); <paramref name="dataTypeName"/>
        /// gives the type's name without the namespace (empty when the variable is not found). The
        /// element is one of that type's members, which the library declares, not the project.
        /// </summary>
        public static bool IsLibDataTypeVariable(string signatureName, string variableName, string elementName, out string dataTypeName)
        {
            dataTypeName = string.Empty;
            var objectMgr = _3S.ElreVia.Core.Components.ComponentManager.Singleton.GetSystemInstance<_3S.ElreVia.Core.Objects.IObjectManager7>();
            int projectHandle = AP.Deps.Engine.Projects.PrimaryProject.Handle;
            var declarations = objectMgr.GetAllObjects(projectHandle, signatureName)
                .Select(guid => objectMgr.GetObjectToRead(projectHandle, guid).Object)
                .Select(o => (o as _3S.ElreVia.GVLObject.IGVLObject)?.Interface ?? (o as _3S.ElreVia.POUObject.IPOUObject)?.Interface)
                .Where(declaration => declaration != null);
            foreach (var declaration in declarations)
            {
                Match match = Regex.Match(declaration.GetDeclarationSnippet() ?? string.Empty,
                    @"(?im)^\s*" + Regex.Escape(variableName) + @"\s*(?:AT\s+%\S+\s*)?:\s*(?:ARRAY\s*\[[^\]]*\]\s*OF\s+)?(?<type>[A-Za-z_][\w.]*)");
                if (match.Success)
                {
                    string type = match.Groups["type"].Value;
                    dataTypeName = type.Substring(type.LastIndexOf('.') + 1);
                    return type.Contains(".");
                }
            }
            return false;
        }

        /// <summary>
        /// Set while the system itself imports the function block initialisation objects, whose
        /// names are otherwise reserved (048's FunctionBlockMethodsInitializations).
        /// </summary>
        public static bool IsSystemImportFBInit { get; set; }
    }
}
