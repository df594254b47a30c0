/*
 * Registers or unregisters a POU or GVL of the active application as a non-redundant area in that
 * application's redundancy object. ExecuteBatch takes an object name and a boolean and finds the
 * redundancy child of the active application. It looks the name up among GVLs first and then among
 * POUs, changes a modifiable copy of the redundancy object, and saves it.
 */
using System;
using System.Drawing;
using System.Globalization;
using CodeBase.Extensions;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Redundancy;
using _3S.ElreVia.DeviceObject;
using CodeBase;
using CodeObject;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Commands
{
    [TypeGuid("{E2B3B97C-9F14-4B6B-BFC8-12F6F3E5D1B4}")]
    public class SetObjectRedundancyCommand : IStandardCommand
    {
        public Guid Category
        {
            get { return CodeBase.Guids.CommandCategoryGuids.DeviceCommandCategoryGuid; }
        }

        public string Name
        {
            get { return "Set Object Redundancy"; }
        }

        public string Description
        {
            get { return "Sets or clears redundancy configuration for a POU or GVL."; }
        }

        public string ToolTipText
        {
            get { return Name; }
        }

        public Icon SmallIcon
        {
            get { return null; }
        }

        public Icon LargeIcon
        {
            get { return SmallIcon; }
        }

        public bool Enabled
        {
            // Always false, and IsVisible returns the same value, so the command is neither
            // enabled nor shown in any menu.
            get { return false; }
        }

        public string[] BatchCommand
        {
            // These are the batch keywords for the command; they also appear in the
            // too-few-arguments exception.
            get { return new[] { "set", "redundancy" }; }
        }

        public bool IsVisible(bool bContextMenu)
        {
            return Enabled;
        }

        public void AddedToUI()
        {
        }

        public void RemovedFromUI()
        {
        }

        public void ExecuteBatch(string[] arguments)
        {
            // Two arguments are required, the object name and a boolean; any further arguments are
            // ignored.
            if (arguments.Length < 2)
            {
                throw new BatchTooFewArgumentsException(BatchCommand, arguments.Length, 2);
            }

            string parentObjectName = arguments[0];
            // bool.Parse accepts "true" or "false" in any letter case and throws FormatException
            // for anything else.
            bool disableRedundancy = bool.Parse(arguments[1]);
            IMetaObjectStub appStub = CodeObject.Finder.GetActiveApplication();
            IMetaObjectStub redundancyObjectStub = CodeObject.Finder.GetApplicationChildFrom<IRedundancyObject>(appStub);

            // When the active application has no redundancy object, nothing happens and no message
            // is shown.
            if (redundancyObjectStub != null)
            {
                // The change is made on a modify copy of the redundancy object; the Save call at
                // the end writes that copy.
                var redundancyObject = (IRedundancyObject)((IObject)redundancyObjectStub.To<IRedundancyObject>(false)).MetaObject.GetModifyCopy().Object;

                // A GVL with the given name takes precedence over a POU with the same name.
                IMetaObjectStub parentObjectStub =
                    CodeObject.Finder.GetGvlFrom(appStub, parentObjectName) ??
                    CodeObject.Finder.GetPouFrom(appStub, parentObjectName);

                if (parentObjectStub == null)
                {
                    AP.MessageService.Error(string.Format(CultureInfo.CurrentCulture, Evsatro.Resources.Strings.ObjectNotFoundError, parentObjectName));
                    return;
                }

                // True removes the object from the non-redundant areas; false adds it.
                if (disableRedundancy)
                {
                    redundancyObject.UnregisterNonRedundantArea(parentObjectStub.ObjectGuid);
                }
                else
                {
                    redundancyObject.RegisterNonRedundantArea(parentObjectStub.ObjectGuid);
                }

                redundancyObject.MetaObject.Save(true, null);
            }
        }

        public string[] CreateBatchArguments()
        {
            // Returns the display name as the only argument.
            return new[] { Name };
        }
    }
}
