// Stand-in for the host's compile: its checks of the visualisations. Before the platform compiles an application, each
// visualisation below the application is handed, with the application's compile context, to every implementation of
// the checker contract the component manager holds (created by its type GUID), which checks it for all the constructs a
// visualisation's expression may not hold (no file says which the host asks for: all of them here). What the checkers
// report, the messages and the errors found in expressions, becomes the compile's messages.
using System;
using System.Collections.Generic;
using System.Linq;
using PELTELOR.ElreVia.Core.ComponentModel;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Messages;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.VisualObject;
using PELTELOR.ElreVia.VisualObjectChecking;

namespace PELTELOR.ElreVia.VisualObjectCheckingHost
{
    // its type GUID and system interface name are chosen here (no file gives them)
    [PELTELOR.ElreVia.Core.Components.TypeGuid("{6F0C1E52-3B8A-4C5D-9E21-7A4D0B8F2C13}")]
    [PELTELOR.ElreVia.Core.Components.SystemInterface("PELTELOR.ElreVia.VisualObjectCheckingHost.VisualizationCompileChecks")]
    public class VisualizationCompileChecks : _3S.ElreVia.Core.Components.ISystemInstanceRequiresInitialization
    {
        private readonly Services _services = new Services();

        public void OnAllSystemInstancesAvailable()
        {
            ComponentModel.Singleton.InjectDependencies(_services, _services.GetType());
            _services.LanguageModelMgr.Value.BeforeCompile += OnBeforeCompile;
        }

        private void OnBeforeCompile(object sender, CompileEventArgs e)
        {
            IMetaObject application = PELTELOR.ElreVia.Core.Objects.ObjectManager.FindMetaObject(e.ApplicationGuid);
            if (application == null)
                return;
            var reporter = new Reporter((BeforeCompileEventArgs)e);
            ICompileContext compileContext = _services.LanguageModelMgr.Value.GetCompileContext(e.ApplicationGuid);
            foreach (IMetaObject mo in new PELTELOR.ElreVia.Core.Objects.ObjectManager().GetAllObjects(application.ProjectHandle).Where(m => m.Object is IVisualObject && IsBelow(m, e.ApplicationGuid)))
                foreach (IVisualizationChecker checker in _services.Checkers.Create())
                {
                    checker.Initialize((IVisualObject)mo.Object, compileContext, reporter);
                    checker.Check((VisualizationChecks)Enum.GetValues(typeof(VisualizationChecks)).Cast<int>().Sum());
                }
        }

        private static bool IsBelow(IMetaObject mo, Guid gdAncestor)
        {
            for (IMetaObject parent = mo.ParentMetaObject; parent != null; parent = parent.ParentMetaObject)
                if (parent.ObjectGuid == gdAncestor)
                    return true;
            return false;
        }

        private sealed class Services : IDependencyInjectable
        {
            [InjectSingleInstance(Shared = true)]
            public ISharedSingleInstanceProvider<ILanguageModelManager21> LanguageModelMgr { get; private set; }

            [InjectMultipleInstances]
            public IMultipleInstancesProvider<IVisualizationChecker> Checkers { get; private set; }

            public void InjectionComplete()
            {
            }
        }

        /// <summary>Puts what the checker reports into the compile's messages.</summary>
        private sealed class Reporter : IVisualizationCheckerResultReporter
        {
            private readonly BeforeCompileEventArgs _compile;

            internal Reporter(BeforeCompileEventArgs compile)
            {
                _compile = compile;
            }

            public void ExprementFound(ExprementInfo exprInfo, IVisualizationExprementContext ctx)
            {
                if (exprInfo.Message != null)
                    _compile.AddMessage(exprInfo.Message);
            }

            public void MessageNotification(IMessage msg)
            {
                _compile.AddMessage(msg);
            }
        }
    }
}
