namespace GA {
    public delegate void PurchaseCallback(string status);
}
