/*
 * Checks that the customization service passes a page appearance query to its subscribers and
 * hands their answer back through the ref flag.
 */
using System;
using _3S.ElreVia.Core.Objects;
using OEMCustomizations;
using Xunit;

namespace Tests.Parts
{
    public class OEMCustomizationsTests : IDisposable
    {
        public void Dispose() => CorePlatform.CloseAll();

        [Fact]
        public void ASubscriberHidesAPageOfTheDeviceItIsToldOf()
        {
            var service = CorePlatform.Get<IOEMCustomizationService>();
            var project = CorePlatform.CreateProject();
            object sender = null;
            EventHandler<PageAppearanceArgs> hide = (s, e) => { sender = s; e.Visible = false; };
            service.PageAppearenceEvent += hide;
            try
            {
                bool show = true;
                service.AppearanceCallback(project.Handle, project.Plc, null, null, ref show);

                Assert.False(show);
                // The sender the subscriber sees is the object's stub, found from the handle and
                // guid passed in.
                Assert.Equal(project.Plc, ((IMetaObjectStub)sender).ObjectGuid);
            }
            finally
            {
                // The handler is removed in finally, so a failing assertion does not leave it on
                // the service for later tests.
                service.PageAppearenceEvent -= hide;
            }
        }
    }
}
