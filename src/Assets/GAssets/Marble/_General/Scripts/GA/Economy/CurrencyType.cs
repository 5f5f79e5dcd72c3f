public enum CurrencyType
{
    Gold,
    Gems,
    Cash,
    AdsTicket,
    PrestigeFreeForAll
}
