namespace GA.Network
{
    public enum NetworkEvents : byte
    {
        NEntityCreate = 200,
        NEntitySync = 201,
        NEntityRpc = 202,
        NEntityDestory = 203
    }
}
