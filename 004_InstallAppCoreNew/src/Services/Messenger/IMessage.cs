namespace InstallApp.CoreNew.Services.Messenger
{
    /// <summary>
    /// Marks the app's own messages for INotificationsManager.
    /// </summary>
    public interface IMessage
    {
    }
}
