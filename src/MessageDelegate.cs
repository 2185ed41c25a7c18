/// <summary>
/// Raised by MessageList with the item just added to the list.
/// </summary>
public delegate void MessageDelegate(MessageListItem item);
