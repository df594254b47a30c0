namespace PELTELOR.ElreVia.VisualObject
{
    public interface IVisualInterfaceService
    {
        /// <summary>The visualisation whose interface the service gives.</summary>
        void Initialize(IVisualObject vo);

        IVisualInterfaceVariable[] GetVariables(GetVariablesRequest req);
    }

    /// <summary>The interface of one visualisation: its variables, its messages, its declaration.</summary>
    public interface IVisualInterfaceService2 : IVisualInterfaceService
    {
        IVisualInterfaceErrorMessage[] GetErrorMessages();

        string GetDeclarationForLanguageModel();
    }

    public interface IVisualInterfaceService3 : IVisualInterfaceService2
    {
    }

    public interface IVisualInterfaceService4 : IVisualInterfaceService3
    {
        IVisualInterfaceVariable[] GetVariables(GetVariablesRequest req, bool bWithComments);
    }
}
