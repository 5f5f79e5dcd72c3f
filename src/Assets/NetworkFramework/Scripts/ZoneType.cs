namespace GA
{
    public enum ZoneType
    {
        Thunder,
        Bomb,
        Impact,
        Sting,
        Web
    }
}
