namespace GA.Db
{
    public enum MountState
    {
        Idle,
        Move,
        Die
    }
}
