using UnityEngine;

namespace GA
{
    public static class FindRoot
    {
        public static bool GetRootByTag(string tag, Transform from, out Transform root)
        {
            root = from;
            while (root != null && !root.CompareTag(tag))
                root = root.parent;
            return root != null;
        }
    }
}
