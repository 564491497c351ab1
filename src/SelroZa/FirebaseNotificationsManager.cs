/*
 * Adds nothing to NotificationsManger, from which it takes all of its behaviour.
 */
namespace SelroZa
{
public class FirebaseNotificationsManager : NotificationsManger
{
}
}
