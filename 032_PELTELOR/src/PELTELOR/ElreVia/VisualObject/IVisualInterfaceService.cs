namespace PELTELOR.ElreVia.VisualObject
{
    public interface IVisualInterfaceService
    {
    }

    /// <summary>The interface of one visualisation: its variables, its messages, its declaration.</summary>
    public interface IVisualInterfaceService2 : IVisualInterfaceService
    {
        IVisualInterfaceVariable[] GetVariables(GetVariablesRequest req);

        IVisualInterfaceErrorMessage[] GetErrorMessages();

        string GetDeclarationForLanguageModel();
    }

    public interface IVisualInterfaceService3 : IVisualInterfaceService2
    {
        /// <summary>The visualisation whose interface the service gives.</summary>
        void Initialize(IVisualObject vo);
    }

    public interface IVisualInterfaceService4 : IVisualInterfaceService3
    {
        IVisualInterfaceVariable[] GetVariables(GetVariablesRequest req, bool bWithComments);
    }
}
