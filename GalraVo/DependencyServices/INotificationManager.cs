/*
 * Shows a local notification with a title and message and returns an int.
 */
namespace GalraVo.DependencyServices
{
    public interface INotificationManager
    {
        int SendLocalNotification(string title, string message);
    }
}
