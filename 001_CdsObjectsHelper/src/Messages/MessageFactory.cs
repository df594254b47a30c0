/*
 * Builds compile messages from a source position or an object reference, plus a composite format
 * string and its arguments.
 */
using System.Globalization;
using CdsObjectsHelper.Objects;
using CommunityToolkit.Diagnostics;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Messages;
using IMessage = _3S.ElreVia.Core.Messages.IMessage;

namespace CdsObjectsHelper.Messages
{
    [TypeGuid("{FBC3FF84-327D-4D6C-B78D-722192DE8212}")]
    public class MessageFactory : IMessageFactory
    {
        private readonly ISourcePositionFactory sourcePositionFactory;

        /// <summary>
        /// Takes the source position factory from AP.Deps, so calling this constructor can trigger
        /// the shared dependency injection on first use.
        /// </summary>
        public MessageFactory() : this(AP.Deps.SourcePositionFactory)
        {
        }

        public MessageFactory(ISourcePositionFactory sourcePositionFactory)
        {
            Guard.IsNotNull(sourcePositionFactory, nameof(sourcePositionFactory));
            this.sourcePositionFactory = sourcePositionFactory;
        }

        /// <summary>
        /// Passes only the object reference, so the position, offset and length are whatever
        /// defaults the source position factory applies.
        /// </summary>
        public IMessage Create(CodeObject.ObjectRef objectRef, Severity severity, string textFormat, params object[] textArgs)
        {
            var sourcePosition = sourcePositionFactory.Create(objectRef);
            return Create(sourcePosition, severity, textFormat, textArgs);
        }

        public IMessage Create(ISourcePosition sourcePosition, Severity severity, string textFormat, params object[] textArgs)
        {
            var text = FormatText(textFormat, textArgs);
            return new Message(sourcePosition, severity, text);
        }

        /// <summary>
        /// Formats with the current culture, so "{0}" with 1.5 gives "1,5" under a German culture.
        /// A placeholder with no matching argument throws FormatException.
        /// </summary>
        private static string FormatText(string textFormat, params object[] textArgs) => string.Format(CultureInfo.CurrentCulture, textFormat, textArgs);
    }
}
