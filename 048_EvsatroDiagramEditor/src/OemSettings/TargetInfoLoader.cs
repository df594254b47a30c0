/*
 * Registers per-target OEM settings. For each repository device whose type is one of the
 * configured target types, it looks for an *Info.yaml file in that device's folder under the
 * common application Devices directory. It adds the file's settings keyed by the device's type, id
 * and version. Files are found through an injected search function, and targets without a file are
 * skipped.
 */
using System;
using System.IO;
using System.Linq;

using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceObject;

using CdsObjectsHelper.Devices;

using CommunityToolkit.Diagnostics;

using OEMSettings;

using Evsatro.Devices;

using static CodeBase.ProductDef;
using IDeviceRepository = _3S.ElreVia.DeviceObject.IDeviceRepository;

namespace Evsatro.DiagramEditor.OemSettings;

[TypeGuid("{6350F662-EBA1-4461-9FDE-CC046ACDF892}")]
internal class TargetInfoLoader : IOEMSettingsLoader
{
    private readonly IDeviceRepository deviceRepo;
    private readonly IMatchDeviceFactory matchDeviceFactory;
    private readonly string devicesFolder;
    private readonly int[] targetTypes;
    private readonly Func<string, string, string[]> getFiles;

    /// <summary>
    /// Default wiring: the application's device repository and match factory, the PLC categories as
    /// target types, and Directory.GetFiles for the file search.
    /// </summary>
    public TargetInfoLoader()
        : this(AP.Deps.DeviceRepository,
              AP.Deps.MatchDeviceFactory,
              DeviceCategories.PlcCategories,
              CommonApplicationFolder,
              Directory.GetFiles)
    {
    }

    public TargetInfoLoader(IDeviceRepository deviceRepo, IMatchDeviceFactory matchDeviceFactory, int[] targetTypes,
        string commonAppFolder, Func<string, string, string[]> getFiles)
    {
        Guard.IsNotNull(deviceRepo);
        Guard.IsNotNull(matchDeviceFactory);
        Guard.IsNotNull(targetTypes);
        Guard.IsNotNull(getFiles);
        Guard.IsNotNullOrEmpty(commonAppFolder);

        this.deviceRepo = deviceRepo;
        this.matchDeviceFactory = matchDeviceFactory;
        this.targetTypes = targetTypes;
        this.getFiles = getFiles;
        // Computed once; AddTargetInfo appends type, id and version below this folder.
        this.devicesFolder = Path.Combine(commonAppFolder, "Devices");
    }

    public void Load(IOEMSettingsBuilder builder)
    {
        var fileLoader = builder.CreateFileLoader(FileLoaderType.Resource);
        foreach (IDeviceDescription target in this.deviceRepo.GetAllDevices())
        {
            var type = target.DeviceIdentification.Type;
            // Devices of any other type get no target settings.
            if (this.targetTypes.Contains(type))
            {
                AddTargetInfo(builder, fileLoader, target);
            }
        }
    }

    private void AddTargetInfo(IOEMSettingsBuilder builder, IFileLoader fileLoader, IDeviceDescription targetDescription)
    {
        var deviceIdentification = targetDescription.DeviceIdentification;
        var type = deviceIdentification.Type;
        var id = deviceIdentification.Id;
        var version = deviceIdentification.Version;

        // Example: type 1, id "X" and version "2.0" give devicesFolder/1/X/2.0.
        var folderPath = Path.Combine(this.devicesFolder, $"{type}", id, version);
        // Only the first match of the *Info.yaml pattern is loaded; any further matches in the
        // folder are ignored.
        var targetFile = this.getFiles(folderPath, "*Info.yaml").FirstOrDefault();
        if (targetFile is null)
        {
            return;
        }

        // The criteria use the same type, id and version that located the file, so the settings
        // attach to that exact device version.
        var criteria = this.matchDeviceFactory.Create(type, id, version);
        var sets = fileLoader.LoadSettingsFromFile(targetFile);
        builder.AddTargetSettings(criteria, sets);
    }
}
