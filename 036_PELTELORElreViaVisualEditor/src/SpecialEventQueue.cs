using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;

using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.VisualEditor
{
    /// <summary>
    /// Internal helper class to queue some OnlineRenderer events
    /// and prevent that they occure to often and hence slow the communication down.
    /// </summary>
    /// <remarks>
    /// We queue certain events, which are sent by the online renderer:
    /// ScrollToRectangle, ScrollXY, SizeChanged
    /// When sending those events, we may send first the non-zoomed ScrollXY event,
    /// then coincidently the non-scaled complete visualization, then the zoomed ScrollToRectangle event.
    /// This led to confusion on the server of the runtime visualization.
    /// </remarks>
    internal class SpecialEventQueue
    {
        private Queue<IQueuedOnlineAction> _queue = new Queue<IQueuedOnlineAction>();
        private uint _lastSendTimestamp;

        internal void WasScrolled()
        {
            ScrolledOnlineAction ac = new ScrolledOnlineAction();
            ac.EnqueueOrUpdate(_queue);
        }
        internal void SizeChanged()
        {
            // A size change is queued as the same action as a scroll and both post
            // PostSizeChanged, so they merge into a single queue entry.
            WasScrolled();
        }
        internal void DisplayLocationChanged(Rectangle rect)
        {
            UpdateDisplayRectOnlineAction ac = new UpdateDisplayRectOnlineAction(rect);
            ac.EnqueueOrUpdate(_queue);
        }

        internal void SendAndClear(OnlineRenderer renderer)
        {
            bool bSent = false;
            // Either the whole queue is drained in one call or nothing is sent. Nothing goes out
            // within 600 ticks of the previous send; entries wait until a later call.
            while (EventsToSend)
            {
                _queue.Dequeue().Execute(renderer);
                bSent = true;
            }
            if (bSent)
            {
                // The timestamp only moves when something was actually sent, so empty calls never
                // push the throttle window forward.
                _lastSendTimestamp = Utilities.TickCount;
            }
        }

        internal bool EventsToSend
        {
            get
            {
                if (_queue.Count == 0)
                    return false;
                // Unsigned subtraction keeps the difference correct when the tick counter wraps.
                // For example, last = 0xFFFFFF00 and now = 0x100 gives 0x200 (512), which is still
                // inside the window.
                return Utilities.TickCount - _lastSendTimestamp > 600u;
            }
        }

        internal interface IQueuedOnlineAction
        {
            void Execute(OnlineRenderer renderer);
            void EnqueueOrUpdate(Queue<IQueuedOnlineAction> queue);
        }

        internal class ScrolledOnlineAction : IQueuedOnlineAction
        {
            #region IQueuedOnlineAction Members
            public void Execute(OnlineRenderer renderer)
            {
                Debug.Assert(renderer != null, "renderer != null");
                renderer.PostSizeChanged();
            }

            public void EnqueueOrUpdate(Queue<IQueuedOnlineAction> queue)
            {
                Debug.Assert(queue != null, "queue != null");
                // At most one scroll/size entry is queued; repeats while one is pending are
                // dropped because they would post the same thing.
                if (Fun.Exists<IQueuedOnlineAction>(queue, delegate(IQueuedOnlineAction entry) { return entry is ScrolledOnlineAction; }))
                {// we have forgotten to differentiate SizeChanged and Scrolled here...
                    return;
                }
                queue.Enqueue(this);
            }
            #endregion
        }

        internal class UpdateDisplayRectOnlineAction : IQueuedOnlineAction
        {
            private Rectangle _displayRect;

            internal UpdateDisplayRectOnlineAction(Rectangle rect)
            {
                _displayRect = rect;
            }
            #region IQueuedOnlineAction Members
            public void Execute(OnlineRenderer renderer)
            {
                Debug.Assert(renderer != null, "renderer != null");
                renderer.PostDisplaySizeChanged(_displayRect);
            }

            public void EnqueueOrUpdate(Queue<IQueuedOnlineAction> queue)
            {
                Debug.Assert(queue != null, "queue != null");
                UpdateDisplayRectOnlineAction ac = (UpdateDisplayRectOnlineAction)Fun.Find<IQueuedOnlineAction>(
                    delegate(IQueuedOnlineAction entry) { return entry is UpdateDisplayRectOnlineAction; }, queue);
                // The pending entry keeps its queue position but takes the newest rectangle, so
                // only the latest display location is sent.
                if (ac != null)
                {
                    ac._displayRect = _displayRect;
                }
                else
                {
                    queue.Enqueue(this);
                }
            }
            #endregion
        }
    }
}
