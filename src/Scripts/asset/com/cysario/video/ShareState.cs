namespace GA.Systems.Video
{
    public enum ShareState
    {
        NotShared,
        Shared,
    }
}
