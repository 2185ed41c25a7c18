public static class InputActionsExtension
{
    /// <summary>
    /// The action name that InputManager's button queries take, e.g. "Submit".
    /// </summary>
    public static string GetName(this InputActions action)
    {
        return action.ToString();
    }
}
