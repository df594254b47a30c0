namespace Evsatro.Utilities.Print
{
    using System.Drawing;
    using _3S.ElreVia.Core.Printing;

    /// <summary>
    /// Context to to print a page.
    /// </summary>
    public class PrintContext
    {
        /// <summary>
        /// The IPrintContext.
        /// </summary>
        private IPrintContext _ctx;

        /// <summary>
        /// The consumed height.
        /// </summary>
        private int _consumedHeight;

        /// <summary>
        /// Initializes a new instance of the <see cref="PrintContext"/> class.
        /// </summary>
        /// <param name="ctx">The IPrintContext.</param>
        public PrintContext(IPrintContext ctx)
        {
            // The wrapped context supplies graphics and page bounds; consumed height is tracked
            // only here.
            this._ctx = ctx;
        }

        /// <summary>
        /// Gets the Graphics.
        /// </summary>
        public Graphics Graphics
        {
            get { return this._ctx.Graphics; }
        }

        /// <summary>
        /// Gets the PageRect.
        /// </summary>
        public Rectangle PageRect
        {
            get { return this._ctx.ThisPageRect; }
        }

        /// <summary>
        /// Gets or sets the ConsumedHeight.
        /// </summary>
        public int ConsumedHeight
        {
            get { return this._consumedHeight; }
            // Printable objects advance this to claim vertical space; PrintJob uses its growth to
            // detect progress.
            set { this._consumedHeight = value; }
        }
    }
}
