using UnityEngine;

namespace GA
{
    public abstract class IBattleSceneUI : MonoBehaviour
    {
        public abstract void Init();

        public abstract void Open();

        public abstract void OnOpen();

        public abstract void Close();

        public abstract void OnClose();
    }
}
