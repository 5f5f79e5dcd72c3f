/*
 * While db_Move is set, every physics step moves the object 0.1 to 0.2 units in a random
 * horizontal direction. It also turns the object by a random yaw of up to random_angle either way.
 */
using UnityEngine;
using System.Collections;
using GA;

public class MountAI : MonoBehaviour
{

	public bool db_Move;
	public float db_TimingMin; // NOT USED
	public float db_TimingMax;
    public float random_angle;

	void FixedUpdate()
	{
		// The coroutine reaches yield break on its first run, so the whole move happens inside
		// this call.
		if(db_Move) StartCoroutine(DebugMove());
	}


	IEnumerator DebugMove()
	{
		// The y component is zero, so movement stays on the horizontal plane.
		Vector3 dir = Vector3.Normalize(new Vector3(Random.Range(-1f, 1f), 0f, Random.Range(-1f, 1f))  );

		float velocityRandom = Random.Range(0.1f,0.2f);

        transform.position += (dir * velocityRandom);
        float angle_y = Random.Range(-random_angle, random_angle);
        transform.Rotate(new Vector3(0, 1, 0), angle_y);


        yield break;

	}

}
