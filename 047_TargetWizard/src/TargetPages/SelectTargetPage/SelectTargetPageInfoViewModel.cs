/*
 * Supplies the information panel beside the target list by listening to the parent view model's
 * selection event and exposing the selected entry's information text and a device picture as
 * bindable properties. Each selection change refreshes both values, and each private setter raises
 * PropertyChanged so the bound view updates. The picture is looked up on disk under the common
 * application folder, in a Devices subfolder keyed by the selected model's type, id and version.
 */
using CodeBase;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using TargetWizard.TargetPages.SelectTargetPage.TargetEntries;

namespace TargetWizard.TargetPages.SelectTargetPage;

public class SelectTargetPageInfoViewModel : INotifyPropertyChanged
{
    private readonly SelectTargetViewModel parentViewModel;

    private string targetInfoText;
    private ImageSource targetImage;

    /// <summary>
    /// When SelectTargetViewModel's constructor creates this, no target is selected yet, so the
    /// text starts empty and no image is set.
    /// </summary>
    public SelectTargetPageInfoViewModel(SelectTargetViewModel parentViewModel)
    {
        this.parentViewModel = parentViewModel;
        this.parentViewModel.TargetSelectedChanged += OnTargetSelectedChanged;

        UpdateTargetInfoText();
        UpdateTargetImage();
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    public string TargetInfoText
    {
        get => targetInfoText;
        private set
        {
            targetInfoText = value;
            OnPropertyChanged(nameof(TargetInfoText));
        }
    }

    public ImageSource TargetImage
    {
        get => targetImage;
        private set
        {
            targetImage = value;
            OnPropertyChanged(nameof(TargetImage));
        }
    }

    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    private void OnTargetSelectedChanged(object? sender, EventArgs e)
    {
        UpdateTargetInfoText();
        UpdateTargetImage();
    }

    private void UpdateTargetInfoText()
    {
        // No selection gives an empty string rather than null, so the bound text simply clears.
        TargetInfoText = parentViewModel.SelectedTarget?.Information ?? string.Empty;
    }

    private void UpdateTargetImage()
    {
        var selectedTarget = parentViewModel.SelectedTarget;
        // With no selection the method returns early and the image already shown stays as it is.
        if (selectedTarget is null)
        {
            return;
        }

        var imagePath = Path.Combine(ProductDef.CommonApplicationFolder, "Devices");
        var targetIdentification = selectedTarget.Model.DeviceIdentification;
        var productPath = Path.Combine(imagePath, $"{targetIdentification.Type}", targetIdentification.Id, targetIdentification.Version);

        // Position in this array is the preference: a folder holding both x.png and x.bmp yields
        // x.png, because index 1 beats index 4. Matching uses the extension exactly as
        // Path.GetExtension returns it, with the dot included and case-sensitive.
        var extensionsPriority = new[] { ".jpg", ".png", ".jpeg", ".gif", ".bmp" };

        // A missing device folder clears the image instead of reaching Directory.GetFiles, which
        // would throw.
        if (!Directory.Exists(productPath))
        {
            TargetImage = null;
            return;
        }

        var imageFile =
            Directory.GetFiles(productPath, "*.*")
                .Select(f => new { File = f, Ext = Path.GetExtension(f) })
                .Where(x => extensionsPriority.Contains(x.Ext))
                .OrderBy(x => Array.IndexOf(extensionsPriority, x.Ext))
                .Select(x => x.File)
                .FirstOrDefault();

        if (imageFile != null)
        {
            TargetImage = new BitmapImage(new Uri(imageFile, UriKind.Absolute));
        }
        else
        {
            TargetImage = null;
        }
    }
}
