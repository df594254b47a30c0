/*
 * Sorts the injected update actions into three groups: a fixed first group, a fixed last group and
 * every other action in between. The constructor indexes each action by the Guid in its
 * TypeGuidAttribute. The first and last groups are then looked up from two fixed Guid sets, and
 * the main group is whatever matches neither set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Components;
using CommunityToolkit.Diagnostics;

namespace ProjectUpdate
{
    internal sealed class ActionQueueManager
    {
        private readonly IReadOnlyDictionary<Guid, IUpdateProjectAction> updateActionsDict;
        /// <summary>
        /// Each Guid here must belong to an injected action, or enumerating GetFirstActions throws
        /// at the ArgumentException below.
        /// </summary>
        private readonly IReadOnlyCollection<Guid> firstUpdateActions = new HashSet<Guid>
            {
                new Guid("{8C831D0B-0D43-46BA-9BD5-0FB46000ED3D}"), // Route: ShowConfirmationMessage
                new Guid("{704FAA46-F12C-494D-AAB9-00FB4D635A7F}"),
                new Guid("{EF9921EF-0A76-4D96-8909-5A0265D7A0BF}"),
                new Guid("{672EC32B-23DD-40B8-991D-DBF2D377BA79}"),
                new Guid("{CE0D5003-7B10-49E7-8FE0-D4AFDFDA95C8}"), // Route: UpdateTargetDevice
                new Guid("{16035F8E-E4D4-4386-BFB5-30A1C937468C}")  // Route: ExecuteLegacyUpdate
            };
        /// <summary>
        /// Any action listed here is left out of GetMainActions, so it runs only through
        /// GetLastActions.
        /// </summary>
        private readonly IReadOnlyCollection<Guid> lastUpdateActions = new HashSet<Guid>
            {
                new Guid("{B066172E-9D5F-4279-977F-3FB6563FFCDE}")  // Route: ExecutePostUpdateCommands
            };
        public ActionQueueManager(IEnumerable<IUpdateProjectAction> updateActions)
        {
            Guard.IsNotNull(updateActions, nameof(updateActions));
            // Every action type needs a TypeGuidAttribute, or GetGuidAttribute reads Guid from a
            // null result and throws. Two actions carrying the same Guid make ToDictionary throw
            // ArgumentException.
            updateActionsDict = updateActions.ToDictionary(a => GetGuidAttribute(a), a => a);
        }

        public IEnumerable<IUpdateProjectAction> GetFirstActions() => FilterAndSelectByGuidList(firstUpdateActions);
        /// <summary>
        /// Keeps the dictionary's enumeration order and drops every key found in either fixed set.
        /// RegisterUpdateOcurrence, whose Guid is in neither set, lands here.
        /// </summary>
        public IEnumerable<IUpdateProjectAction> GetMainActions() => updateActionsDict.Where(a => !firstUpdateActions.Contains(a.Key) && !lastUpdateActions.Contains(a.Key)).Select(a => a.Value);
        public IEnumerable<IUpdateProjectAction> GetLastActions() => FilterAndSelectByGuidList(lastUpdateActions);
        private Guid GetGuidAttribute(IUpdateProjectAction action) => action.GetType().GetCustomAttributes(typeof(TypeGuidAttribute), false).OfType<TypeGuidAttribute>().FirstOrDefault().Guid;

        /// <summary>
        /// This is an iterator, so nothing runs when GetFirstActions or GetLastActions returns. A
        /// missing Guid throws only when the caller reaches it while enumerating, after any earlier
        /// actions have already been yielded.
        /// </summary>
        private IEnumerable<IUpdateProjectAction> FilterAndSelectByGuidList(IEnumerable<Guid> guidList)
        {
            foreach (Guid guid in guidList)
            {
                IUpdateProjectAction action;
                if (updateActionsDict.TryGetValue(guid, out action))
                {
                    yield return action;
                }
                else
                {
                    throw new ArgumentException($"The GUID {guid} doesn't exist in the actions list.");
                }
            }
        }
    }
}
