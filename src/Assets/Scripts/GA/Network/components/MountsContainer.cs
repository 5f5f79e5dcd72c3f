using System.Collections.Generic;
using UnityEngine;

namespace GA
{
    public class MountsContainer : MonoBehaviour
    {
        public Dictionary<int, GameObject> mountObjectList = new Dictionary<int, GameObject>();
    }
}
