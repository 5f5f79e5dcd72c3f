/*
 * Pooled object that ObjectPool initializes with a parking transform and a free list. Place stamps
 * StartTime, which Age measures from, and activates the object. Recycle parks it inactive and
 * appends its own node back onto that list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Prirofen.Core
{
	public class ReusableBase : MonoBase
	{
		public float StartTime { get; private set; }
		public float Age { get { return Time.time - StartTime; } }

		public Transform PoolTransform { get; private set; }
		public LinkedList<ReusableBase> Pool { get; private set; }
		public LinkedListNode<ReusableBase> Node;

		public virtual void Init(Transform poolTransform, LinkedList<ReusableBase> pool)
		{
			Node = new LinkedListNode<ReusableBase>(this);
			PoolTransform = poolTransform;
			Pool = pool;
		}

		public virtual void Place()
		{
			StartTime = Time.time;
			gameObject.SetActive(true);
		}

		public virtual void Recycle()
		{
			// An object that never went through Init has no node and is left as it is.
			if (Node == null)
			{
				return;
			}

			transform.SetParent(PoolTransform);
			gameObject.SetActive(false);
			Pool.AddLast(Node);
		}
	}
}
