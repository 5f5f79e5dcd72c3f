namespace GA
{
    public class GAAttributeTracker
    {
    }
}
