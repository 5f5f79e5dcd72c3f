namespace GA
{
    public enum DropWeaponType
    {
        None,
        Web,
        Fire
    }
}
