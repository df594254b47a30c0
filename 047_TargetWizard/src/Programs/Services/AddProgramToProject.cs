/*
 * Adds a program POU to a project through the POU service, either with a generated declaration in
 * a given IEC language or with caller-supplied declaration and implementation text.
 */
using System.Collections.Generic;
using System.Linq;

using CdsObjectsHelper.Pous;
using CdsObjectsHelper.Pous.Services;

using CommunityToolkit.Diagnostics;

namespace TargetWizard.Programs.Services
{
    class AddProgramToProject : IAddProgramToProject
    {
        private readonly IAddNewPouToProject addPou;

        public AddProgramToProject(IAddNewPouToProject addPou)
        {
            Guard.IsNotNull(addPou);

            this.addPou = addPou;
        }

        public void Execute(string path, string name, IecLanguage iecLanguage)
        {
            // Passes a null comment, so the generated declaration has no comment line.
            Execute(path, name, iecLanguage, null);
        }

        public void Execute(string path, string name, IecLanguage iecLanguage, string comment)
        {
            string interfaceText = GetInterfaceText(name, comment);
            addPou.Execute(path, name, interfaceText, iecLanguage);
        }

        public void Execute(string path, string name, string interfaceText, string implementText)
        {
            addPou.Execute(path, name, interfaceText, implementText);
        }


        string GetInterfaceText(string name, string comment)
        {
            IEnumerable<string> lines = GetInterfaceLines(name, comment);

            return string.Join("\n", lines);
        }

        IEnumerable<string> GetInterfaceLines(string name, string comment)
        {
            // Example: name Main with comment (* cyclic *) gives four newline-joined lines: the
            // comment as given, PROGRAM Main, VAR and END_VAR; a blank comment leaves the first
            // line out.
            string[] interfaceLines = new[] { $"PROGRAM {name}", "VAR", "END_VAR" };

            if (!string.IsNullOrWhiteSpace(comment))
                return interfaceLines.Prepend(comment);

            return interfaceLines;
        }

    }
}
