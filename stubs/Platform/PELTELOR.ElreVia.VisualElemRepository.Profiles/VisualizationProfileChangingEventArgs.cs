// Stand-in for the host platform: the event the profile manager raises before another profile becomes active.
using System;

namespace PELTELOR.ElreVia.VisualElemRepository.Profiles
{
    public delegate void VisualizationProfileChangingEventHandler(object sender, VisualizationProfileChangingEventArgs e);

    public class VisualizationProfileChangingEventArgs : EventArgs
    {
        public VisualizationProfileChangingEventArgs(IVisualizationProfile oldProfile, IVisualizationProfile newProfile)
        {
            OldProfile = oldProfile;
            NewProfile = newProfile;
        }

        public IVisualizationProfile OldProfile { get; }

        public IVisualizationProfile NewProfile { get; }
    }
}
