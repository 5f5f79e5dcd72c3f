using UnityEngine;

namespace GA {
    public class NetworkChecker {

        public bool hasInternetConnection() {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }
    }
}
