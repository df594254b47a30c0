namespace Evsatro.DiagramEditor.Plugin.Commands
{
    using System;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;

    using Microsoft.Win32;

    using Evsatro.Forms.OPCConfig;
    using Evsatro.Utilities;

    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Commands;
    using _3S.ElreVia.Core.Components;

    using Strings = Evsatro.Resources.Strings;

    /// <summary>
    /// Represents one external command.
    /// </summary>
    [TypeGuid("{fbf594b1-1a5a-4da8-b22f-3ff9840907ca}")]
    public class OPCConfigCommand : IStandardCommand
    {
        /// <summary>
        /// Gets the batch command; this command has none.
        /// </summary>
        /// <value>The batch command guid.</value>
        public string[] BatchCommand
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the command category guid.
        /// </summary>
        /// <value>The command category guid.</value>
        public Guid Category
        {
            get { return CodesysGuids.OnlineMenuCategory; }
        }

        /// <summary>
        /// Gets OPCConfigCommand description.
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            get { return Strings.OPCConfigCommand_Descripition; }
        }

        /// <summary>
        /// Gets the name of OPCConfigCommand.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get { return Strings.OPCConfigCommand_Name; }
        }

        /// <summary>
        /// Gets the tool tip text associated with OPCConfigCommand.
        /// </summary>
        /// <value>The tool tip text.</value>
        public string ToolTipText
        {
            get { return Strings.OPCConfigCommand_ToolTipText; }
        }

        /// <summary>
        /// Gets a value indicating whether OPCConfigCommand is enabled.
        /// </summary>
        /// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
        public bool Enabled
        {
            get { return true; }
        }

        /// <summary>
        /// Gets OPCConfigCommand icon.
        /// </summary>
        /// <value>The small icon.</value>
        public Icon SmallIcon
        {
            get { return null; }
        }

        /// <summary>
        /// Gets OPCConfigCommand icon.
        /// </summary>
        /// <value>The large icon.</value>
        public Icon LargeIcon
        {
            get { return null; }
        }

        /// <summary>
        /// Called after the command has been added to the UI.
        /// </summary>
        public void AddedToUI()
        {
        }

        /// <summary>
        /// Called after the command has just been removed from the UI.
        /// </summary>
        public void RemovedFromUI()
        {
        }

        /// <summary>
        /// Determines whether the command needs to be visible depending on the caller is a context menu.
        /// </summary>
        /// <param name="bContextMenu">if set to <c>true</c> [b context menu].</param>
        /// <returns><c>true</c> if visible; otherwise <c>false</c></returns>
        public bool IsVisible(bool bContextMenu)
        {
            return !bContextMenu;
        }

        /// <summary>
        /// Creates the batch arguments for batch command.
        /// </summary>
        /// <returns>
        /// Returns the command line arguments for batch command.
        /// </returns>
        public string[] CreateBatchArguments()
        {
            return new string[] { };
        }

        /// <summary>
        /// Executes OPCConfigCommand with specified parameters.
        /// </summary>
        /// <param name="arguments">The arguments; must be empty.</param>
        /// <exception cref="BatchTooManyArgumentsException"><para><paramref name="arguments"/> is not empty.</para></exception>
        /// <exception cref="BatchInteractiveException">If <see cref="ISystemEngineServices.Frame"/> is <see langword="null"/>.</exception>
        /// <exception cref="T:System.ArgumentNullException"><paramref name="arguments"/> is a null reference (Nothing in Visual Basic).</exception>
        public void ExecuteBatch(string[] arguments)
        {
            if (arguments == null)
            {
                throw new ArgumentNullException("arguments");
            }
            // The command takes no arguments, which matches the empty array from
            // CreateBatchArguments.
            if (arguments.Length != 0)
            {
                throw new BatchTooManyArgumentsException(BatchCommand, arguments.Length, 0);
            }
            if (SystemInstances.Engine.Frame == null)
            {
                throw new BatchInteractiveException(BatchCommand);
            }

            using (OPCConfigForm form = new OPCConfigForm())
            {
                // The command should be called for first time or after a deleting action in the OPC-Config Form.
                OPCPlcConfig.IsFinalizingOpcConfig = false;

                // The constructor argument 1 matches the single PLC that the default file below is
                // built with.
                OPCPlcConfig plcConfig = new OPCPlcConfig(1);

                // Sets the first PLC initial configuration
                form.tbIpAddressPlc.Text = OPCPlcConfig.DefaultPlcAddress;
                form.nudPortPlc.Text = OPCPlcConfig.GetValueWithoutAttribute(OPCPlcConfig.DefaultPlcPort);
                form.tbNamePlc.Text = OPCPlcConfig.GetValueWithoutAttribute(OPCPlcConfig.DefaultPlcName);

                string[] numPlcs = new[] { string.Empty };

                string plcName = string.Empty;
                string configPath = string.Empty;

                // Gets the constant configuration (not acquired from some PLC) path to use for OPC-Server
                RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(OPCPlcConfig.RegistryKeyPath);
                object iniFileName = registryKey == null ? null : registryKey.GetValue("INIFileName");
                if (iniFileName == null)
                {
                    MessageBox.Show(SystemInstances.FrameForm, Strings.OpcConfig_InvalidActivePath, Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                configPath = iniFileName.ToString();

                // Only creates the initial configuration if there is not a configuration for OPC
                if (!File.Exists(configPath)
                    || string.IsNullOrEmpty(File.ReadAllText(configPath)))
                {
                    // The default file holds the server section for one PLC, the PLC01 entry and a
                    // redundancy line ending in "0".
                    plcName = new OPCServerConfig(numPlcs) { NumPLCs = 1 }.GetServerConfig();
                    plcConfig.Value0 = OPCPlcConfig.DefaultPlcName;
                    plcConfig.GatewayAddress = OPCPlcConfig.DefaultLocalGateway;
                    plcConfig.PLCName = "[PLC:PLC01]";
                    plcName += plcConfig.GetPlcsConfig() + "\r\n" + OPCPlcConfig.RedundancyConfig + "0";

                    File.WriteAllText(configPath, plcName);
                }

                OPCPlcConfig.OpcPlcText = File.ReadAllLines(configPath);

                // Cleared so that no selection from an earlier dialog carries over into this one.
                OPCPlcConfig.LastPlcSelected = string.Empty;

                // Add the PLCs to the list box
                foreach (string configuration in OPCPlcConfig.GetPlcsList(OPCPlcConfig.OpcPlcText))
                {
                    form.lbPlcs.Items.Add(configuration);
                }

                // Index 0 is read after sorting, so the description and selection show the
                // alphabetically first PLC. An empty list would throw here.
                form.lbPlcs.Sorted = true;
                form.tbDescriptionPlc.Text = form.lbPlcs.Items[0].ToString();
                form.lbPlcs.SetSelected(0, true);
                if (form.ShowDialog(SystemInstances.FrameForm) == DialogResult.OK)
                {
                    // The file is rewritten only on OK. Cancel leaves it unchanged.
                    OPCPlcConfig.OpcPlcText = OPCPlcConfig.FormatConfiguration(OPCPlcConfig.OpcPlcText).ToArray();

                    File.WriteAllLines(configPath, OPCPlcConfig.OpcPlcText);
                }
            }
        }
    }
}
