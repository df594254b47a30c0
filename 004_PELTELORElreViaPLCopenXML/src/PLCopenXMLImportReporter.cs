/*
 * Implements the import's reporting interface by turning each call into a message of matching
 * severity in the message storage, all under one category. Additions, replacements and skips are
 * informational and carry the object's name. ResolveConflict maps a yes/no/cancel prompt to one of
 * the three conflict outcomes.
 */
using System;
using System.Collections.Generic;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Messages;
using PELTELOR.ElreVia.PLCopenXML.Properties;

namespace PELTELOR.ElreVia.PLCopenXML
{
    /// <summary>
    /// Reports what the import does into the message list under the import's category, and asks
    /// the user what to do with an object whose name is taken: replace it (yes), add a copy under a
    /// free name (no) or skip it (cancel, also the answer without a window).
    /// </summary>
    internal class PLCopenXMLImportReporter : IPLCopenXMLImportReporter
    {
        /// <summary>
        /// Static, so every reporter instance files its messages under the same category object.
        /// </summary>
        internal static readonly IMessageCategory Category = new ImportMessageCategory();

        public void ReportError(string stMessage)
        {
            Add(Severity.Error, stMessage);
        }

        public void ReportWarning(string stMessage)
        {
            Add(Severity.Warning, stMessage);
        }

        public void ReportAdded(int nProjectHandle, Guid objectGuid)
        {
            // The name is looked up when the report is made, so it shows the object as it stands
            // after the addition.
            Add(Severity.Information, Resources.ReportAdded + ": " + NameOf(nProjectHandle, objectGuid));
        }

        public void ReportReplaced(int nProjectHandle, Guid objectGuid)
        {
            Add(Severity.Information, Resources.ReportReplaced + ": " + NameOf(nProjectHandle, objectGuid));
        }

        public void ReportSkipped(string stName)
        {
            Add(Severity.Information, Resources.ReportSkipped + ": " + stName);
        }

        public ConflictResolve ResolveConflict(int nProjectHandle, Guid conflictingObjectGuid)
        {
            string stText = Resources.ResolveConflict_Text + ": " + NameOf(nProjectHandle, conflictingObjectGuid);
            // Cancel is passed as the default answer; every result other than yes or no, cancel
            // included, leads to Skip.
            switch (APEnvironment.MessageService.Prompt(stText, PromptChoice.YesNoCancel, PromptResult.Cancel))
            {
                case PromptResult.Yes:
                    return ConflictResolve.Replace;
                case PromptResult.No:
                    return ConflictResolve.AddToStructuredView;
                default:
                    return ConflictResolve.Skip;
            }
        }

        private static string NameOf(int nProjectHandle, Guid objectGuid)
        {
            // When no object exists for the id, the id itself is shown in braced form.
            return APEnvironment.ObjectMgr.ExistsObject(nProjectHandle, objectGuid) ? APEnvironment.ObjectMgr.GetMetaObjectStub(nProjectHandle, objectGuid).Name : objectGuid.ToString("B");
        }

        private void Add(Severity severity, string stText)
        {
            APEnvironment.MessageStorage.AddMessage(Category, new ImportMessage(severity, stText));
        }

        private sealed class ImportMessageCategory : IMessageCategory
        {
            public string Text
            {
                get { return Resources.ImportMessageCategory; }
            }
        }

        private sealed class ImportMessage : IMessage
        {
            internal ImportMessage(Severity severity, string stText)
            {
                // Both values are fixed at construction; the message cannot change afterwards.
                Severity = severity;
                Text = stText;
            }

            public Severity Severity { get; }

            public string Text { get; }
        }
    }
}
