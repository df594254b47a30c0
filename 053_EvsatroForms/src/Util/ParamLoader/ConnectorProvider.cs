/*
 * Two helpers for parameter pages. ConnectorProvider fetches the device editor's object in read or
 * modify mode and asks ParameterHelper for the connector that matches the module type given at
 * construction. IecAddressUsedRange keeps a label showing the IEC address range covered by a start
 * address and a size, and recomputes it whenever either numeric control changes. It subscribes in
 * its constructor and must be disposed to unsubscribe.
 */
namespace Evsatro.Forms.Util.ParamLoader
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceEditor;
    using _3S.ElreVia.DeviceObject;
    using Evsatro.Devices.Configurations;
    using Evsatro.Devices.Configurations.Helpers;
    using Evsatro.Forms.Util.ParamLoader.Interfaces;
    using Evsatro.Resources;
    using Evsatro.Utilities;
    using Evsatro.Utilities.IecVar;

    /// <summary>
    /// Class <see cref="ConnectorProvider"/>.
    /// </summary>
    public class ConnectorProvider : IConnectorProvider
    {
        /// <summary>
        /// Frame whose editor supplies the object; moduleType selects which connector
        /// ParameterHelper returns.
        /// </summary>
        private IDeviceEditorFrame editorFrame;
        private int moduleType;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectorProvider"/> class.
        /// </summary>
        /// <param name="editorFrame">Editor frame.</param>
        /// <param name="moduleType">Module type.</param>
        public ConnectorProvider(IDeviceEditorFrame editorFrame, int moduleType)
        {
            this.editorFrame = editorFrame;
            this.moduleType = moduleType;
        }

        /// <summary>
        /// Gets connector.
        /// </summary>
        /// <param name="isToModify">Indicates if the connector will be read or modified.</param>
        /// <returns>Returns a connector.</returns>
        public IConnector GetConnector(bool isToModify)
        {
            // Modify mode asks the editor for a writable object and read mode for a read-only one;
            // the caller's flag makes the choice.
            IMetaObject editorObject = isToModify ? this.editorFrame.Editor.GetObjectToModify() : this.editorFrame.Editor.GetObjectToRead();

            // A missing editor object gives null rather than an exception. If the object is not an
            // IDeviceObject, the cast passes null on to ParameterHelper.
            return editorObject == null ? null : ParameterHelper.GetConnector(editorObject.Object as IDeviceObject, this.moduleType);
        }
    }

    /// <summary>
    /// Class <see cref="IecAddressUsedRange"/>.
    /// </summary>
    [SuppressMessage(
        "Microsoft.Design",
        "CA1063:ImplementIDisposableCorrectly",
        Justification = "TODO: Fix and remove this when possible.")]
    public class IecAddressUsedRange : IDisposable
    {
        /// <summary>
        /// Prevents unsubscribing twice when Dispose is called more than once.
        /// </summary>
        private bool isDisposed;
        private char locationType;
        private char sizeType;
        private System.Windows.Forms.NumericUpDown startAddress;
        private System.Windows.Forms.NumericUpDown size;
        private System.Windows.Forms.Label usedRangeLabel;

        /// <summary>
        /// Initializes a new instance of the <see cref="IecAddressUsedRange" /> class.
        /// </summary>
        /// <param name="startAddress">The start address.</param>
        /// <param name="size">The size.</param>
        /// <param name="usedRangeLabel">The used range label.</param>
        /// <param name="locationType">Type of the location.</param>
        /// <param name="sizeType">Type of the size.</param>
        public IecAddressUsedRange(System.Windows.Forms.NumericUpDown startAddress, System.Windows.Forms.NumericUpDown size, System.Windows.Forms.Label usedRangeLabel, char locationType, char sizeType)
        {
            this.startAddress = startAddress;
            this.size = size;
            this.usedRangeLabel = usedRangeLabel;
            this.locationType = locationType;
            this.sizeType = sizeType;
            // Both controls share one handler because either change alters the range. The label is
            // filled right away so it is correct before any edit.
            this.startAddress.ValueChanged += new EventHandler(this.OnSizeValueChanged);
            this.size.ValueChanged += new EventHandler(this.OnSizeValueChanged);
            this.UpdateUsedRangeLabel();
        }

        /// <summary>
        /// Releases all resources used by this class.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1063:ImplementIDisposableCorrectly",
            Justification = "TODO: Fix and remove this when possible.")]
        public void Dispose()
        {
            if (!this.isDisposed)
            {
                // A new delegate over the same target and method compares equal, so this removes
                // the handler added in the constructor.
                this.startAddress.ValueChanged -= new EventHandler(this.OnSizeValueChanged);
                this.size.ValueChanged -= new EventHandler(this.OnSizeValueChanged);

                this.isDisposed = true;
            }

            GC.SuppressFinalize(this);
        }

        private void OnSizeValueChanged(object sender, EventArgs e)
        {
            this.UpdateUsedRangeLabel();
        }

        private void UpdateUsedRangeLabel()
        {
            // Splits the start value into an address and a bit. With DecimalPlaces 1, a value of
            // 10.3 gives address 10 and bit (0.3 × 10) = 3; with DecimalPlaces 0 the bit form is
            // not used.
            var address = (int)this.startAddress.Value;
            var useBit = this.startAddress.DecimalPlaces > 0;
            var bit = (int)((this.startAddress.Value - address) * (decimal)Math.Pow(10, this.startAddress.DecimalPlaces));

            var iecVar = useBit ?
                new IecVariable(this.locationType, this.sizeType, address, bit, false) :
                new IecVariable(this.locationType, this.sizeType, address);
            // The range length is twice the size control's value, so a size of 4 gives 8.
            var iecVarRange = new IecVariableRange(iecVar, (int)this.size.Value * 2);
            this.usedRangeLabel.Text = UsedRange.CreateText(iecVarRange);
        }
    }
}
