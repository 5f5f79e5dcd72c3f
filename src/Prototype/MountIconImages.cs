/*
 * Looks up mount icons by id; any out-of-range id, such as 5 with three icons, falls back to icon
 * 0.
 */
using UnityEngine;

public class MountIconImages : MonoBehaviour 
{
    public Sprite[] mountIcons;
	
    public Sprite GetMountIconImage(int idx)
    {
        if(mountIcons.Length <= idx || idx < 0)
        {
            idx = 0;
        }

        return mountIcons[idx];
    }

	void Start () 
    {

	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}


}
