namespace DevicesShapeMakers.Workaround
{
    using System;
    using Nevron.Diagram;
    using Nevron.GraphicsCore;

    /// <summary>
    /// A point port of a device shape. The diagram joins a port and a plug only where their
    /// positions match, so the positions the editor stores are brought to whole document units.
    /// </summary>
    public class WorkaroundPointPort : NPointPort
    {
        /// <summary>
        /// Gives the position rounded to whole document units.
        /// </summary>
        public static NPointF ApproximatePosition(NPointF position)
        {
            return new NPointF((float)Math.Round(position.X), (float)Math.Round(position.Y));
        }
    }
}
