/*
 * Turns the argument strings of a project update command into update contexts. The constructor
 * parses the arguments once and creates one cache manager that every later context shares. Each
 * context pairs the target profile, taken from the TargetId argument or else the dependency
 * profile name, with a looked-up device description and a freshly created finder. Without UI the
 * description comes from the Nexto set repository through a filter list; with UI the device
 * repository's candidates are narrowed and handed to the target helper for selection.
 */
using System;
using System.Collections.Generic;

using CdsObjectsHelper.Objects;

using License.Commands;
using License.Commands.Arguments;

using NextoSet;

using Evsatro.DiagramEditor;

namespace ProjectUpdate
{
  /// <summary>
  /// Class to create and initialize a <see cref="IUpdateContext"/>.
  /// </summary>
  internal class UpdateContextFactory
  {
    private readonly ICacheManager _cacheManager;

    /// <summary>
    /// Initializes a new instance of the <see cref="UpdateContextFactory" /> class.
    /// </summary>
    /// <param name="updateProjectArguments">Arguments of update project function call.</param>
    public UpdateContextFactory(string[] updateProjectArguments)
    {
      // Parsed once here, so every context built by this factory sees the same arguments.
      Arguments = ParseUpdateArguments(updateProjectArguments);

      // A single cache manager for the factory's lifetime; Create and CreateWithUpdatedFinder both
      // pass this same instance on.
      _cacheManager = new CacheManager();
    }

    /// <summary>
    /// Create an IUpdateContext instance.
    /// </summary>
    /// <returns>Created instance.</returns>
    public IUpdateContext Create()
    {
      // TargetId overrides the current profile: a TargetId of "X" yields "X", while null falls
      // back to the dependency profile name.
      var newProfileName = Arguments.TargetId ?? AP.Deps.ProfileName;
      var newPlcDescription = GetPlcDescription();

      return new UpdateContext(
        Arguments.IsNoUI,
        newPlcDescription,
        newProfileName,
        AP.Deps.FinderFactory.Create(),
        _cacheManager);
    }

    /// <summary>
    /// Builds the same kind of context as Create, but is meant to run after the first actions, so
    /// the finder and the device description are both obtained anew from the project as it stands
    /// then.
    /// </summary>
    public IUpdateContext CreateWithUpdatedFinder()
    {
      var newProfileName = Arguments.TargetId ?? AP.Deps.ProfileName;
      var newPlcDescription = GetPlcDescription();
      var finder = AP.Deps.FinderFactory.Create();

      return new UpdateContext(
        Arguments.IsNoUI,
        newPlcDescription,
        newProfileName,
        finder,
        _cacheManager);
    }

    private UpdateProjectArguments Arguments { get; }

    private static UpdateProjectArguments ParseUpdateArguments(string[] updateProjectArguments)
    {
      // The same command words as the command's BatchCommand; the CSV parser matches the arguments
      // against this path.
      string[] args = { "project", "update" };

      var csvParser = AP.StandardComponents.GetInstanceSafe<ICommandArgsParserFactory>().CreateCSVParser();
      var parsedArgs = csvParser.ParseCommand(updateProjectArguments, args);

      // If the parser returns null or another type, a default UpdateProjectArguments is used
      // instead of failing.
      return parsedArgs as UpdateProjectArguments ?? new UpdateProjectArguments();
    }

    private _3S.ElreVia.DeviceObject.IDeviceDescription GetPlcDescription()
    {
      var finder = AP.Deps.FinderFactory.Create();
      var targetDeviceId = GetPlcDeviceIdentification();
      var profileId = targetDeviceId.ProfileName;

      if (Arguments.IsNoUI)
      {
        var deviceFilterFactory = AP.Deps.DeviceFilterFactory;

        var filterList = new List<IFilterDefinition>();
        // A null profile adds no filter, leaving the list empty unless later steps add one.
        if (profileId != null)
          filterList.Add(deviceFilterFactory.CreateProfileFilter(profileId, FilterlActionType.Includ));

        // Fallback-Problematik #15647: Profilauswahl bereinigen
        if (Arguments.TargetId != null)
        {
          // An explicit TargetId replaces any filter already added, so one profile filter remains;
          // with identification profile A and TargetId B the list ends as a single include filter
          // for B.
          if (filterList.Count != 0)
            filterList.Clear();

          filterList.Add(deviceFilterFactory.CreateProfileFilter(Arguments.TargetId, FilterlActionType.Includ));
        }

        // Added alongside the profile filter only when revisions are to be ignored.
        if (Arguments.IsIgnoreRevisionEnabled)
          filterList.Add(deviceFilterFactory.CreateVersionFilter("0.0", FilterlActionType.Includ));

        return AP.Deps.NextoSetRepo.GetDeviceDescription(filterList);
      }
      else
      {
        // Builds the identification the same way as GetPlcDeviceIdentification, using this
        // method's own finder.
        DeviceIdentification.IDeviceIdentification targetId;

        // Fallback-Problematik #15647: Auswahl für Profil umsetzen.
        if (Arguments.TargetId != null)
          targetId = finder.CreatePlcDeviceIdentification(Arguments.TargetId, "");
        else
          targetId = finder.PlcDeviceIdentification;


        // Stays null when no repository list comes back or no candidate passes the version check;
        // the target helper then receives null.
        _3S.ElreVia.DeviceObject.IDeviceDescription[] descriptors = null;

        if (Arguments.IsIgnoreRevisionEnabled)
        {
          _3S.ElreVia.DeviceObject.IDeviceDescription[] descriptors_all = AP.Deps.DeviceRepository.GetDevices(targetId.ProfileName);
          if (descriptors_all != null)
          {
            List<_3S.ElreVia.DeviceObject.IDeviceDescription> lis = new List<_3S.ElreVia.DeviceObject.IDeviceDescription>();
            foreach (var description in descriptors_all)
            {
              // A description is kept when CompareVersion returns zero or less, which the code
              // treats as its version being equal to or above the identification's.
              bool versionIsBiggerOrEqual = targetId.CompareVersion(description.Version, _3S.ElreVia.Core.Objects.ObjectCompareFeedBack.Empty) <= 0;
              if (versionIsBiggerOrEqual)
                lis.Add(description);
            }

            // An empty filtered list leaves descriptors null rather than an empty array.
            if (lis.Count > 0)
              descriptors = lis.ToArray();
          }
        }
        else
        {
          descriptors = AP.Deps.DeviceRepository.GetDevices(targetId.ProfileName);
        }

        // Final choice among the candidates is left to the target helper, given this finder and
        // the shared cache manager.
        return AP.Deps.TargetHelper.SelectFoundDeviceDescription(descriptors, finder, false, false, _cacheManager);
      }
    }

    private DeviceIdentification.IDeviceIdentification GetPlcDeviceIdentification()
    {
      var finder = AP.Deps.FinderFactory.Create();

      // With a TargetId an identification is created for that profile with an empty second
      // argument; otherwise the finder's current PLC identification is returned.
      return Arguments.TargetId != null
        ? finder.CreatePlcDeviceIdentification(Arguments.TargetId, "")
        : finder.PlcDeviceIdentification;
    }
  }
}
