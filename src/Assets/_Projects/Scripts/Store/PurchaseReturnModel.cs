using System;

namespace GA {
    [Serializable]
    public class PurchaseReturnModel {
        public int currency_balance;
        public int purchased_value;
    }

}
