namespace GA.Rest
{
    public class MetaAPIRequest
    {
        public enum RequestTypes
        {
        }
    }
}
