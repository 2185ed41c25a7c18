/// <summary>
/// Services the lawyer Atticus offers; see AtticusServicesExtensions.
/// </summary>
public enum AtticusServices
{
    BigParty,
    SafeFiring,
    OfficerSlot,
    DetectiveSlot,
    SecretAccount
}
