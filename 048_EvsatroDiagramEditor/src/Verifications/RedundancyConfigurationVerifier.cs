/*
 * Limits the number of redundant areas before compile. It finds the application's redundancy
 * object, if any. It counts the default areas plus every registered area whose signature has at
 * least one entry, and reports an error on the redundancy object when the total goes above the
 * maximum.
 */
namespace Evsatro.DiagramEditor.Verifications
{
	using System.Globalization;

	using _3S.ElreVia.Core.Components;
	using _3S.ElreVia.Core.LanguageModel;
	using _3S.ElreVia.Core.Objects;
	using _3S.ElreVia.Redundancy;

	using CodeObject;

	using Evsatro.Resources;

	[TypeGuid("{3454A753-43B3-44AC-9335-664D7D518D3B}")]
	public sealed class RedundancyConfigurationVerifier : IProjectVerifier
	{
		/// <summary>
		/// The comparison below is strictly greater, so exactly 1000 areas still passes.
		/// </summary>
		private const int MaximumRedundantAreas = 1000;
		
		public void VerifyAfterCompile(IVerifier verifier)
		{

		}

		public void VerifyBeforeCompile(IVerifier verifier)
		{
			var redundancyObject = Finder.GetApplicationChildFrom<IRedundancyObject>(verifier.Context.ApplicationStub)?.To<IRedundancyObject>();
			if (redundancyObject == null)
			{
				return;
			}

			// The explicit interface cast throws if the language model manager does not implement
			// ILanguageModelManager10.
			VerifyMaximumNumberRedundantAreas(redundancyObject, verifier, (ILanguageModelManager10)AP.Deps.LanguageModelMgr);
		}

		public void VerifyMaximumNumberRedundantAreas(
			IRedundancyObject redundancyObject,
			IVerifier verifier,
			ILanguageModelManager10 languageModelManager)
		{
			var redundantAreasCount = redundancyObject.DefaultRedundantAreas.Count;
			foreach (var registeredAreaGuid in redundancyObject.OrderedRegisteredAreas)
			{
				IPreCompileContext compileContext;
				var signature = languageModelManager.FindSignature(registeredAreaGuid, out compileContext);
				// A null signature makes the lifted comparison false, so areas without a
				// signature, or with an empty one, are not counted. For example, 998 defaults plus
				// 3 non-empty signatures gives 1001, which is reported.
				if (signature?.All.Length > 0)
				{
					redundantAreasCount += 1;
				}
			}

			if (redundantAreasCount > MaximumRedundantAreas)
			{
				var errorMessage = string.Format(CultureInfo.InvariantCulture, Strings.ProjectConstraintsVerifier_MaximumRedundantAreaExceded,
					MaximumRedundantAreas, redundantAreasCount);
				verifier.NotifyError(redundancyObject.MetaObject.ObjectGuid, errorMessage);
			}
		}
	}
}
