/*
 * Its one public method has an empty body, so calling it does nothing.
 */
using UnityEngine;
using Heyzap;

public class HeyZapTestMediationSuitButton : MonoBehaviour
{

    public void OpenTestMediation()
    {
    }

}
