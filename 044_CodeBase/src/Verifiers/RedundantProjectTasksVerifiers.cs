/*
 * Before compilation, reports an error for each task in the project's task configuration whose
 * name is in neither the allowed list nor the allowed prefixes. Subclasses supply both lists and
 * decide through ShouldRunVerification whether the check runs for a given context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.TaskConfig;
using CdsObjectsHelper.Verifications;
using CodeObject;

namespace CodeBase.Verifiers
{
    public abstract class RedundantProjectTasksVerifiers : IOnBeforeCompileVerifier
    {
        public abstract List<string> AllowedTasks { get; }
        public abstract List<string> AllowedTaskPrefixes { get; }
        public abstract bool ShouldRunVerification(IVerifyContext context);

        public void VerifyBeforeCompile(IVerifyContext context)
        {
            if (ShouldRunVerification(context))
            {
                var taskConfig = context.Finder.GetTaskConfig();
                Verify(taskConfig, context);
            }
        }

        private void Verify(IMetaObjectStub taskConfig, IVerifyContext context)
        {
            foreach (var task in taskConfig.GetChildren<ITaskObject>())
            {
                // This is an exact, case-sensitive name match.
                var isInAllowedTasks = AllowedTasks.Contains(task.Name);

                // This is a prefix match, so with prefix "Task" a task named "TaskMain" passes.
                var isInAllowedPrefixes = AllowedTaskPrefixes.Any(
                    prefix => task.Name.StartsWith(prefix, StringComparison.InvariantCulture));

                // A task passing either check is accepted; otherwise one message is added for that
                // task.
                if (!isInAllowedTasks && !isInAllowedPrefixes)
                {
                    context.Messager.Add(task.ToObjectRef(), Severity.Error, Strings.RedundantProjectTasksVerifiers_Error, task.Name);
                }
            }
        }
    }
}
