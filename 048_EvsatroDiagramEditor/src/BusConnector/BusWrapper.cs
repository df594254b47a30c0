/*
 * Hosts the WPF bus page inside a Windows Forms control, so the device editor can show it as a
 * connector editor page named Configurator. The constructor builds the ElementHost and the
 * BusControl, then gives the page a BusViewModel for the given device. Reload fills Pages lazily
 * with one more wrapper for the same device.
 */
namespace Evsatro.DiagramEditor.BusConnector;

using System.Drawing;
using System.Windows.Forms;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceEditor;

/// <summary>
/// Wrapper of the bus UI.
/// </summary>
public class BusWrapper : UserControl, IConnectorEditor
{
    /// <summary>
    /// Kept so Reload can build another wrapper for the same device and name.
    /// </summary>
    private readonly string? cpuName;

    private readonly IDeviceIdentification? deviceIdentification;

    private System.ComponentModel.IContainer? components;

    private System.Windows.Forms.Integration.ElementHost elementHost1;

    private BusControl busEditorPage;

    public BusWrapper(IDeviceIdentification? deviceIdentification, string? cpuName)
    {
        // Must run first: it creates busEditorPage, whose DataContext is set below.
        this.InitializeComponent();
        this.cpuName = cpuName;
        this.deviceIdentification = deviceIdentification;
        // The identification must not be null here, because the view model reads its Type, Id and
        // Version to find the image.
        this.busEditorPage.DataContext = new BusViewModel(deviceIdentification!, cpuName!);
    }

    /// <inheritdoc />
    public string PageName => "Configurator";

    /// <inheritdoc />
    public Icon? Icon => default;

    /// <inheritdoc />
    public Control Control => this;

    /// <inheritdoc cref="IEditorPage.OnlineModeExcludeList"/>
    public IList<Control>? OnlineModeExcludeList { get; }

    /// <inheritdoc cref="IEditorPage.IsOnline"/>
    public bool IsOnline
    {
        get;
        set;
    }

    /// <inheritdoc cref="IEditorPage.HasOnlineMode"/>
    public bool HasOnlineMode => false;

    /// <inheritdoc cref="IEditorPage.PageIdentifier"/>
    public string PageIdentifier => "Configurator";

    /// <inheritdoc />
    public bool IsHidden { get; set; }

    /// <inheritdoc />
    public int ConnectorId { get; set; } = default;

    /// <inheritdoc />
    public IConnectorEditorFrame? ConnectorEditorFrame { get; set; }

    /// <inheritdoc />
    public virtual bool HideGenericEditor => false;

    /// <inheritdoc />
    public IEditorPage[]? Pages { get; set; }

    /// <inheritdoc />
    public HideParameterDelegate? GetParameterFilter()
    {
        return null;
    }

    /// <inheritdoc />
    public void Save(bool bCommit)
    {
    }

    /// <inheritdoc />
    public void Reload()
    {
        // Pages is created on the first Reload only; later calls leave the existing array as it
        // is.
        if (this.Pages is null)
        {
            this.Pages =
            [
                new BusWrapper(this.deviceIdentification, this.cpuName)
            ];
        }
    }

    /// <inheritdoc/>
    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }

        base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// The host fills the whole wrapper and carries busEditorPage as its WPF child; layout is
    /// suspended while both are set up.
    /// </summary>
    private void InitializeComponent()
    {
        this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
        this.busEditorPage = new BusControl();
        this.SuspendLayout();

        //
        // elementHost1
        //
        this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
        this.elementHost1.Location = new System.Drawing.Point(0, 0);
        this.elementHost1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        this.elementHost1.Name = "elementHost1";
        this.elementHost1.Size = new System.Drawing.Size(225, 231);
        this.elementHost1.TabIndex = 0;
        this.elementHost1.Text = "elementHost1";
        this.elementHost1.Child = busEditorPage;

        //
        // BusWrapper
        //
        this.AutoScaleDimensions = new System.Drawing.SizeF(9.0F, 20.0F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.elementHost1);
        this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        this.Name = "BusWrapper";
        this.Size = new System.Drawing.Size(225, 231);
        this.ResumeLayout(false);
    }

    #endregion
}
