namespace GA
{
    public enum SplashLoadingType
    {
        kInit,
        kLogin,
        kRetrieveMetaCloud,
        kRetrieveApiKey,
        kRetrieveMountCollection,
        kRetrievePlayerBundle
    }
}
