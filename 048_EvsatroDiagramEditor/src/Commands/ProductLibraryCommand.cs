/*
 * Adds a view-menu command that opens the library browser view. It is enabled only when the active
 * application's reference is from a Nexto system target and its PLC device is not the compact PLC.
 * It appears only outside context menus and takes no batch arguments. Dependencies come through
 * the second constructor, and the parameterless one fills them from AP.Deps and CompactPlcHelper.
 * ExecuteBatch writes progress lines to a text file in the temp folder while it validates its
 * input.
 */
using System;
using System.Drawing;
using System.IO;

using Evsatro.Devices;
using Evsatro.Resources;
using Strings = Evsatro.Resources.Strings;

using _3S.ElreVia;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;

using CdsObjectsHelper.Objects;

using CodeBase;
using CodeBase.Extensions;
using CodeBase.Guids;

using CodeObject;

using NextoSystem.Services;

// ReSharper disable once CheckNamespace
namespace Evsatro.DiagramEditor.Commands
{
    [TypeGuid("{5dbced76-44c3-4238-b2ea-82c85092cd63}")]
    public class ProductLibraryCommand : IStandardCommand
    {
        /// <summary>
        /// Returned by BatchCommand and passed to the batch exceptions thrown in ExecuteBatch.
        /// </summary>
        private static readonly string[] DummyBatchCommandIdentifiers = new[] { "view", "library" };

        /// <summary>
        /// Category of the command in the view menu
        /// </summary>
        private static readonly Guid ViewMenuCategory = new Guid("{7550cc92-8a35-4635-a6a8-7b1882215928}");

        private readonly IDeviceLook _compactPlcLook;

        private readonly IFinderFactory _finderFactory;
        private readonly IIsFromNextoSystemTarget _isFromNextoSystemTarget;

        /// <summary>
        /// Used when the command is created without arguments; the other constructor lets callers
        /// supply the device look, the finder factory and the target check.
        /// </summary>
        public ProductLibraryCommand()
            : this(CompactPlcHelper.CompactPlc, AP.Deps.FinderFactory, AP.Deps.IsFromNextoSystemTarget)
        {
        }

        public ProductLibraryCommand(IDeviceLook compactPlcLook,
            IFinderFactory finderFactory, IIsFromNextoSystemTarget isFromNextoSystemTarget)
        {
            _compactPlcLook = compactPlcLook;
            _finderFactory = finderFactory;
            _isFromNextoSystemTarget = isFromNextoSystemTarget;
        }

        public string[] BatchCommand
        {
            get { return DummyBatchCommandIdentifiers; }
        }

        public Guid Category
        {
            get { return ViewMenuCategory; }
        }

        public string Description
        {
            get { return Strings.LibraryBrowser_Description; }
        }

        public string Name
        {
            get { return Strings.LibraryBrowser_Caption; }
        }

        public string ToolTipText
        {
            get { return Strings.LibraryBrowser_Description; }
        }

        /// <summary>
        /// Both checks run on every read, so the result follows the current active application. A
        /// Nexto system target with a compact PLC device is still disabled.
        /// </summary>
        public bool Enabled
        {
            get
            {
                IFinder finder = _finderFactory.CreateFromActiveApplication();
                IMetaObjectStub plcDeviceStub = finder.PlcDeviceStub;

                bool isCompactTarget = _compactPlcLook.IsDevice(plcDeviceStub);
                bool isPlcNextoSystem = _isFromNextoSystemTarget.Execute(finder.ReferenceStub);

                if (!isPlcNextoSystem || isCompactTarget)
                {
                    return false;
                }

                return true;
            }
        }

        public Icon SmallIcon
        {
            get { return Properties.Resources.LibraryBrowser; }
        }

        public Icon LargeIcon
        {
            get { return Properties.Resources.LibraryBrowser; }
        }

        public void AddedToUI()
        {
        }

        public void ExecuteBatch(string[] arguments)
        {
            // The file is overwritten on each run. Because the checks throw inside the using
            // block, the writer is still disposed and keeps the lines written before the throw.
            using (var writer = new StreamWriter(Path.Combine(Path.GetTempPath(), "LibraryCommandDebug.txt"), false))
            {
                writer.WriteLine("Start: {0}", DateTime.Now.ToString());

                if (arguments == null)
                {
                    throw new ArgumentNullException(nameof(arguments));
                }
                writer.WriteLine("Passed argumetns == null");

                // Only an empty array is accepted, which matches CreateBatchArguments; the
                // exception reports the count received and zero expected.
                if (arguments.Length != 0)
                {
                    throw new BatchTooManyArgumentsException(BatchCommand, arguments.Length, 0);
                }
                writer.WriteLine("Passed argumetns.Length > 0");

                // Without a frame there is nothing to open a view in, so the command refuses to
                // run.
                if (AP.Deps.Engine.Frame == null)
                {
                    throw new BatchInteractiveException(BatchCommand);
                }
                writer.WriteLine("Passed AP.Deps.Engine.Frame == null");

                AP.Deps.Engine.Frame.OpenView(ObjectGuids.LibraryBrowserFactoryGuid, null);
                writer.WriteLine("End: {0}", DateTime.Now.ToString());
            }
        }

        public string[] CreateBatchArguments()
        {
            return Array.Empty<string>();
        }

        /// <summary>
        /// Shown in regular menus only, never in a context menu.
        /// </summary>
        public bool IsVisible(bool isContextMenu)
        {
            return !isContextMenu;
        }

        public void RemovedFromUI()
        {
        }
    }
}
