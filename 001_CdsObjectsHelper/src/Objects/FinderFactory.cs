/*
 * Creates finders rooted at an object reference, a stub, or the primary project's active
 * application. The primary project is read from the injected project list each time it is needed.
 */
using System;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using CommunityToolkit.Diagnostics;

namespace CdsObjectsHelper.Objects
{
    [TypeGuid("{E1754E2E-1ACB-4425-9AE5-5EEAB56284BF}")]
    internal class FinderFactory : IFinderFactory
    {
        private readonly IProjects projects;
        private readonly IStubber stubber;

        /// <summary>
        /// Resolves the project list and the stubber through AP.Deps.
        /// </summary>
        public FinderFactory() : this(AP.Deps.Engine.Projects, AP.Deps.Stubber)
        {
        }

        public FinderFactory(IProjects projects, IStubber stubber)
        {
            Guard.IsNotNull(projects, nameof(projects));
            Guard.IsNotNull(stubber, nameof(stubber));
            this.projects = projects;
            this.stubber = stubber;
        }

        public IProject PrimaryProject => projects.PrimaryProject;

        /// <summary>
        /// This is -1 when there is no primary project.
        /// </summary>
        public int PrimaryProjectHandle => PrimaryProject?.Handle ?? -1;

        public IMetaObjectStub GetActiveApplication()
        {
            if (PrimaryProject is null)
                return null;
            return stubber.ToStub(PrimaryProject.Handle, PrimaryProject.ActiveApplication);
        }

        public IFinder CreateWithoutReference() => new Finder();

        /// <summary>
        /// With no primary project the reference gets handle -1, so the resulting finder reports
        /// HasProject as false.
        /// </summary>
        public IFinder CreateFromPrimaryProject(Guid objectGuid) => CreateFrom(new CodeObject.ObjectRef(PrimaryProjectHandle, objectGuid));

        public IFinder CreateFrom(CodeObject.ObjectRef? reference) => new Finder(reference);

        public IFinder CreateFrom(IMetaObjectStub reference) => new Finder(reference);

        /// <summary>
        /// When there is no primary project, returns a finder without a reference instead of
        /// building one.
        /// </summary>
        public IFinder CreateFromActiveApplication()
        {
            if (PrimaryProject is null)
                return CreateWithoutReference();
            var reference = new CodeObject.ObjectRef(PrimaryProject.Handle, PrimaryProject.ActiveApplication);
            return CreateFrom(reference);
        }
    }
}
