/// <summary>
/// A window singleton that adds no members to its generic base.
/// </summary>
public class SimpleWindow : BaseWindowSingleton<SimpleWindow>
{

}
