namespace GA.Network
{
    public enum GameDisconnectedReason
    {
        kNone,
        kToMoveFreeForAllFromTraining,
        kLeaveMatch
    }
}
