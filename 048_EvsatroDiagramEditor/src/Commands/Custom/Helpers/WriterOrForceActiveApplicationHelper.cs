/*
 * Builds batch arguments for writing or forcing prepared variable values on the online active
 * application. With no online application it returns null. When the secure online mode value of
 * the PLC device is false, it returns the original command's own arguments. Otherwise it drops
 * duplicate prepared values, asks a Yes/No question with a details button, and returns an empty
 * array for Yes or null for anything else.
 */
using System;
using System.Globalization;
using System.Linq;
using Evsatro.DiagramEditor.Online;

using _3S.ElreVia;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.DeviceObject;

using CodeBase;
using CodeBase.Extensions;
using CodeBase.Objects;
using CodeObject;

namespace Evsatro.DiagramEditor.Commands.Custom.Helpers
{
    static class WriterOrForceActiveApplicationHelper
    {
        public static string[] CreateBatchArguments(bool isForceVariables, IStandardCommand originalCommand)
        {
            var primPrj = AP.PrimaryProject;
            var project = primPrj;
            var activeApplication = project?.ActiveApplication ?? Guid.Empty;
            var onlineApplication = AP.Deps.OnlineMgr.GetApplication(activeApplication);
            if (onlineApplication != null)
            {
                // When this is true, the confirmation below is skipped and the original command
                // builds its own arguments.
                if (MustUseOriginalArguments(primPrj.Handle, activeApplication))
                {
                    return originalCommand.CreateBatchArguments();
                }

                // Pairs each reference with its expression text and sorts by that text. It then
                // keeps the first reference for each distinct "expression value" string. For
                // example, x with 5 twice gives one entry, while x with 5 and x with 6 give two.
                // The array length is the count shown in the prompt.
                var preparedVarRefs = onlineApplication.PreparedVarRefs
                    .Select(onlineVarRef => new { onlineVarRef, expression = onlineVarRef.Expression.ToString() }).OrderBy
                        (anonObj => anonObj.expression)
                    .Select(
                        anon =>
                            new { anon, selectExp = anon.expression + " " + anon.onlineVarRef.PreparedValue }).GroupBy(
                        anon => anon.selectExp, anon => anon.anon.onlineVarRef)
                    .Select(g => g.FirstOrDefault()).ToArray();

                var headerText = isForceVariables
                                     ? Properties.Resources.WriterOrForceActiveApplicationHelper_ConfirmForceOperation
                                     : Properties.Resources.WriterOrForceActiveApplicationHelper_ConfirmWriteOperation;
                var maintText = FormatStr(
                                              preparedVarRefs.Length,
                                              Properties.Resources.WriterOrForceActiveApplicationHelper_OneVariable,
                                              Properties.Resources.WriterOrForceActiveApplicationHelper_ManyVariables
                                          );
                // The empty string puts a blank line between the header and the variable count.
                var finalText = string.Join(Environment.NewLine, new[] { headerText, string.Empty, maintText });
                // The default answer is No. The callback only opens the details form listing the
                // deduplicated references, and it does not change the answer.
                var result = ((IMessageService5)AP.Deps.Engine.MessageService).PromptWithDetails(
                    finalText,
                    PromptChoice.YesNo,
                    PromptResult.No,
                    (sender, e) =>
                    {
                        using (var frm = new WriteOrForceVariablesDetailsForm() {IsForce = isForceVariables,})
                        {
                            frm.PreparedVarRefs = preparedVarRefs;
                            frm.ShowDialog(AP.Deps.FrameForm);
                        }
                    },
                    null
                );

                // An empty array means run with no arguments; null is returned for No or any other
                // result.
                return result == PromptResult.Yes
                           ? Array.Empty<string>()
                           : null;
            }
            return null;
        }

        /// <summary>
        /// Formats the str.
        /// </summary>
        /// <param name="count">The count.</param>
        /// <param name="formatZeroOrOne">The format zero or one.</param>
        /// <param name="formatMany">The format many.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentException">Argument cann't be negative. - count</exception>
        public static string FormatStr(int count, string formatZeroOrOne, string formatMany)
        {
            if (count < 0)
                throw new ArgumentException("Argument cann't be negative.", nameof(count));

            // Counts above one use formatMany and zero or one use formatZeroOrOne, with count as
            // argument 0; for example, 3 with "{0} variables" gives "3 variables".
            var formatStr = count > 1 ? formatMany : formatZeroOrOne;
            return string.Format(CultureInfo.InvariantCulture, formatStr, count);
        }

        /// <summary>
        /// Returns true when the observer's UpdateValue gives false for the PLC device stub found
        /// from the project handle and application Guid.
        /// </summary>
        private static bool MustUseOriginalArguments(int projectHandle, Guid applicationGuid)
        {
            var plcDeviceStub = CodeBase.DeviceHelper.GetPlcDeviceStubFromChild(projectHandle, applicationGuid);
            if (!SecureOnlineModeObserver.UpdateValue(plcDeviceStub))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// A null at any step, or communication settings that are not ICommunicationSettings2,
        /// reads as false.
        /// </summary>
        private static bool GetSecureOnlineModeValue(IMetaObjectStub plcDeviceStub)
        {
            var iconnDescription =
                plcDeviceStub?
                   .ToObject<IDeviceObject>()?
                   .CommunicationSettings as ICommunicationSettings2;
            return iconnDescription?.SecureOnlineMode == true;
        }

        /// <summary>
        /// One observer is shared by every call to MustUseOriginalArguments.
        /// </summary>
        private static readonly ObjectValueObserver<bool> SecureOnlineModeObserver = new ObjectValueObserver<bool>(GetSecureOnlineModeValue);
    }
}
