// Stand-in for the host platform: the event the profile manager raises after another profile became active.
using System;

namespace PELTELOR.ElreVia.VisualElemRepository.Profiles
{
    public delegate void VisualizationProfileChangedEventHandler(object sender, VisualizationProfileChangedEventArgs e);

    public class VisualizationProfileChangedEventArgs : EventArgs
    {
        public VisualizationProfileChangedEventArgs(IVisualizationProfile oldProfile, IVisualizationProfile newProfile)
        {
            OldProfile = oldProfile;
            NewProfile = newProfile;
        }

        public IVisualizationProfile OldProfile { get; }

        public IVisualizationProfile NewProfile { get; }
    }
}
