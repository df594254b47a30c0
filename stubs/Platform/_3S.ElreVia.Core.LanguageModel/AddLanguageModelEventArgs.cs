// Stand-in for the host platform: the point of a compile where late language models are added
// (after the regular ones), for one application.
using System;

namespace _3S.ElreVia.Core.LanguageModel
{
    public class AddLanguageModelEventArgs : EventArgs
    {
        public AddLanguageModelEventArgs(Guid applicationGuid)
        {
            ApplicationGuid = applicationGuid;
        }

        public Guid ApplicationGuid { get; }
    }

    public delegate void AddLanguageModelEventHandler(object sender, AddLanguageModelEventArgs e);
}
