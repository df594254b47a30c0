namespace NextoSet
{
    using DependencyInjection;

    /// <summary>
    /// Registers the finder and the module services of the Nexto set of a tag; both are scoped, as
    /// the finder reads the scope's controller.
    /// </summary>
    internal static class NextoServiceBuilderExtensions
    {
        public static IServiceBuilder AddNextoFinderFor<TTag>(this IServiceBuilder builder) where TTag : INextoTag
        {
            builder.ScopedServices.Add<INextoFinder<TTag>, NextoFinder<TTag>>();
            return builder;
        }

        public static IServiceBuilder AddNextoModulesFor<TTag>(this IServiceBuilder builder) where TTag : INextoTag
        {
            builder.ScopedServices.Add<INextoModules<TTag>, NextoModules<TTag>>()
                // the wizard's stop/reset action takes the modules of the one set registered so
                .Add<INextoModules>(services => services.GetService<INextoModules<TTag>>());
            return builder;
        }
    }
}
