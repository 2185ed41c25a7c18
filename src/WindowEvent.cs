/// <summary>
/// Raised by BaseWindow once its open or close animation has finished.
/// </summary>
public delegate void WindowEvent();
