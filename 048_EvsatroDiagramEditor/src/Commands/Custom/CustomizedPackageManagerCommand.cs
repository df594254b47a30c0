/*
 * Overrides the package manager command. It is shown only when the original command is visible and
 * the ShowMenuToolPackageManager option is on. It runs only when the current Windows user is in
 * the Administrators role. Without that role the original command is not called, and an error
 * naming the product is shown instead.
 */
using CodeBase.Customization;
using Evsatro.Resources;
using Evsatro.Utilities;

using _3S.ElreVia;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;

using System;
using System.Globalization;
using System.Security.Principal;

namespace Evsatro.DiagramEditor.Commands.Custom
{
    [TypeGuid("{cc8d8d28-c435-4c30-a925-5d799480fee8}")]
    public class CustomizedPackageManagerCommand: BaseOveriddenCommand
    {
        public override Guid OriginalCommandGuid => CodeBase.Guids.CommandGuids.PackageManagerCommandGuid;

        public override bool IsVisible(bool isContextMenu, ICommand originalCommand)
        {
            return originalCommand.IsVisible(isContextMenu) && ConfigurationOptions.ShowMenuToolPackageManager.Value;
        }

        /// <summary>
        /// Checks the identity returned by WindowsIdentity.GetCurrent against the built-in
        /// Administrators role, then disposes that identity.
        /// </summary>
        public static bool IsRunningAsAdmin()
        {
            using (var identity = WindowsIdentity.GetCurrent())
            {
                return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
            }
        }

        public override void ExecuteBatch(string[] arguments, ICommand originalCommand)
        {
            if (IsRunningAsAdmin())
            {
                originalCommand.ExecuteBatch(arguments);
                return;
            }

            AP.Deps.Engine.MessageService.Error(
                string.Format(
                    CultureInfo.CurrentCulture,
                    Strings.pkgMngrCrashDialog,
                    MasterToolOEMCustomization.ProductName));
        }
    }
}
