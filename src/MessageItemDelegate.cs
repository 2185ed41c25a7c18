/// <summary>
/// Raised by a list item when it is clicked.
/// </summary>
public delegate void MessageItemDelegate();
