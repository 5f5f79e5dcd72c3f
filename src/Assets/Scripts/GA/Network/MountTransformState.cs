using UnityEngine;

namespace GA.Network
{
    public struct MountTransformState
    {
        public int state;
        public Vector3 position;
        public Vector3 direction;
        public Vector3 head;

        public MountTransformState(int state, Vector3 position, Vector3 direction, Vector3 head)
        {
            this.state = state;
            this.position = position;
            this.direction = direction;
            this.head = head;
        }
    }
}
