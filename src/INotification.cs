/// <summary>A listener of NotificationTool: told of each action it registered for.</summary>
public interface INotification
{
    void OnNotifiaction(object sender, string action, object data);
}
