/*
 * Copies the view settings of a visual manager into another visual manager object that is opened
 * for modification by project handle and GUID. It can also switch the global Unicode string option
 * to match the copied object's UnicodeSupport when the target lives in the primary project. The
 * changed object is written back in a finally block, so the write-back runs on success and on a
 * swallowed exception alike.
 */
using System;
using PELTELOR.ElreVia;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Settings;
using PELTELOR.ElreVia.Core.VisualObjects;
using PELTELOR.ElreVia.Core.Properties;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.VisualObject;


namespace PELTELOR.ElreVia.VisualObject
{
	/// <summary>
	/// Summary description for VisualManagerMerger.
	/// </summary>
	internal class VisualManagerMerger : IObjectMerger
	{
		#region IObjectMerger implementation members

		/// <summary>
		///  Copies the settings of the source object into the target object
		/// </summary>
		/// <seealso cref="IObjectMerger"/>
		public void Merge(IObject sourceObject, int nTargetProjectHandle, Guid targetObjectGuid)
		{
			// Only a VisualManagerObject source is handled; any other source type leaves the
			// method without fetching or changing anything.
			if (sourceObject is VisualManagerObject)
			{
				// Despite its name, voTarget is the incoming source object, and voSource below is
				// the object being written to.
				VisualManagerObject voTarget = sourceObject as VisualManagerObject;
                IMetaObject moSource = null;

				try
				{                   
					// The object is fetched for modification here and committed in the finally
					// block; if this call throws, moSource stays null and nothing is written back.
					moSource = APEnvironment.ObjectMgr.GetObjectToModify(nTargetProjectHandle, targetObjectGuid);
					VisualManagerObject voSource = (VisualManagerObject)moSource.Object;

					voSource._ViewSettings.BestFit			= voTarget._ViewSettings.BestFit;
					voSource._ViewSettings.ClientSize		= voTarget._ViewSettings.ClientSize;
					voSource._ViewSettings.ClientSizeMode	= voTarget._ViewSettings.ClientSizeMode;
                    voSource._ViewSettings.ExtendedSettings = voTarget._ViewSettings.ExtendedSettings;
					voSource._ViewSettings.MemoryBufferSize	= voTarget._ViewSettings.MemoryBufferSize;
					// OpenTargetvisu and InternalVisualization are read through their
					// WithoutTargetCheck getters, so the raw stored values are copied rather than
					// values filtered by a target check.
					voSource._ViewSettings.OpenTargetvisu	= voTarget._ViewSettings.OpenTargetVisuWithoutTargetCheck;
					voSource._ViewSettings.PaintBufferSize	= voTarget._ViewSettings.PaintBufferSize;
					voSource._ViewSettings.StartVisu		= voTarget._ViewSettings.StartVisu;
                    voSource._ViewSettings.InternalVisualization = voTarget._ViewSettings.InternalVisualizationWithoutTargetCheck;
                    voSource._ViewSettings.UseCurrentVisuGlobally = voTarget._ViewSettings.UseCurrentVisuGlobally;

                    // The Unicode option is global, so it is only adjusted when the target object
                    // belongs to the currently loaded primary project.
                    if (APEnvironment.Engine.Projects.PrimaryProject != null && moSource.ProjectHandle == APEnvironment.Engine.Projects.PrimaryProject.Handle)
                    {
                        // Entered only when the source's setting contradicts the current global
                        // option, for example EnableUnicode while UseUnicodeStrings is false; any
                        // other UnicodeSupport value never reaches the switch below.
                        if ((voTarget.UnicodeSupport == UnicodeSupport.EnableUnicode && !VisualOptionsWatcher.Singleton.UseUnicodeStrings) ||
                            (voTarget.UnicodeSupport == UnicodeSupport.DisableUnicode && VisualOptionsWatcher.Singleton.UseUnicodeStrings))
                        {
                            bool hasOtherVisuManager = false;
                            // Scans every object of the target project and stops at the first
                            // visual manager whose GUID differs from the merge target.
                            foreach (Guid childGuid in APEnvironment.ObjectMgr.GetAllObjects(nTargetProjectHandle))
                            {
                                IMetaObjectStub other = APEnvironment.ObjectMgr.GetMetaObjectStub(nTargetProjectHandle, childGuid);
                                if (typeof(VisualManagerObject).IsAssignableFrom(other.ObjectType))
                                {
                                    if (targetObjectGuid != other.ObjectGuid)
                                    {
                                        hasOtherVisuManager = true;
                                        break;
                                    }
                                }
                            }
                            
                            // With no other visual manager present, the option is changed
                            // silently; otherwise the user is asked, with Yes as the default
                            // answer, and only Yes changes it.
                            if (!hasOtherVisuManager || APEnvironment.MessageService.Prompt(Strings.SetUnicodeConfirmation_Text, PromptChoice.YesNo, PromptResult.Yes, "VisualManagerObject_SetUnicodeConfirmation_Text") == PromptResult.Yes)
                            {
                                switch (voTarget.UnicodeSupport)
                                {
                                    case UnicodeSupport.EnableUnicode:
                                        VisualOptionsWatcher.Singleton.UseUnicodeStrings = true;
                                        break;
                                    case UnicodeSupport.DisableUnicode:
                                        VisualOptionsWatcher.Singleton.UseUnicodeStrings = false;
                                        break;
                                }
                            }

                        }
                    }

					return;
				}
				catch
				{
					// Every exception is swallowed, so a caller learns nothing about a failed
					// merge; the finally block still commits moSource if it was opened.
					return;
				}
				finally
				{
                    // Commits only an object that is still open for modification.
                    if (moSource != null && moSource.IsToModify)
                    {
                        APEnvironment.ObjectMgr.SetObject(moSource, true, null);
                    }
				}
			}
		}

		#endregion
	}
}
