/*
 * Reads and writes the profile name stored in a project's info object. It also reports, through
 * Verify, when that stored name was missing or is not a known OEM profile. Each instance wraps one
 * project, either looked up by handle through the engine or passed in directly. The Profile getter
 * loads the info object read-only and falls back to the OEM free profile, recording that fallback
 * in _forcedDefault. The setter loads the object for modification, creating it if it is absent,
 * then writes the value and commits it. ForcedDefault reflects only the latest Profile read, so
 * read Profile before checking it; Verify does this itself.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using _3S.ElreVia.ProjectInfoObject;
using CodeBase.Customization;
using Evsatro.Forms.Profiles;

namespace Evsatro.Forms
{
  public class ProjectInformation
  {
    /// <summary>
    /// Fixed guid under which the info object is looked up, opened and, when missing, added to the
    /// project.
    /// </summary>
    public static readonly Guid ProjectInfoObjectGuid = new Guid("{11C0FC3A-9BCF-4dd8-AC38-EFB93363E521}");
    /// <summary>
    /// Factory guid, used only when LoadProjectInfoObject has to create the info object.
    /// </summary>
    private static readonly Guid ProjectInfoObjectFactoryGuid = new Guid("{045B9B01-FF24-46da-BCCD-2555A26FF8AD}");
    [SuppressMessage(
      "Microsoft.Performance",
      "CA1823:AvoidUnusedPrivateFields",
      Justification = "Existent code will not be changed, only avoid this implementation in future code.")]
    private const string DefaultProfileKeyName = "Default Profile";

    private _3S.ElreVia.Core.IProject _project;
    /// <summary>
    /// Set by LoadProjectInfoObject. A read-only load of a project without an info object leaves
    /// this field unchanged, which is null on a fresh instance.
    /// </summary>
    private IProjectInfoObject _projectInfo;
    /// <summary>
    /// Written on every Profile read. It is true when that read returned the free profile instead
    /// of a stored, known profile.
    /// </summary>
    private bool _forcedDefault;

    public ProjectInformation(int projectHandle)
    {
      // Only negative handles are rejected here; zero is passed on to the engine lookup.
      if (projectHandle < 0)
        throw new _3S.ElreVia.Core.Objects.InvalidProjectHandleException(projectHandle);

      _project = AP.Deps.Engine.Projects.GetProjectByHandle(projectHandle);
      
      // An unknown handle makes the lookup return null, and this is reported as a
      // NullReferenceException instead of failing later on first use.
      if (_project == null)
        throw new NullReferenceException("Unable to obtain project instance for given handle");
    }

    public ProjectInformation(_3S.ElreVia.Core.IProject project)
    {
      if (project == null)
        throw new NullReferenceException("Project cannot be null");
      _project = project;
    }

    public string Profile
    {
      get
      {
        // Cleared first so that a fallback from an earlier read does not carry over into this one.
        _forcedDefault = false;

        // A read-only load never creates the info object, so reading Profile does not change the
        // project.
        LoadProjectInfoObject(true);

        if (_projectInfo != null)
        {
          string profile = _projectInfo.GetValue("Project Profile") as string;
          if (!String.IsNullOrEmpty(profile))
          {
            // A stored name is accepted only if the OEM profile list contains it. For example, a
            // stored name that is not in the list falls through, sets _forcedDefault and returns
            // FreeProfile.
            if (CodeBase.Customization.Oem.Profiles.ContainsProfile(profile))
            {
              return profile;
            }
          }
          _forcedDefault = true;
        }
        else
        {
          _forcedDefault = true;
        }

        return CodeBase.Customization.Oem.Profiles.FreeProfile;
      }
      set
      {
        // Loading for modification creates the info object when it does not exist yet, so a first
        // write always has an object to store into.
        LoadProjectInfoObject(false);

        if (_projectInfo != null)
        {
          _projectInfo.PutValue("Project Profile", value);
          // Commits the modified meta object back to the object manager; without this the PutValue
          // change is not stored.
          AP.Deps.ObjectMgr.SetObject(_projectInfo.MetaObject, true, null);
        }
      }
    }

    public bool ForcedDefault
    {
      get { return _forcedDefault; }
    }

    /// <summary>
    /// Shortcut for a single read; it throws in the same cases as the handle constructor.
    /// </summary>
    public static string GetProfile(int projectHandle)
    {
      ProjectInformation projInfo = new ProjectInformation(projectHandle);
      return projInfo.Profile;
    }

    [SuppressMessage(
      "Microsoft.Globalization",
      "CA1305:SpecifyIFormatProvider",
      Justification = "TODO: Fix and remove this when possible.")]
    public void Verify(DiagramEditor.Verifications.IVerifier verifier)
    {
      ProjectProfileVerifier profileVerifier = new ProjectProfileVerifier();
      // Reading Profile here also refreshes _forcedDefault, which the next check depends on.
      profileVerifier.Verify(verifier, _project.Handle, Profile.ToString());
      if (_forcedDefault)
      {
        verifier.NotifyWarning(Guid.Empty, Resources.Strings.ProjectConstraintsVerifier_InvalidProjectProfile);
      }
    }

    /// <summary>
    /// Lazily yields the task objects under a container, skipping a sub object named exactly
    /// "Configuration" and any whose name starts with "ATModbus" (both ordinal). A null container
    /// yields nothing. A sub object that is not an ITaskObject yields null.
    /// </summary>
    private IEnumerable<_3S.ElreVia.TaskConfig.ITaskObject> GetTasks(
      _3S.ElreVia.Core.Objects.IMetaObjectStub taskContainer)
    {
      if (taskContainer != null)
      {
        foreach (Guid guid in taskContainer.SubObjectGuids)
        {
          _3S.ElreVia.Core.Objects.IMetaObject taskMetaObj = AP.Deps.ObjectMgr.GetObjectToRead(taskContainer.ProjectHandle, guid);
          string metaObjectName = taskMetaObj.Name;
          if (string.CompareOrdinal(metaObjectName, "Configuration") != 0 &&
              !metaObjectName.StartsWith("ATModbus", StringComparison.Ordinal))
          {
            yield return taskMetaObj.Object as _3S.ElreVia.TaskConfig.ITaskObject;
          }
        }
      }
    }
    
    private void LoadProjectInfoObject(bool readOnly)
    {
      // If the object exists, it is opened read-only or for modification as requested. A read-only
      // request for a missing object does nothing.
      if (AP.Deps.ObjectMgr.ExistsObject(_project.Handle, ProjectInfoObjectGuid))
      {
        _3S.ElreVia.Core.Objects.IMetaObject meta = readOnly
          ? AP.Deps.ObjectMgr.GetObjectToRead(_project.Handle, ProjectInfoObjectGuid)
          : AP.Deps.ObjectMgr.GetObjectToModify(_project.Handle, ProjectInfoObjectGuid);
        if (meta != null)
        {
          _projectInfo = meta.Object as IProjectInfoObject;
        }
      }
      else if (!readOnly)
      {
        // Create a project info object
        _3S.ElreVia.Core.Objects.IObjectFactory info = AP.Deps.ObjectMgr.ObjectFactoryManager.GetFactory(ProjectInfoObjectFactoryGuid);
        // Adds the new object at the project root (empty parent guid) under the name "Project
        // Information", and notifies the factory. The object is then reopened for modification so
        // that _projectInfo refers to the editable instance.
        AP.Deps.ObjectMgr.AddObject(_project.Handle, Guid.Empty, ProjectInfoObjectGuid, info.Create(), "Project Information", -1);
        info.ObjectCreated(_project.Handle, ProjectInfoObjectGuid);
        _3S.ElreVia.Core.Objects.IMetaObject infoMeta = AP.Deps.ObjectMgr.GetObjectToModify(_project.Handle, ProjectInfoObjectGuid);
        if (infoMeta != null)
        {
          _projectInfo = infoMeta.Object as IProjectInfoObject;
        }
      }
    }
  }
}
