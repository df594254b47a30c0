/*
 * Holds a directory function service reference, given at construction and exposed read-only,
 * without checking it for null.
 */
using PELTELOR.ElreVia.Core.Online;

namespace PELTELOR.ElreVia.VisualObject
{
    internal class DirServiceStateInformation
    {
        private IDirectoryFunctionService _dirService;

        public DirServiceStateInformation(IDirectoryFunctionService dirService)
        {
            _dirService = dirService;
        }

        public IDirectoryFunctionService DirService
        {
            get { return _dirService; }
        }
    }
}
