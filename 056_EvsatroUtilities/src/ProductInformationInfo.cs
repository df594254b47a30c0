namespace Evsatro.Utilities
{
    /// <summary>
    /// this is a debug aid. It allows an OEM to change some info regarding different
    /// products supported by the same Project framework.
    /// </summary>
    public static class ProductInformationInfo
    {
        /// <summary>
        /// All names default to empty and stay so until set; nothing here validates or persists
        /// them.
        /// </summary>
        private static string _defaultPrgInterface = string.Empty;
        private static string _mainPrgInterface = string.Empty;
        private static string _mainPrgImplementation = string.Empty;
        /// <summary>
        /// Separate slots exist for the Xtorm variants alongside the standard ones.
        /// </summary>
        private static string _xtormMainPrgImplementation = string.Empty;
        private static string _mainPrgInterfaceCpuRedundancy = string.Empty;
        private static string _mainPrgInterfaceCpuRedundancySimulation = string.Empty;
        /// <summary>
        /// Plain, CPU redundancy and redundancy-simulation variants are kept as independent values
        /// per program.
        /// </summary>
        private static string _mainPrgImplementationCpuRedundancy = string.Empty;
        private static string _xtormMainPrgImplementationCpuRedundancy = string.Empty;
        private static string _mainPrgImplementationCpuRedundancysimulation = string.Empty;
        private static string _protPrgImplementation = string.Empty;
        private static string _protPrgImplementationCpuRedundancy = string.Empty;
        private static string _protPrgImplementationCpuRedundancySimulation = string.Empty;
        /// <summary>
        /// The only setting that starts true; the OPC Wizard uses the redundancy object unless
        /// turned off.
        /// </summary>
        private static bool _hasRedundancyOPCWizardConfiguration = true;
        /// <summary>
        /// These hold xml IDs rather than names.
        /// </summary>
        private static string _specialVariablesGvl = string.Empty;
        private static string _specialVariablesGvlCpuRedundancy = string.Empty;
        private static string _specialVariablesPrgInterface = string.Empty;
        private static string _specialVariablesPrgInterfaceCpuRedundancy = string.Empty;
        private static string _specialVariablesPrgImplementation = string.Empty;
        private static string _specialVariablesPrgImplementationCpuRedundancy = string.Empty;

        /// <summary>
        /// Gets or sets a string informing the default prg interface.
        /// </summary>
        public static string DefaultPrgInterface
        {
            // Static state is shared by the whole process, so a setter changes it for every
            // caller.
            get
            {
                return _defaultPrgInterface;
            }

            set
            {
                _defaultPrgInterface = value;
            }
        }

        /// <summary>
        /// Gets or sets a string informing the main prg interface.
        /// </summary>
        public static string MainPrgInterface
        {
            get
            {
                return _mainPrgInterface;
            }

            set
            {
                _mainPrgInterface = value;
            }
        }

        /// <summary>
        /// Gets or sets a string informing the main prg implementation.
        /// </summary>
        public static string MainPrgImplementation
        {
            get
            {
                return _mainPrgImplementation;
            }

            set
            {
                _mainPrgImplementation = value;
            }
        }

        /// <summary>
        /// Gets or sets a string informing the main prg implementation.
        /// </summary>
        public static string XtormMainPrgImplementation
        {
            get
            {
                return _xtormMainPrgImplementation;
            }

            set
            {
                _xtormMainPrgImplementation = value;
            }
        }

        /// <summary>
        /// Gets or sets a string informing the main prg interface with cpu redundancy.
        /// </summary>
        public static string MainPrgInterfaceCpuRedundancy
        {
            get
            {
                return _mainPrgInterfaceCpuRedundancy;
            }

            set
            {
                _mainPrgInterfaceCpuRedundancy = value;
            }
        }

        /// <summary>
        /// Gets or sets a string informing the main prg interface with cpu redundancy simulation.
        /// </summary>
        public static string MainPrgInterfaceCpuRedundancySimulation
        {
            get
            {
                return _mainPrgInterfaceCpuRedundancySimulation;
            }

            set
            {
                _mainPrgInterfaceCpuRedundancySimulation = value;
            }
        }

        /// <summary>
        /// Gets or sets a string informing the main prg implementation with cpu redundancy.
        /// </summary>
        public static string MainPrgImplementationCpuRedundancy
        {
            get
            {
                return _mainPrgImplementationCpuRedundancy;
            }

            set
            {
                _mainPrgImplementationCpuRedundancy = value;
            }
        }

        /// <summary>
        /// Gets or sets a string informing the main prg implementation with cpu redundancy.
        /// </summary>
        public static string XtormMainPrgImplementationCpuRedundancy
        {
            get
            {
                return _xtormMainPrgImplementationCpuRedundancy;
            }

            set
            {
                _xtormMainPrgImplementationCpuRedundancy = value;
            }
        }

        /// <summary>
        /// Gets or sets a string informing the main prg implementation with cpu redundancy simulation.
        /// </summary>
        public static string MainPrgImplementationCpuRedundancySimulation
        {
            // Backing field name differs only in the casing of "simulation"; both refer to the
            // same value.
            get
            {
                return _mainPrgImplementationCpuRedundancysimulation;
            }

            set
            {
                _mainPrgImplementationCpuRedundancysimulation = value;
            }
        }

        /// <summary>
        /// Gets or sets a string informing the prot prg implementation.
        /// </summary>
        public static string ProtPrgImplementation
        {
            get
            {
                return _protPrgImplementation;
            }

            set
            {
                _protPrgImplementation = value;
            }
        }

        /// <summary>
        /// Gets or sets a string informing the prot prg implementation with cpu redundancy.
        /// </summary>
        public static string ProtPrgImplementationCpuRedundancy
        {
            get
            {
                return _protPrgImplementationCpuRedundancy;
            }

            set
            {
                _protPrgImplementationCpuRedundancy = value;
            }
        }

        /// <summary>
        /// Gets or sets a string informing the prot prg implementation with cpu redundancy simulation.
        /// </summary>
        public static string ProtPrgImplementationCpuRedundancySimulation
        {
            get
            {
                return _protPrgImplementationCpuRedundancySimulation;
            }

            set
            {
                _protPrgImplementationCpuRedundancySimulation = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the OPC Wizard will make use of the Redundancy Object.
        /// </summary>
        public static bool HasRedundancyOPCWizardConfiguration 
        {
            get 
            {
                return _hasRedundancyOPCWizardConfiguration;
            }

            set
            {
                _hasRedundancyOPCWizardConfiguration = value;
            }
        }

        /// <summary>
        /// Gets or sets the Special Variables GVL xml ID.
        /// </summary>
        public static string SpecialVariablesGvl
        {
            get
            {
                return _specialVariablesGvl;
            }

            set
            {
                _specialVariablesGvl = value;
            }
        }

        /// <summary>
        /// Gets or sets the Special Variables GVL (under Activation of redundancy) xml ID.
        /// </summary>
        public static string SpecialVariablesGvlCpuRedundancy
        {
            get
            {
                return _specialVariablesGvlCpuRedundancy;
            }

            set
            {
                _specialVariablesGvlCpuRedundancy = value;
            }
        }

        /// <summary>
        /// Gets or sets the Special Variables main program interface xml ID.
        /// </summary>
        public static string SpecialVariablesPrgInterface
        {
            get
            {
                return _specialVariablesPrgInterface;
            }

            set
            {
                _specialVariablesPrgInterface = value;
            }
        }

        /// <summary>
        /// Gets or sets the Special Variables main program interface (under Activation of redundancy) xml ID.
        /// </summary>
        public static string SpecialVariablesPrgInterfaceCpuRedundancy
        {
            get
            {
                return _specialVariablesPrgInterfaceCpuRedundancy;
            }

            set
            {
                _specialVariablesPrgInterfaceCpuRedundancy = value;
            }
        }

        /// <summary>
        /// Gets or sets the Special Variables main program implementation xml ID.
        /// </summary>
        public static string SpecialVariablesPrgImplementation
        {
            get
            {
                return _specialVariablesPrgImplementation;
            }

            set
            {
                _specialVariablesPrgImplementation = value;
            }
        }

        /// <summary>
        /// Gets or sets the Special Variables main program implementation (under Activation of redundancy) xml ID.
        /// </summary>
        public static string SpecialVariablesPrgImplementationCpuRedundancy
        {
            get
            {
                return _specialVariablesPrgImplementationCpuRedundancy;
            }

            set
            {
                _specialVariablesPrgImplementationCpuRedundancy = value;
            }
        }
    }
}
