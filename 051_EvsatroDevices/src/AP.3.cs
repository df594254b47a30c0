/*
 * Static shortcuts to the system object and language model managers and the primary project, all
 * taken from SystemInstances.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;

namespace Evsatro.Devices
{
    static class AP
    {
        public static IObjectManager8 ObjectManager
        {
            get;
        } = (IObjectManager8)SystemInstances.ObjectMgr;

        public static ILanguageModelManager LanguageModelMgr
        {
            get;
        } = SystemInstances.LanguageModelMgr;

        /// <summary>
        /// Same instance as ObjectManager, typed as the base interface.
        /// </summary>
        public static IObjectManager ObjectMgr
        {
            get
            {
                return ObjectManager;
            }
        }

        /// <summary>
        /// Read on every access, so it follows the current primary project.
        /// </summary>
        public static IProject PrimaryProject
        {
            get { return SystemInstances.Engine.Projects.PrimaryProject; }
        }
    }
}
