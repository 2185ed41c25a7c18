/// <summary>
/// Neutral must stay 0: it is the value of a call with no "political_view" cell and is shown as
/// unknown. Parsed by name from the sheets.
/// </summary>
public enum PoliticalViewTypes
{
    Neutral = 0,
    PoliticalView1,
    PoliticalView2
}
