/*
 * Declares the three services that AP.Deps exposes: the Nexto set repository, the parameter helper
 * and the Vickie initializers.
 */
using NextoSet;
using CdsObjectsHelper.Devices;

namespace NextoSystem {
  interface IDependencies {
    INextoSetRepository NextoSetRepo { get; }
    IParameterHelper ParameterHelper { get; }
    System.Collections.Generic.IEnumerable<NextoVickie.IVickieSetDefinitionInitializer> VickieSetDefinitionInitializers { get; }
  }
}
