/// <summary>
/// Sends officers, SWAT and the paddy wagon from the map card list to a suspected hideout; the
/// slots are laid out in the window itself.
/// </summary>
public class ArrestDispatchWindow : DispatchWindowSingletone<ArrestDispatchWindow>
{
}
