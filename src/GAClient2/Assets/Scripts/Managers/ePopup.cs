namespace GA
{
    public enum ePopup
    {
    }
}
