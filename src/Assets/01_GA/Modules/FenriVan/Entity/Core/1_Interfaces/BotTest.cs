/*
 * Test bot that moves at 4 units per second along a direction derived from its entity id and
 * slowly turns to face that direction. Calling Damage asks the network to destroy its entity.
 */
using GA.Core;
using UnityEngine;


namespace GA.Bot
{
    [RequireComponent(typeof(NetworkEntity), typeof(CharacterController))]
    public class BotTest : MonoBase, IDamageable
    {
        public NetworkEntity NetworkEntity { get; private set;}
        public CharacterController CC { get; private set;}

        public Vector3 dir;

        protected override void Awake ()
        {
            base.Awake ();
            NetworkEntity = GetComponent<NetworkEntity> ();
            CC = GetComponent<CharacterController> ();
        }

        protected override void Start ()
        {
            base.Start ();
            // EntityId is assigned right after Instantiate, and Awake has already run inside that
            // call, so the id is read here in Start. For example, id 25 gives (25%20-10, 0,
            // 25%40-20) = (-5, 0, 5), which normalizes to about (-0.71, 0, 0.71).
            dir = new Vector3((NetworkEntity.EntityId % 20)-10, 0, (NetworkEntity.EntityId % 40) - 20);
            dir.Normalize ();
        }

        void Update ()
        {
            CC.Move (dir * 4 * Time.deltaTime);
            transform.rotation = Quaternion.Lerp (transform.rotation, Quaternion.LookRotation(dir), Time.deltaTime);
        }

        public void Damage ()
        {
            NetworkEntity.DestroyNetwork ();
        }
    }
}
