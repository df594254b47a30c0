namespace Evsatro.DiagramEditor.Wizard.Hardware.Rules;

using CommunityToolkit.Diagnostics;
using Evsatro.DiagramEditor.Wizard.Hardware.Contexts;

/// <summary>
/// Représente une usine de <see cref="IDistributeRule"/>.
/// </summary>
/// <seealso cref="IDistributeRulesFactory" />
internal class DistributeRulesFactory : IDistributeRulesFactory
{
    /// <summary>
    /// Crée un array de règle de distribution.
    /// </summary>
    /// <param name="context">
    /// Le contexte.
    /// </param>
    public IDistributeRule[] Create(IDistributeContext context)
    {
        Guard.IsNotNull(context);

        // Both rules are stateful; a new array is needed per distribution, since Update changes
        // their counters.
        return new IDistributeRule[]
        {
            new SlotsDistributeRule(context),
            new CurrentDistributeRule(context),
        };
    }
}
