/*
 * Backs the bus page with the CPU name, a CPU picture and a zoom factor. The picture is loaded
 * once, in the constructor, from the device folder. Zoom changes come from ZoomIn, ZoomOut or the
 * zoom command, which Ctrl plus the mouse wheel drives. Every change goes through ViewScale, so
 * the value stays clamped and raises PropertyChanged.
 */
namespace Evsatro.DiagramEditor.BusConnector;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using _3S.ElreVia.Core.Device;
using CodeBase;

/// <summary>
/// The model control bus.
/// </summary>
public class BusViewModel : INotifyPropertyChanged
{
    /// <summary>
    /// ViewScale is always kept between 0.4 and 2.0, and each zoom step moves it by 0.1 before
    /// clamping.
    /// </summary>
    private const double MinScaleValue = 0.4;
    private const double MaxScaleValue = 2.0;
    private const double ZoomStep = 0.1;

    private double viewScale = 1.0;

    public BusViewModel(IDeviceIdentification deviceIdentification, string cpuName)
    {
        this.CpuName = cpuName;
        this.CpuImage = GetCpuImage(deviceIdentification);
        this.ZoomCommand = new RelayCommand(OnZoom);
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    public ImageSource CpuImage { get; }

    public ICommand ZoomCommand { get; }

    public string CpuName { get; private set; }

    public double ViewScale
    {
        get => this.viewScale;
        // Clamping happens before the equality check, so setting 5.0 while at 2.0 stores 2.0 again
        // and raises no PropertyChanged.
        set => this.SetProperty(ref this.viewScale, this.GetNewScaleValue(value));
    }

    /// <summary>
    /// Increasing the view scale.
    /// </summary>
    public void ZoomIn()
    {
        // At 1.95, ZoomIn asks for 2.05, which the setter clamps to 2.0; at 2.0 this check skips
        // the call.
        if (this.viewScale < MaxScaleValue)
        {
            this.ViewScale += ZoomStep;
        }
    }

    /// <summary>
    /// Reducing the display scale.
    /// </summary>
    public void ZoomOut()
    {
        if (this.viewScale > MinScaleValue)
        {
            this.ViewScale -= ZoomStep;
        }
    }

    protected void OnPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string? propertyName = null)
    {
        // Returns false and raises nothing when the new value equals the stored one under the
        // type's default equality.
        if (EqualityComparer<T>.Default.Equals(storage, value))
        {
            return false;
        }

        storage = value;
        this.OnPropertyChanged(propertyName);

        return true;
    }

    private double GetNewScaleValue(double currentScaleValue)
    {
        return Math.Max(MinScaleValue, Math.Min(MaxScaleValue, currentScaleValue));
    }

    private BitmapImage GetCpuImage(IDeviceIdentification deviceIdentification)
    {
        var path = Path.Combine(ProductDef.CommonApplicationFolder, "Devices");
        // Looks in Devices/{Type}/{Id}/{Version} under the common application folder, for the
        // first file ending in -Frontal.png.
        var cpuDir = Path.Combine(path, $"{deviceIdentification.Type}", deviceIdentification.Id, deviceIdentification.Version);

        var files = Directory.Exists(cpuDir) ? Directory.GetFiles(cpuDir, "*-Frontal.png") : Array.Empty<string>();
        var file = files.FirstOrDefault();

        // With no folder or no matching file the image is null, so anything bound to CpuImage must
        // tolerate null.
        return file == null ? null! : new BitmapImage(new Uri(file, UriKind.Absolute));
    }

    private void OnZoom(object? parameter)
    {
        if (parameter is not System.Windows.Input.MouseWheelEventArgs mouseEventArgs)
        {
            return;
        }

        // Equality means Ctrl alone; Ctrl together with Shift or Alt does not zoom.
        if (Keyboard.Modifiers != ModifierKeys.Control)
        {
            return;
        }

        // A zero delta counts as zooming out.
        if (mouseEventArgs.Delta > 0)
        {
            this.ZoomIn();
        }
        else
        {
            this.ZoomOut();
        }

        // Marking the event handled stops the wheel from reaching further handlers, such as an
        // enclosing scroll view.
        mouseEventArgs.Handled = true;
    }
}
