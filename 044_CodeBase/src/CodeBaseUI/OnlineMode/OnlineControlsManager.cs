using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace CodeBaseUI.OnlineMode
{
    /// <summary>A control that follows the online mode itself, so the frame leaves it usable while online.</summary>
    public interface IOnlineControlHandler
    {
        IEnumerable<Control> Controls { get; }

        void UpdateOnlineMode(bool isOnline);
    }

    /// <summary>
    /// The online handlers of a page: it switches them all and lists their controls for the frame's
    /// online-mode exclude list.
    /// </summary>
    public class OnlineControlsManager
    {
        private readonly List<IOnlineControlHandler> _handlers = new List<IOnlineControlHandler>();

        public IList<Control> Controls
        {
            get { return _handlers.SelectMany(handler => handler.Controls).ToList(); }
        }

        public void AddHandler(IOnlineControlHandler handler)
        {
            _handlers.Add(handler);
        }

        public void UpdateOnlineMode(bool isOnline)
        {
            foreach (IOnlineControlHandler handler in _handlers)
            {
                handler.UpdateOnlineMode(isOnline);
            }
        }
    }
}
