namespace GA
{
    public enum PhotonCustomEvent : byte
    {
        kLeaved = 254,
        kJoined = 255
    }
}
