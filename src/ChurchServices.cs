/// <summary>
/// Services the Church sells; the names feed the "ChurchService" text keys.
/// </summary>
public enum ChurchServices
{
    Bless,
    ForgiveSins,
    Burial,
    BurialInAbsentia,
    Pray,
    TouchRelic,
    Homily
}
