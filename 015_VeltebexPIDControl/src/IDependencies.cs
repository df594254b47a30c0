/*
 * Gathers the host services the PID control code needs behind one interface. It exposes the
 * engine, event, language-model, object, online, option-storage and modification-prevention
 * managers, plus a constraints verifier. It also has factory methods for ST implementation objects
 * and text variable declaration objects.
 */
using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.Core.Options;
using _3S.ElreVia.STObject;
using _3S.ElreVia.VarDeclObject;
using CodeBase.CommonInterfaces;
using DeviceBinding.Mappings;
using Protocols.PreventModification;

namespace Veltebex.PIDControl
{
    internal interface IDependencies
    {
        IMappingVariableFactory MappingVariableFactory { get; }
        _3S.ElreVia.Core.IEngine3 Engine { get; }
        IEventManager EventMgr { get; }
        ILanguageModelManager LanguageModelMgr { get; }
        IObjectManager8 ObjectMgr { get; }
        IOnlineManager OnlineMgr { get; }
        IOptionStorage OptionStorage { get; }
        IPreventObjectModification PreventObjectModification { get; }
        PIDConstraintsVerifier PIDConstraintsVerifier { get; }

        ISTImplementationObject CreateSTImplementationObject();
        ITextVarDeclObject CreateTextVarDeclObject();
    }
}
