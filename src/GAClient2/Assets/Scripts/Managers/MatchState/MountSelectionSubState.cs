namespace GA
{
    public enum MountSelectionSubState
    {
        FirstSelection,
        RespawnSelection
    }
}
