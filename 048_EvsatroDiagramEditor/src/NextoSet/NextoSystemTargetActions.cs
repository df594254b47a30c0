using System;
using System.Collections.Generic;
using CommunityToolkit.Diagnostics;
using NextoSystem;

namespace NextoSet
{
    /// <summary>
    /// A step for a Nexto-system target: its actions run in the order given; on any other target
    /// nothing runs.
    /// </summary>
    internal class NextoSystemTargetActions<TAction>
    {
        private readonly INextoFinder<INextoSystemTag> finder;
        private readonly IEnumerable<TAction> actions;
        private readonly Action<TAction> execute;

        public NextoSystemTargetActions(INextoFinder<INextoSystemTag> finder, IReadOnlyList<TAction> actions, Action<TAction> execute)
        {
            Guard.IsNotNull(finder, nameof(finder));
            Guard.IsNotNull(actions, nameof(actions));
            this.finder = finder;
            this.actions = actions;
            this.execute = execute;
        }

        public void Execute()
        {
            if (!finder.IsTarget)
            {
                return;
            }

            foreach (var action in actions)
            {
                execute(action);
            }
        }
    }
}
