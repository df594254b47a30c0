namespace PELTELOR.ElreVia.VisualObject
{
    using System;

    using PELTELOR.ElreVia.ApplicationObject;
    using PELTELOR.ElreVia.Core.LanguageModel;

    /// <summary>
    /// This EventArgs makes the VisuManagerObject available.
    /// </summary>
    public class InternalVisualizationEventArgs : EventArgs
    {
        /// <summary>
        /// The current project handle
        /// </summary>
        private int _nProjectHandle;

        /// <summary>
        /// The application GUID.
        /// </summary>
        private Guid _gdApplicaton;

        /// <summary>
        /// The visuManagerobject.
        /// </summary>
        private IVisualManagerObject _vmo;

        /// <summary>
        /// Initializes a new instance of the <see cref="InternalVisualizationEventArgs"/> class.
        /// </summary>
        /// <param name="nProjectHandle">The project handle.</param>
        /// <param name="gdApplication">The application GUID.</param>
        /// <param name="vmo">The visu manager object.</param>
        public InternalVisualizationEventArgs(int nProjectHandle, Guid gdApplication, IVisualManagerObject vmo)
        {
            // Both a visu manager object and a real application GUID are required; the project
            // handle is not checked.
            if (vmo == null)
            {
                throw new ArgumentNullException("vmo");
            }

            if (gdApplication == Guid.Empty)
            {
                throw new ArgumentException("gdApplication");
            }

            _nProjectHandle = nProjectHandle;
            _gdApplicaton = gdApplication;
            _vmo = vmo;
        }

        /// <summary>
        /// Gets the project handle.
        /// </summary>
        /// <value>The project handle.</value>
        public int ProjectHandle
        {
            get { return _nProjectHandle; }
        }

        /// <summary>
        /// Gets the application GUID.
        /// </summary>
        /// <value>The application GUID.</value>
        public Guid ApplicationGuid
        {
            get { return _gdApplicaton; }
        }

        /// <summary>
        /// Gets the visu manager object.
        /// </summary>
        /// <value>The visu manager object.</value>
        public IVisualManagerObject VisualManager
        {
            get { return _vmo; }
        }
    }
    
    /// <summary>
    /// EvenArg for the CompileApplicationWithInternalVisualized event.
    /// </summary>
    public class CompileApplicationWithInternalVisualizationEventArgs : InternalVisualizationEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CompileApplicationWithInternalVisualizationEventArgs"/> class.
        /// </summary>
        /// <param name="nProjectHandle">The project handle.</param>
        /// <param name="args">The <see cref="CompileEventArgs"/> instance containing the event data.</param>
        /// <param name="vmo">The visu manager object.</param>
        public CompileApplicationWithInternalVisualizationEventArgs(int nProjectHandle, CompileEventArgs args, IVisualManagerObject vmo)
            : base(nProjectHandle, args.ApplicationGuid, vmo)
        {
        }
    }
    
    /// <summary>
    /// EvenArg for the AfterCompileApplicationWithInternalVisualized event.
    /// Make the VisualManagerObject available.
    /// </summary>
    public class AfterCompileApplicationWithInternalVisualizationEventArgs : CompileApplicationWithInternalVisualizationEventArgs
    {
        /// <summary>
        /// The CompileArgs
        /// </summary>
        private AfterCompileEventArgs _args;

        /// <summary>
        /// Initializes a new instance of the <see cref="AfterCompileApplicationWithInternalVisualizationEventArgs"/> class.
        /// </summary>
        /// <param name="nProjectHandle">The project handle.</param>
        /// <param name="args">The <see cref="AfterCompileEventArgs"/> instance containing the event data.</param>
        /// <param name="vmo">The visu manager object.</param>
        public AfterCompileApplicationWithInternalVisualizationEventArgs(int nProjectHandle, AfterCompileEventArgs args, IVisualManagerObject vmo)
            : base(nProjectHandle, args, vmo)
        {
            // This check runs after the base constructor has already used args, so it never sees a
            // null value.
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }

            _args = args;
        }

        /// <summary>
        /// Gets the compile args.
        /// </summary>
        /// <value>The compile args.</value>
        public AfterCompileEventArgs CompileArgs
        {
            get { return _args; }
        }
    }
    
    /// <summary>
    /// EvenArg for the DuringDownloadWithInternalVisualized event.
    /// </summary>
    public class DuringDownloadWithInternalVisualizationEventArgs : InternalVisualizationEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DuringDownloadWithInternalVisualizationEventArgs"/> class.
        /// </summary>
        /// <param name="nProjectHandle">The project handle.</param>
        /// <param name="gdApplication">The application GUID.</param>
        /// <param name="vmo">The visu manager object.</param>
        public DuringDownloadWithInternalVisualizationEventArgs(int nProjectHandle, Guid gdApplication, IVisualManagerObject vmo)
            : base(nProjectHandle, gdApplication, vmo)
        {
        }
    }
}
