/*
 * Exports the EtherCAT master configuration to an XML file, as both a menu command and a batch
 * command. CreateBatchArguments asks for a target path through a save dialog and returns it as the
 * argument list that ExecuteBatch later parses. ExecuteBatch hands the path, plus an optional
 * mode, device source and scan source, to EtherCATExportXML.Export. Enabled and IsVisible limit
 * the command to a single selected node whose device identification has the EtherCAT master type.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;

using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;

using Evsatro.CYTATRO;


namespace _3S.ElreVia.Ethercat
{
    [TypeGuid("{899da488-bb56-4c4d-b94e-e7e5f49eafb5}")]
    public class ExportXML : IStandardCommand
    {
        public static readonly Guid GUID_DEVICECMDCATEGORY = new Guid("61ACA6D6-F298-47be-972E-99601E7E9410");

        private static readonly string[] BATCH_COMMAND = { "export", "xml" };

        public string[] CreateBatchArguments()
        {
            // A null master leaves deviceName empty, so the dialog opens with a blank file name.
            IDeviceObject device = EtherCATExportXML.GetMasterDevice();
            string deviceName = string.Empty;
            if (device != null)
                deviceName = device.MetaObject.Name;

            // open Savefile Dialog
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.DefaultExt = ".xml";
            sfd.Filter = "xml files (*.xml)|*.xml";
            sfd.FileName = deviceName;

            string[] Arguments;

            // Cancelling returns an empty array, which ExecuteBatch treats as nothing to export.
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                Arguments = new string[1];
                Arguments[0] = sfd.FileName;
            }
            else
                Arguments = new string[0];

            return Arguments;
        }


        public void AddedToUI()
        {
            // Adding or removing the command only checks that the frame exists and has no other
            // effect.
            Debug.Assert(AP.Deps.Engine.Frame != null);
        }

        public void RemovedFromUI()
        {
            Debug.Assert(AP.Deps.Engine.Frame != null);
        }

        public Guid Category
        {
            get
            {
                return GUID_DEVICECMDCATEGORY;
            }
        }

        public string Name
        {
            get
            {
                return Strings.ExportXMLCommandName;
            }
        }

        public string Description
        {
            get
            {
                return Strings.ExportXMLCommandDescription;
            }
        }

        public string ToolTipText
        {
            get
            {
                return Name;
            }
        }

        public Icon SmallIcon
        {
            get
            {
                return null;
            }
        }

        public Icon LargeIcon
        {
            get
            {
                return SmallIcon;
            }
        }


        public bool Enabled
        {
            get
            {
                IProject project = AP.Deps.Engine.Projects.PrimaryProject;
                if (project == null)
                    return false;

                ISVNode[] selectedNodes = project.SelectedSVNodes;
                if (selectedNodes == null || selectedNodes.Length == 0)
                    return false;

                // A multiple selection disables the command even when every selected node is a
                // master.
                if (selectedNodes.Length > 1)
                    return false;

                IMetaObjectStub mos = AP.Deps.ObjectMgr.GetMetaObjectStub(selectedNodes[0].ProjectHandle, selectedNodes[0].ObjectGuid);
                Debug.Assert(mos != null);

                //check if selection is a normal or modular EtherCAT master
                if (typeof(IDeviceObject2).IsAssignableFrom(mos.ObjectType))
                {
                    IMetaObject device = AP.Deps.ObjectMgr.GetObjectToRead(selectedNodes[0].ProjectHandle, selectedNodes[0].ObjectGuid);
                        // The cast relies on the stub's type check above, so only objects
                        // implementing IDeviceObject2 get here.
                        if (device != null && ((IDeviceObject2)device.Object).DeviceIdentification.Type == ETCConstants.MASTER_TYPE)
                        return true;
                }

                return false;
            }
        }

        public bool IsVisible(bool bContextMenu)
        {
            // The command appears only in context menus, and only while Enabled holds.
            return bContextMenu && Enabled;
        }

        public string[] BatchCommand
        {
            get
            {
                return BATCH_COMMAND;
            }
        }

        public void ExecuteBatch(string[] arguments)
        {
            // Argument layout: [0] file path, [1] optional old-export flag, [2] device source
            // number, [3] scan source GUID.
            if (arguments.Length > 0)
            {
                EtherCATExportXML export = new EtherCATExportXML();
                bool isOldExportMode = true;
                if (arguments.Length > 1)
                { Boolean.TryParse(arguments[1], out isOldExportMode); }
                Guid scanSourceGuid = Guid.Empty;
                int deviceSource = 0;

                // Device and scan source are read only when both are present; with exactly three
                // arguments the third is ignored.
                if (arguments.Length > 3)
                {
                    try
                    {
                        // TryParse does not throw and leaves 0 on failure. The catch covers a
                        // malformed GUID, in which case the parsed deviceSource is kept and
                        // scanSourceGuid stays Guid.Empty.
                        Int32.TryParse(arguments[2], out deviceSource);
                        scanSourceGuid = new Guid(arguments[3]);
                    }
                    catch
                    { }
                }

                export.Export(arguments[0], isOldExportMode, deviceSource, scanSourceGuid);
            }
        }
    }
}
