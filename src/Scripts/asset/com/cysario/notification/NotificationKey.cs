public class NotificationKey : NotificationEvents
{
}
