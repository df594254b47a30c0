/*
 * Runs many periodic callbacks from one WinForms timer. Each client registers with its own update
 * rate, and the timer interval is set to the smallest of these rates. On each tick a client is
 * called once 80% of its rate has passed since its last call. Boost calls a client on every tick
 * at a 40 ms interval. Once no client is boosted any more, the interval returns to the minimum
 * rate.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

namespace PELTELOR.ElreVia.VisualEditor
{
    /// <summary>
    /// Provides methods for global scheduling of the visu elements
    /// </summary>
    class VisualScheduler
    {        
        public delegate void TimerTickDelegate();
        private class TimerInfo
        {
            private uint _requestedUpdateRateMs;
            private TimerTickDelegate _callback;
            private uint _lastCall;
            private bool _boosted;
            private uint _endBoostTicks;

            public TimerInfo(int iRequestedUpdateRateMs, TimerTickDelegate callback)
            {
                Debug.Assert(callback != null);
                // These checks only exist in debug builds; a non-positive rate would otherwise
                // turn into a large unsigned value in the cast below.
                Debug.Assert(iRequestedUpdateRateMs > 0);

                _requestedUpdateRateMs = (uint)iRequestedUpdateRateMs;
                _callback = callback;
            }

            internal bool Boosted
            {
                get { return _boosted; }
            }


            internal int UpdateRateMs
            {
                get { return (int)_requestedUpdateRateMs; }
            }

            internal TimerTickDelegate Callback
            {
                get { return _callback; }
            }

            internal void StartBoost()
            {
                _boosted = true;
                // The boost lasts twice the client's rate. For example, a rate of 500 ms ends the
                // boost 1000 ms after it starts.
                _endBoostTicks = Utilities.TickCount + _requestedUpdateRateMs * 2;
            }

            public void InvokeIfRequired(uint now)
            {
                // allow a 20% drift
                uint driftedRateMs = (uint)(_requestedUpdateRateMs * 0.8);
                // Example: for a rate of 100 ms the threshold is 80 ms, so a 50 ms timer tick that
                // lands 100 ms after the last call fires it, while one at 50 ms does not. While
                // boosted, the client fires on every tick.
                if (_boosted || (now - _lastCall) >= driftedRateMs)
                {
                    _lastCall = now;
                    _callback();

                    // The boost is only cleared during a call, so it lasts until the first tick at
                    // or after its end time.
                    if (_boosted && now >= _endBoostTicks)
                    {
                        _boosted = false;
                    }
                }
            }
        }

        private bool _boosted;
        private List<TimerInfo> _lstActiveClients = new List<TimerInfo>();
        private Timer _timer = new Timer();

        public VisualScheduler()
        {
            _timer.Tick += OnTimerTick;
        }

        public void AttachToTimer(int iRequestedUpdateRateMs, TimerTickDelegate callback)
        {
            if (callback == null)
                throw new ArgumentNullException("callback");

            _lstActiveClients.Add(new TimerInfo(iRequestedUpdateRateMs, callback));
            AdaptTimer();            
        }

        public void DetachFromTimer(TimerTickDelegate callback)
        {
            if (callback == null)
                throw new ArgumentNullException("callback");

            // Delegate == compares target and method, so one detach removes every registration of
            // that callback, including duplicates.
            _lstActiveClients.RemoveAll(param => callback == param.Callback);

            AdaptTimer();
        }

        public void Boost(TimerTickDelegate callback)
        {
            // Every registration of the callback is boosted. The timer is switched to 40 ms even
            // when no registration matches.
            foreach (var infoStore in _lstActiveClients.Where(infoStore => infoStore.Callback == callback))
            {
                infoStore.StartBoost();
            }

            _boosted = true;
            _timer.Interval = 40;
        }

        private void AdaptTimer()
        {
            // With no clients, int.MaxValue is assigned as the interval, but the timer is disabled
            // in that case.
            int iUpdateRate = int.MaxValue;
            foreach (var info in _lstActiveClients)
            {
                iUpdateRate = Math.Min(iUpdateRate, info.UpdateRateMs);
            }

            _timer.Interval = iUpdateRate;
            _timer.Enabled = _lstActiveClients.Count > 0;
        }

        private void OnTimerTick(object sender, EventArgs e)
        {
            uint currentTick = Utilities.TickCount;
            bool boosted = false;
            // The loop runs over a snapshot because callbacks may attach or detach clients. The
            // Contains check skips clients that an earlier callback removed during this tick.
            foreach (var info in _lstActiveClients.ToArray())
            {
                if (_lstActiveClients.Contains(info))
                {
                    info.InvokeIfRequired(currentTick);
                }
                boosted |= info.Boosted;
            }

            // adapt timer to normal when there are expired boosts
            if (_boosted && !boosted)
            {
                // The interval is restored only once, on the first tick where the scheduler was
                // boosted but no client still is.
                _boosted = false;
                AdaptTimer();
            }
        }
    }
}
