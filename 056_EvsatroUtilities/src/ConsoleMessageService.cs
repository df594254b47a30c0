using _3S.ElreVia.Core;
using System;

namespace Evsatro.Utilities
{
    /// <summary>
    /// Simple implementation of a message service for message boxes which writes the content of the message boxes to the console.
    /// </summary>
    public class ConsoleMessageService : IMessageService5
    {
        /// <summary>
        /// Shows an error message to the user.
        /// </summary>
        /// <param name="stMessage">Message to be shown as a error message.</param>
        public void Error(string stMessage)
        {
            // Every message goes to standard error, not standard output, so it stays apart from
            // any normal output of the process.
            Console.Error.WriteLine("Error: " + stMessage);
        }

        /// <summary>
        /// Shows a localized error message to the user.
        /// </summary>
        /// <param name="stMessage">Non-localized message to be shown as an error message.</param>
        /// <param name="stMessageKey">Key of the message to be used for localization.</param>
        /// <param name="messageArguments">Parameters of the localized message.</param>
        public void Error(string stMessage, string stMessageKey, params object[] messageArguments)
        {
            // The key and arguments are dropped; only the non-localized text is written.
            Error(stMessage);
        }

        /// <summary>
        /// Shows an error message with a button providing further details.
        /// </summary>
        /// <param name="stMessage">Message to be shown as a error message.</param>
        /// <param name="detailsClickHandler">Event handler to be called if the button is clicked.</param>
        /// <param name="detailsClickArgs">Arguments for the button event.</param>
        public void ErrorWithDetails(string stMessage, EventHandler detailsClickHandler, EventArgs detailsClickArgs)
        {
            // No details button exists on the console, so the handler is never called and only the
            // message is written.
            Error(stMessage);
        }

        /// <summary>
        /// Shows an localized error message with a button providing further details.
        /// </summary>
        /// <param name="stMessage">Non-localized message to be shown as a error message.</param>
        /// <param name="detailsClickHandler">Event handler to be called if the button is clicked.</param>
        /// <param name="detailsClickArgs">Arguments for the button event.</param>
        /// <param name="stMessageKey">Key of the message to be used for localization.</param>
        /// <param name="messageArguments">Parameters of the localized message.</param>
        public void ErrorWithDetails(string stMessage, EventHandler detailsClickHandler, EventArgs detailsClickArgs,
            string stMessageKey, params object[] messageArguments)
        {
            // The handler, key and arguments are all ignored; only the plain message is written as
            // an error.
            Error(stMessage);
        }

        /// <summary>
        /// Shows an information to the user.
        /// </summary>
        /// <param name="stMessage">Message to be shown as a information.</param>
        public void Information(string stMessage)
        {
            // Information is written to standard error too, with its own prefix so it can be told
            // apart from errors and warnings.
            Console.Error.WriteLine("Information: " + stMessage);
        }

        /// <summary>
        /// Shows a localized information to the user.
        /// </summary>
        /// <param name="stMessage">Non-localized message to be shown as a information.</param>
        /// <param name="stMessageKey">Key of the message to be used for localization.</param>
        /// <param name="messageArguments">Parameters of the localized message.</param>
        public void Information(string stMessage, string stMessageKey, params object[] messageArguments)
        {
            // The localization key and arguments are ignored and the plain text is written.
            Information(stMessage);
        }

        /// <summary>
        /// Shows a information message with a button providing further details.
        /// </summary>
        /// <param name="stMessage">Message to be shown as a information.</param>
        /// <param name="detailsClickHandler">Event handler to be called if the button is clicked.</param>
        /// <param name="detailsClickArgs">Arguments for the button event.</param>
        public void InformationWithDetails(string stMessage, EventHandler detailsClickHandler, EventArgs detailsClickArgs)
        {
            // The details handler is never raised; only the message text is written.
            Information(stMessage);
        }

        /// <summary>
        /// Shows a localized information message with a button providing further details.
        /// </summary>
        /// <param name="stMessage">Non-localized message to be shown as a information.</param>
        /// <param name="detailsClickHandler">Event handler to be called if the button is clicked.</param>
        /// <param name="detailsClickArgs">Arguments for the button event.</param>
        /// <param name="stMessageKey">Key of the message to be used for localization.</param>
        /// <param name="messageArguments">Parameters of the localized message.</param>
        public void InformationWithDetails(string stMessage, EventHandler detailsClickHandler, EventArgs detailsClickArgs,
            string stMessageKey, params object[] messageArguments)
        {
            // Handler, key and arguments are dropped; the plain message is written as information.
            Information(stMessage);
        }

        /// <summary>
        /// Shows a localized prompt message box including the list of the options.
        /// </summary>
        /// <param name="stMessage">Non-localized message to be shown as a error message.</param>
        /// <param name="options">Non-localized list of the options.</param>
        /// <param name="nInitialSelection">Index of the item which are selected initially.</param>
        /// <param name="bCancellable">Indicator if it can be possible to close the message box by cancelling.</param>
        /// <param name="stMessageKey">Key of the message to be used for localization.</param>
        /// <param name="messageArguments">Parameters of the localized message.</param>
        /// <returns>Index of the chosen option.</returns>
        public int MultipleChoicePrompt(string stMessage, string[] options, int nInitialSelection,
            bool bCancellable, string stMessageKey,
            params object[] messageArguments)
        {
            // No prompt is shown and nothing is written. The initial selection is returned as the
            // chosen option, even when it is out of range for the options array.
            return nInitialSelection;
        }

        /// <summary>
        /// Shows a localized prompt message box with supplied descriptive content and additional details.
        /// </summary>
        /// <param name="stMessage">Non-localized message to be shown as a error message.</param>
        /// <param name="options">Non-localized list of the options.</param>
        /// <param name="nInitialSelection">Index of the item which are selected initially.</param>
        /// <param name="bCancellable">Indicator if it can be possible to close the message box by cancelling.</param>
        /// <param name="detailsClickHandler">Event handler to be called if the button is clicked.</param>
        /// <param name="detailsClickArgs">Arguments for the button event.</param>
        /// <param name="stMessageKey">Key of the message to be used for localization.</param>
        /// <param name="messageArguments">Parameters of the localized message.</param>
        /// <returns>Index of the chosen option.</returns>
        public int MultipleChoicePromptWithDetails(string stMessage, string[] options, int nInitialSelection,
            bool bCancellable, EventHandler detailsClickHandler, EventArgs detailsClickArgs,
            string stMessageKey, params object[] messageArguments)
        {
            // As in MultipleChoicePrompt, nothing is shown and the initial selection is returned
            // unchanged. The details handler is never called.
            return nInitialSelection;
        }

        /// <summary>
        /// Shows a prompt message to the user.
        /// </summary>
        /// <param name="stMessage">Message to be shown as a error message.</param>
        /// <param name="choice">Options that can be available through the prompt message.</param>
        /// <param name="defaultResult">Default result of the prompt message.</param>
        /// <returns>Result of the prompt message.</returns>
        public PromptResult Prompt(string stMessage, PromptChoice choice, PromptResult defaultResult)
        {
            // Prompts never block. The caller's default result is returned, so callers decide the
            // outcome by the default they pass in.
            return defaultResult;
        }

        /// <summary>
        /// Shows a prompt message to the user.
        /// </summary>
        /// <param name="stMessage">Message to be shown as a error message.</param>
        /// <param name="items">Item which are supposed to be in the message (only for the message boxes that have a style like a checklist).</param>
        /// <param name="choice">Options that can be available through the prompt message.</param>
        /// <param name="defaultResult">Default result of the prompt message.</param>
        /// <param name="selection">Indicator of selected options.</param>
        /// <returns>Result of the prompt message.</returns>
        public PromptResult Prompt(string stMessage, object[] items, PromptChoice choice, PromptResult defaultResult, out bool[] selection)
        {
            // The selection array is sized to match items, with every entry false, so no item
            // counts as selected. A null items array throws here.
            selection = new bool[items.Length];
            // The default result is returned without any user input.
            return defaultResult;
        }

        /// <summary>
        /// Shows a localized prompt message to the user.
        /// </summary>
        /// <param name="stMessage">Non-localized message to be shown as a error message.</param>
        /// <param name="choice">Options that can be available through the prompt message.</param>
        /// <param name="defaultResult">Default result of the prompt message.</param>
        /// <param name="stMessageKey">Key of the message to be used for localization.</param>
        /// <param name="messageArguments">Parameters of the localized message.</param>
        /// <returns>Result of the prompt message.</returns>
        public PromptResult Prompt(string stMessage, PromptChoice choice, PromptResult defaultResult, string stMessageKey, params object[] messageArguments)
        {
            // Nothing is written for prompts; the default result is returned.
            return defaultResult;
        }

        /// <summary>
        /// Shows a prompt message to the user.
        /// </summary>
        /// <param name="stMessage">Message to be shown as a error message.</param>
        /// <param name="choice">Options that can be available through the prompt message.</param>
        /// <param name="defaultResult">Default result of the prompt message.</param>
        /// <param name="stStoreResultText">Default result of the prompt message.</param>
        /// <param name="stStoredResultKey">Default result of the prompt message.</param>
        /// <returns>Result of the prompt message.</returns>
        public PromptResult Prompt(string stMessage, PromptChoice choice, PromptResult defaultResult, string stStoreResultText, string stStoredResultKey)
        {
            // Nothing is stored under the stored-result key, so a later call with the same key
            // behaves the same way.
            return defaultResult;
        }

        /// <summary>
        /// Shows a localized prompt message to the user.
        /// </summary>
        /// <param name="stMessage">Non-localized message to be shown as a error message.</param>
        /// <param name="choice">Options that can be available through the prompt message.</param>
        /// <param name="defaultResult">Default result of the prompt message.</param>
        /// <param name="stStoreResultText">Default result of the prompt message.</param>
        /// <param name="stStoredResultKey">Default result of the prompt message.</param>
        /// <param name="stMessageKey">Key of the message to be used for localization.</param>
        /// <param name="messageArguments">Parameters of the localized message.</param>
        /// <returns>Result of the prompt message.</returns>
        public PromptResult Prompt(string stMessage, PromptChoice choice, PromptResult defaultResult, string stStoreResultText,
            string stStoredResultKey, string stMessageKey, params object[] messageArguments)
        {
            // The stored-result key and the localization values are ignored, and the default
            // result is returned.
            return defaultResult;
        }

        /// <summary>
        /// Shows a pre-localized prompt message to the user.
        /// </summary>
        /// <param name="stMessage">Non-localized message to be shown as a error message.</param>
        /// <param name="items">Item which are supposed to be in the message (only for the message boxes that have a style like a checklist).</param>
        /// <param name="choice">Options that can be available through the prompt message.</param>
        /// <param name="defaultResult">Default result of the prompt message.</param>
        /// <param name="selection">Indicator of selected options.</param>
        /// <param name="stMessageKey">Key of the message to be used for localization.</param>
        /// <param name="messageArguments">Parameters of the localized message.</param>
        /// <returns>Result of the prompt message.</returns>
        public PromptResult Prompt(string stMessage, object[] items, PromptChoice choice, PromptResult defaultResult, out bool[] selection,
            string stMessageKey, params object[] messageArguments)
        {
            // All entries start unselected, with the array length equal to items.Length; null
            // items throws.
            selection = new bool[items.Length];
            // The default result is returned without any user input.
            return defaultResult;
        }

        /// <summary>
        /// Shows a prompt message with a button providing further details.
        /// </summary>
        /// <param name="stMessage">Non-localized message to be shown as a error message.</param>
        /// <param name="choice">Options that can be available through the prompt message.</param>
        /// <param name="defaultResult">Default result of the prompt message.</param>
        /// <param name="detailsClickHandler">Event handler to be called if the button is clicked.</param>
        /// <param name="detailsClickArgs">Arguments for the button event.</param>
        /// <returns>Result of the prompt message.</returns>
        public PromptResult PromptWithDetails(string stMessage, PromptChoice choice, PromptResult defaultResult,
            EventHandler detailsClickHandler, EventArgs detailsClickArgs)
        {
            // The details handler is never raised; the default result is returned.
            return defaultResult;
        }

        /// <summary>
        /// Shows a localized prompt message with a additional button providing further details.
        /// </summary>
        /// <param name="stMessage">Non-localized message to be shown as a error message.</param>
        /// <param name="choice">Options that can be available through the prompt message.</param>
        /// <param name="defaultResult">Default result of the prompt message.</param>
        /// <param name="detailsClickHandler">Event handler to be called if the button is clicked.</param>
        /// <param name="detailsClickArgs">Arguments for the button event.</param>
        /// <param name="stMessageKey">Key of the message to be used for localization.</param>
        /// <param name="messageArguments">Parameters of the localized message.</param>
        /// <returns>Result of the prompt message.</returns>
        public PromptResult PromptWithDetails(string stMessage, PromptChoice choice, PromptResult defaultResult,
            EventHandler detailsClickHandler, EventArgs detailsClickArgs, string stMessageKey, params object[] messageArguments)
        {
            // Only the default result comes back; details and localization are ignored.
            return defaultResult;
        }

        /// <summary>
        /// Shows a pre-localized prompt message with a button providing further details.
        /// </summary>
        /// <param name="stMessage">Message to be shown as a error message.</param>
        /// <param name="items">Item which are supposed to be in the message (only for the message boxes that have a style like a checklist).</param>
        /// <param name="choice">Options that can be available through the prompt message.</param>
        /// <param name="defaultResult">Default result of the prompt message.</param>
        /// <param name="selection">Indicator of selected options.</param>
        /// <param name="detailsClickHandler">Event handler to be called if the button is clicked.</param>
        /// <param name="detailsClickArgs">Arguments for the button event.</param>
        /// <returns>Result of the prompt message.</returns>
        public PromptResult PromptWithDetails(string stMessage, object[] items, PromptChoice choice, PromptResult defaultResult, out bool[] selection,
            EventHandler detailsClickHandler, EventArgs detailsClickArgs)
        {
            // The array has one false entry per item; a null items array throws.
            selection = new bool[items.Length];
            // The default result is returned without any user input.
            return defaultResult;
        }

        /// <summary>
        /// Shows a prompt message with a button providing further details.
        /// </summary>
        /// <param name="stMessage">Non-localized message to be shown as a error message.</param>
        /// <param name="choice">Options that can be available through the prompt message.</param>
        /// <param name="defaultResult">Default result of the prompt message.</param>
        /// <param name="stStoreResultText">Default result of the prompt message.</param>
        /// <param name="stStoredResultKey">Default result of the prompt message.</param>
        /// <param name="detailsClickHandler">Event handler to be called if the button is clicked.</param>
        /// <param name="detailsClickArgs">Arguments for the button event.</param>
        /// <returns>Result of the prompt message.</returns>
        public PromptResult PromptWithDetails(string stMessage, PromptChoice choice, PromptResult defaultResult, string stStoreResultText,
            string stStoredResultKey, EventHandler detailsClickHandler, EventArgs detailsClickArgs)
        {
            // No stored result is read or written; the default result is returned.
            return defaultResult;
        }

        /// <summary>
        /// Shows a localized prompt message with a additional button providing further details.
        /// </summary>
        /// <param name="stMessage">Non-localized message to be shown as a error message.</param>
        /// <param name="choice">Options that can be available through the prompt message.</param>
        /// <param name="defaultResult">Default result of the prompt message.</param>
        /// <param name="stStoreResultText">Default result of the prompt message.</param>
        /// <param name="stStoredResultKey">Key of result of the prompt message which was stored before.</param>
        /// <param name="detailsClickHandler">Event handler to be called if the button is clicked.</param>
        /// <param name="detailsClickArgs">Arguments for the button event.</param>
        /// <param name="stMessageKey">Key of the message to be used for localization.</param>
        /// <param name="messageArguments">Parameters of the localized message.</param>
        /// <returns>Result of the prompt message.</returns>
        public PromptResult PromptWithDetails(string stMessage, PromptChoice choice, PromptResult defaultResult, string stStoreResultText,
            string stStoredResultKey, EventHandler detailsClickHandler, EventArgs detailsClickArgs, string stMessageKey, params object[] messageArguments)
        {
            // All extra values are ignored and the default result is returned.
            return defaultResult;
        }

        /// <summary>
        /// Shows a localized prompt message with a button providing further details.
        /// </summary>
        /// <param name="stMessage">Non-localized message to be shown as a error message.</param>
        /// <param name="items">Item which are supposed to be in the message (only for the message boxes that have a style like a checklist).</param>
        /// <param name="choice">Options that can be available through the prompt message.</param>
        /// <param name="defaultResult">Default result of the prompt message.</param>
        /// <param name="selection">Indicator of selected options.</param>
        /// <param name="detailsClickHandler">Event handler to be called if the button is clicked.</param>
        /// <param name="detailsClickArgs">Arguments for the button event.</param>
        /// <param name="stMessageKey">Key of the message to be used for localization.</param>
        /// <param name="messageArguments">Parameters of the localized message.</param>
        /// <returns>Result of the prompt message.</returns>
        public PromptResult PromptWithDetails(string stMessage, object[] items, PromptChoice choice, PromptResult defaultResult, out bool[] selection,
            EventHandler detailsClickHandler, EventArgs detailsClickArgs, string stMessageKey, params object[] messageArguments)
        {
            // Every item is reported as unselected; a null items array throws.
            selection = new bool[items.Length];
            // The default result is returned without any user input.
            return defaultResult;
        }

        /// <summary>
        /// Reset the store result key of certain type.
        /// </summary>
        /// <param name="stStoredResultKey">Key of result of the prompt message which was stored before.</param>
        public void ResetStoredResult(string stStoredResultKey)
        {
        }

        /// <summary>
        /// Show a warning to the user.
        /// </summary>
        /// <param name="stMessage">Message to be shown as a warning message.</param>
        public void Warning(string stMessage)
        {
            // Warnings go to standard error with their own prefix, like errors and information.
            Console.Error.WriteLine("Warning: " + stMessage);
        }

        /// <summary>
        /// Show a localized warning to the user.
        /// </summary>
        /// <param name="stMessage">Non-localized message to be shown as a warning message.</param>
        /// <param name="stMessageKey">Key of the message to be used for localization.</param>
        /// <param name="messageArguments">Parameters of the localized message.</param>
        public void Warning(string stMessage, string stMessageKey, params object[] messageArguments)
        {
            // The key and arguments are dropped; the plain text is written as a warning.
            Warning(stMessage);
        }

        /// <summary>
        /// Show a warning message with a button providing further details.
        /// </summary>
        /// <param name="stMessage">Message to be shown as a warning message.</param>
        /// <param name="detailsClickHandler">Event handler to be called if the button is clicked.</param>
        /// <param name="detailsClickArgs">Arguments for the button event.</param>
        public void WarningWithDetails(string stMessage, EventHandler detailsClickHandler, EventArgs detailsClickArgs)
        {
            // The details handler is never called; only the message is written.
            Warning(stMessage);
        }

        /// <summary>
        /// Show a localized warning with button providing further details.
        /// </summary>
        /// <param name="stMessage">Non-localized message to be shown as a warning message.</param>
        /// <param name="detailsClickHandler">Event handler to be called if the button is clicked.</param>
        /// <param name="detailsClickArgs">Arguments for the button event.</param>
        /// <param name="stMessageKey">Key of the message to be used for localization.</param>
        /// <param name="messageArguments">Parameters of the localized message.</param>
        public void WarningWithDetails(string stMessage, EventHandler detailsClickHandler, EventArgs detailsClickArgs, string stMessageKey,
            params object[] messageArguments)
        {
            // The handler, key and arguments are ignored; the plain warning is written.
            Warning(stMessage);
        }
    }
}
