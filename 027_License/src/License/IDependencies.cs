/*
 * Declares the engine, frame form, license info, object manager and option storage services that
 * the license code reads through a single dependency object.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Options;
using _3S.ElreVia.Core.Views;

namespace License
{
    internal interface IDependencies
    {
        IEngine3 Engine { get; }
        IWinFormWrapper FrameForm { get; }
        ILicenseInfo LicenseInfo { get; }
        IObjectManager ObjectMgr { get; }
        IOptionStorage OptionStorage { get; }
    }
}
