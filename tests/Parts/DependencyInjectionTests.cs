/*
 * Checks the lifetimes the container gives the services that TestServiceInitializer registers: a
 * singleton, a scoped service made by a factory, and transient steps and consumers. Each
 * IRunScope.Execute call runs in its own scope. Two consumers resolved in one call therefore share
 * the scoped service, while a second call gets another one; the singleton is the same across
 * calls. The steps registered through AddAs<IStep> reach Consumer as an array in registration
 * order.
 */
using System;
using _3S.ElreVia.Core.Components;
using CodeObject;
using DependencyInjection;
using DependencyInjection.Services;
using Xunit;

namespace Tests.Parts
{
    public class DependencyInjectionTests
    {
        [Fact]
        public void ScopesGiveEachLifetimeItsInstances()
        {
            var runScope = CorePlatform.Get<IRunScope>();

            var first = runScope.Execute(services => (services.GetService<Consumer>(), services.GetService<Consumer>()));
            var second = runScope.Execute<Consumer, Consumer>(consumer => consumer);

            // Consumer is transient, so two resolutions in one scope give two separate objects.
            Assert.NotSame(first.Item1, first.Item2);
            Assert.Same(first.Item1.Scoped, first.Item2.Scoped);
            Assert.NotSame(first.Item1.Scoped, second.Scoped);
            Assert.Same(first.Item1.Singleton, second.Singleton);
            // StepA comes before StepB, the same order as the Service<> calls in the initializer.
            Assert.Equal(new[] { "A", "B" }, Array.ConvertAll(second.Steps, step => step.Name));
        }

        [Fact]
        public void AReferencedScopeHoldsItsReference()
        {
            var reference = new ObjectRef(3, Guid.NewGuid());

            // The reference given to Execute is the one handed to the delegate, which returns it
            // unchanged.
            var held = CorePlatform.Get<IRunReferencedScope>().Execute(reference, (ObjectRef r) => r);

            Assert.Equal(reference, held);
        }

        [Fact]
        public void AServiceNobodyRegisteredIsAnError()
        {
            // Nothing registers IDisposable, so resolving it throws instead of giving null.
            Assert.Throws<InvalidOperationException>(() => CorePlatform.Get<IRunScope>().Execute(services => services.GetService<IDisposable>()));
        }
    }

    [TypeGuid("{0f6c2b8e-5d43-4a9e-9c1b-7e2a4d3f6b02}")]
    public class TestServiceInitializer : IServiceInitializer
    {
        public void Initialize(IServiceBuilder builder)
        {
            builder.SingletonServices.Add<SingletonService, SingletonService>();
            // The factory ignores its argument and builds a new ScopedService whenever the
            // container asks, which the first test shows is once per scope.
            builder.ScopedServices.Add<ScopedService>(_ => new ScopedService());
            builder.TransientServices
                .AddAs<IStep>()
                    .Service<StepA>()
                    .Service<StepB>()
                .Add<Consumer, Consumer>();
        }
    }

    public class SingletonService { }
    public class ScopedService { }
    public interface IStep { string Name { get; } }
    public class StepA : IStep { public string Name => "A"; }
    public class StepB : IStep { public string Name => "B"; }

    public class Consumer
    {
        public Consumer(SingletonService singleton, ScopedService scoped, IStep[] steps)
        {
            Singleton = singleton;
            Scoped = scoped;
            Steps = steps;
        }

        public SingletonService Singleton { get; }
        public ScopedService Scoped { get; }
        public IStep[] Steps { get; }
    }
}
