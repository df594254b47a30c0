using _3S.ElreVia.CmpSettings;
using _3S.ElreVia.SfcObject;
using _3S.ElreVia;

namespace Veltebex.PIDControl.Plugin
{
    using System;
    using System.Reflection;
    using System.Resources;
    using System.Windows.Forms;
    using _3S.ElreVia.ApplicationObject;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Application;
    using _3S.ElreVia.Core.Cmp;
    using _3S.ElreVia.Core.CmpSettingsDef;
    using _3S.ElreVia.Core.Commands;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.JobManager;
    using _3S.ElreVia.Core.LanguageModel;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.Core.Project;
    using _3S.ElreVia.Core.ProjectSettingsDef;
    using _3S.ElreVia.Core.Shell;
    using _3S.ElreVia.Core.Storage;
    using _3S.ElreVia.Core.Utilities;
    using _3S.ElreVia.Core.Views;
    using _3S.ElreVia.Core.VisualObjects;
    using _3S.ElreVia.DeviceObject;
    using _3S.ElreVia.DeviceObject.Services;
    using _3S.ElreVia.DeviceObjectAPI;
    using _3S.ElreVia.LanguageModelGUI;
    using _3S.ElreVia.LibraryManager;
    using _3S.ElreVia.LibraryManager.LanguageModel;
    using _3S.ElreVia.LibraryManager.View;
    using _3S.ElreVia.LibraryManagerGUI;
    using _3S.ElreVia.ObjectLock;
    using _3S.ElreVia.OEM;
    using _3S.ElreVia.POUObject;
    using _3S.ElreVia.PropertyView;
    using _3S.ElreVia.Shell;
    using _3S.ElreVia.STObject;
    using WeifenLuo.WinFormsUI.Docking;
    using WeifenLuo.WinFormsUI.ThemeVS2012Light;
    using WeifenLuo.WinFormsUI.ThemeVS2015;

    /// <summary>
    /// Summary description for CommonPidControl.
    /// </summary>
    public static class CommonPidControl
    {
        /// <summary>
        /// Reports if this object type is able to hold a child object of type <paramref name="childObjectType"/>.
        /// The childObjectType may only be either something shown in the object-organizer, or a device.
        /// </summary>
        /// <param name="childObjectType">Type of the child.</param>
        /// <returns>
        /// 	<c>true</c> if this instance accepts child object type; otherwise, <c>false</c>.
        /// </returns>
        public static bool AcceptsChildObject(Type childObjectType)
        {
            // This object never has children in the object tree.
            return false;
        }

        /// <summary>
        /// The object can only be placed directly under an application object, and a null parent is
        /// rejected.
        /// </summary>
        public static bool AcceptsParentObject(IObject parentObject)
        {
            if (parentObject == null)
                return false;
            return typeof(IApplicationObject).IsAssignableFrom(parentObject.GetType());
        }

    }
}
