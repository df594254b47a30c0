namespace Evsatro.Utilities.Print
{
    using System;
    using Evsatro.Utilities.Print;

    /// <summary>
    /// Prints a space on document.
    /// </summary>
    public class PrintSpace : IPrintableObject
    {
        /// <summary>
        /// The size of space.
        /// </summary>
        private int _heght;

        /// <summary>
        /// Initializes a new instance of the <see cref="PrintSpace"/> class.
        /// </summary>
        /// <param name="height">The height of space.</param>
        public PrintSpace(int height)
        {
            // Height is stored as given, with no check for negative values.
            this._heght = height;
        }

        /// <inheritdoc />
        public bool PrintPage(PrintContext ctx)
        {
            // Consumed height is capped at the page height, so a space never spills onto the next
            // page.
            ctx.ConsumedHeight = Math.Min(ctx.ConsumedHeight + this._heght, ctx.PageRect.Height);
            // A space always finishes on the current page.
            return false;
        }
    }
}
