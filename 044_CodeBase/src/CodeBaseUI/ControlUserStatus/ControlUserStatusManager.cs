using System;
using System.Collections.Generic;

namespace CodeBaseUI.ControlUserStatus
{
    /// <summary>A control whose state the user sets (column widths and the like), to keep between editors.</summary>
    public interface IControlUserStatusHandler
    {
        object Status { get; set; }

        event EventHandler StatusChanged;
    }

    /// <summary>
    /// Keeps the user status of a page's controls for the edited object while the program runs:
    /// a handler's status is stored when it changes and put back by <see cref="RestoreAll"/>.
    /// </summary>
    public class ControlUserStatusManager
    {
        private static readonly Dictionary<string, object> Statuses = new Dictionary<string, object>();

        private readonly List<IControlUserStatusHandler> _handlers = new List<IControlUserStatusHandler>();

        private readonly string _key;

        public ControlUserStatusManager(Guid objectGuid, string key)
        {
            _key = objectGuid.ToString("B") + "|" + key + "|";
        }

        public void AddHandler(IControlUserStatusHandler handler)
        {
            string key = _key + _handlers.Count;
            _handlers.Add(handler);
            handler.StatusChanged += (sender, e) => Statuses[key] = handler.Status;
        }

        public void RestoreAll()
        {
            for (int index = 0; index < _handlers.Count; index++)
            {
                if (Statuses.TryGetValue(_key + index, out object status))
                {
                    _handlers[index].Status = status;
                }
            }
        }
    }
}
