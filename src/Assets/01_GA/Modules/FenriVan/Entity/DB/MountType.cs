namespace GA.Db
{
    public enum MountType
    {
        None = 0,
        Bear = 1,
        Boar = 2,
        Dragon = 3,
        Horse = 4,
        Phoenix = 5,
        Scorpion = 6,
        Spider = 7,
        Unicorn = 8,
        Wolf = 9
    }
}
