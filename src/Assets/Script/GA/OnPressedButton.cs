namespace GA
{
    public delegate void OnPressedButton(int mountId);
}
