/// <summary>
/// Services the deputy offers; see DeputyServicesExtensions.
/// </summary>
public enum DeputyServices
{
    PoliceAcademy,
    Barbecue,
    HireSnitch,
    BuyNames,
    BuySilence
}
