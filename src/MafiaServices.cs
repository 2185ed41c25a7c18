/// <summary>
/// Services the mafia family sells to the chief; see MafiaServicesExtensions for prices and texts.
/// </summary>
public enum MafiaServices
{
    CrimeTrap,
    InvestigationTrap,
    Threaten
}
