/*
 * Gives the plug-in's code static access to host services. One dependency bag is created on first
 * use of any member, and each property reads the matching provider from it on every call, so
 * nothing is resolved before it is needed.
 */
using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Online;
using PELTELOR.ElreVia.LanguageModelUtilities;
using PELTELOR.ElreVia.STSnippetProvider;
using PELTELOR.ElreVia.TextDocument;

namespace PELTELOR.ElreVia.Refactoring
{
	/// <summary>
	/// Access of the plug-in to the host's services, through the injected dependency bag.
	/// </summary>
	internal static class APEnvironment
	{
		/// <summary>
		/// Lazy builds the bag only once, even under concurrent first access.
		/// </summary>
		private static readonly Lazy<DependencyBag> s_bag = new Lazy<DependencyBag>(() => new DependencyBag());

		internal static ILanguageModelManager22 LanguageModelMgr => s_bag.Value.LanguageModelMgrProvider.Value;

		internal static ICompilerVersionManager6 CompilerVersionMgr => s_bag.Value.CompilerVersionMgrProvider.Value;

		internal static IObjectManager15 ObjectMgr => s_bag.Value.ObjectMgrProvider.Value;

		internal static IOnlineManager4 OnlineMgr => s_bag.Value.OnlineMgrProvider.Value;

		internal static IMessageServiceWithKeys MessageService => s_bag.Value.MessageServiceProvider.Value;

		internal static ISTSnippetProvider STSnippetProvider => s_bag.Value.STSnippetProviderProvider.Value;

		/// <summary>
		/// These two collections yield all registered supporters in the provider's order; Common
		/// takes the first one that matches.
		/// </summary>
		internal static IEnumerable<ISupportExternalRefactoring> SupportExternalRefactorings => s_bag.Value.SupportExternalRefactoringsProvider.Values;

		internal static IEnumerable<ISupportEmbeddedExternalRefactoring> SupportEmbeddedExternalRefactorings => s_bag.Value.SupportEmbeddedExternalRefactoringsProvider.Values;

		internal static ICrossReferenceService4 CrossReferenceService => s_bag.Value.CrossReferenceServiceProvider.Value;

		internal static IEngine10 Engine => s_bag.Value.EngineProvider.Value;

		internal static RefactoringService RefactoringService => s_bag.Value.RefactoringServiceProvider.Value;

		/// <summary>A new, empty text document of the host.</summary>
		internal static ITextDocument2 CreateTextDocument() => s_bag.Value.TextDocumentProvider.Create();
	}
}
