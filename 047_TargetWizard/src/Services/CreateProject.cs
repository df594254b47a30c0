/*
 * Creates a new primary project at a file path and adds the wizard's target to it. When the
 * options ask for it, the project goes into a subfolder named after the project, numbered if a
 * folder of that name already exists. A model-resolution failure from AddTarget is recorded as an
 * error in the message storage before it is rethrown.
 */
using System.IO;
using System.Xml.Linq;

using CommunityToolkit.Diagnostics;

using TargetWizard.Messages;
using TargetWizard.Options;

using Utility.Xml.Exceptions;

using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Messages;

namespace TargetWizard.Services
{
    [TypeGuid("{7FF1AA14-A6E0-4570-B76A-94C08C63623D}")]
    class CreateProject : ICreateProject
    {
        private readonly IAddTarget addTarget;
        private readonly IProjects projects;
        private readonly ITargetWizardMessageStorage messageStorage;
        private readonly ITargetWizardOptions options;

        public CreateProject()
            : this(AP.Deps.AddTarget, AP.Deps.Engine.Projects, AP.Deps.TargetWizardMessageStorage, AP.Deps.TargetWizardOptions)
        { }

        public CreateProject(IAddTarget addTarget, IProjects projects, ITargetWizardMessageStorage messageStorage, ITargetWizardOptions options)
        {
            Guard.IsNotNull(addTarget);
            Guard.IsNotNull(projects);
            Guard.IsNotNull(messageStorage);
            Guard.IsNotNull(options);

            this.addTarget = addTarget;
            this.projects = projects;
            this.messageStorage = messageStorage;
            this.options = options;
        }


        public IProject Execute(string projectFilePath, XDocument wizardXmlDoc)
        {
            Guard.IsNotNullOrWhiteSpace(projectFilePath);
            Guard.IsNotNull(wizardXmlDoc);

            string projectDirectoryPath = Path.GetDirectoryName(projectFilePath);
            string projectFileName = Path.GetFileName(projectFilePath);
            string projectName = Path.GetFileNameWithoutExtension(projectFilePath);

            // Example: C:\P\Demo.project gives folder C:\P\Demo, or C:\P\Demo (1), Demo (2) and so
            // on while those exist; the file name stays Demo.project.
            string projectDirectory = options.CreateDirectoryForProject ? GetUniqueProjectDirectoryPath(Path.Combine(projectDirectoryPath, projectName)) : projectDirectoryPath;

            IProject project = projects.CreateProject(projectDirectory, projectFileName, ProjectAttributes.Primary, ProjectAttributes.ProvidesLanguageModel);
            try
            {
                addTarget.Execute(project.Handle, wizardXmlDoc);
            }
            catch (UnexpectedValueException e)
            {
                messageStorage.AddMessage(Severity.Error, e.Message);
                // Only UnexpectedValueException is recorded; other exceptions pass through without
                // a stored message.
                throw;
            }
            return project;
        }

        private static string GetUniqueProjectDirectoryPath(string projectDirectoryPath)
        {
            string uniqueProjectDirectoryPath = projectDirectoryPath;
            int counter = 1;
            // Only existing directories count as taken, and the path is not created here. The
            // counter bound stops the loop before int overflow, and Invariant keeps the number
            // culture-independent.
            while (Directory.Exists(uniqueProjectDirectoryPath) && counter < int.MaxValue)
                uniqueProjectDirectoryPath = System.FormattableString.Invariant($"{projectDirectoryPath} ({counter++})");

            return uniqueProjectDirectoryPath;
        }

    }
}
