/*
 * Places the joystick's RectTransform by the physical screen diagonal and applies a saved
 * snap-to-finger preference. Start computes the linear slope between the minimum and maximum
 * device sizes, positions the joystick, then reads the "joystick" PlayerPrefs string. With
 * snapping on (no key, empty string, or "float"), the joystick goes to the fixed base position;
 * otherwise it takes the size-derived position. Either way, the first SimpleJoystick found in the
 * scene gets its SnapsToFinger flag set to match.
 */
using UnityEngine;

using GameSparks.Api.Messages;
using System;

using UnityEngine.UI;
using DoozyUI;



namespace GA
{
    public class JoystickAdjuster : MonoBehaviour
    {
        private const float baseInch = 5.0f;

        float baseXPos = 60;
        float baseYPos = 60;

        float minXpos = 40;
        float minYpos = 30;

        float maxXpos = 60;
        float maxYpos = 60;

        float minDeviceSize = 5;
        float maxDeviceSize = 10;

        [SerializeField]
        float currentXPos;
        [SerializeField]
        float currentYPos;

        float ratioX;
        float ratioY;

        bool isEnableSnapsToFinger = false;

		void Start () 
		{
            currentXPos = baseXPos;
            currentYPos = baseYPos;



            // ratioX = (60−40)/(10−5) = 4 units per inch and ratioY = (60−30)/5 = 6. Both must be
            // set before any size-based AdjustPos call.
            ratioX = (maxXpos - minXpos) / (maxDeviceSize - minDeviceSize);
            ratioY = (maxYpos - minYpos) / (maxDeviceSize - minDeviceSize);

            AdjustPos();

            

            ApplySetting();
		}

        public float GetDeviceInches()
        {
            // Diagonal in inches is sqrt(w²+h²)/dpi. Example: 1080×1920 at 440 dpi gives about
            // 2203/440 ≈ 5.0. A dpi of 0 gives infinity, which the adjusted variant clamps to 10.
            float size = Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height) / Screen.dpi;

            return size;
        }
        /// <summary>
        /// min ~ max 값 사이로 조절된 화면 크기
        /// </summary>
        /// <returns></returns>
        public float GetAdjustedDeviceInched()
        {
            float size = Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height) / Screen.dpi;

            // Clamping to 5–10 inches keeps the derived position between the configured minimum
            // and maximum.
            size = Mathf.Clamp(size,minDeviceSize, maxDeviceSize);

            return size;
        }

        void AdjustPos()
        {
            float size = GetAdjustedDeviceInched();

            if (size >= minDeviceSize)
            {
                // Example: 7.5 inches gives X = 60 − 2.5×4 = 50 and Y = 60 − 2.5×6 = 45. Larger
                // screens get smaller anchored offsets.
                currentXPos = maxXpos - (size - minDeviceSize) * ratioX;
                currentYPos = maxXpos - (size - minDeviceSize) * ratioY;
            }

            ApplyCurrnetPos();
        }

        public void AdjustPos(float inches)
        {
            float size = inches;

            // Input here is not clamped. Below 5 inches the position is left unchanged, and 12
            // inches gives X = 60 − 7×4 = 32 and Y = 60 − 7×6 = 18.
            if (size >= minDeviceSize)
            {
                currentXPos = maxXpos - (size - minDeviceSize) * ratioX;
                currentYPos = maxYpos - (size - minDeviceSize) * ratioY;
            }

            ApplyCurrnetPos();
        }

        public void AdjustPos(float x, float y)
        {
            currentXPos = x;
            currentYPos = y;

            ApplyCurrnetPos();
        }

        void ApplyCurrnetPos()
        {
            // These are offsets from the RectTransform's anchors, not screen pixels.
            transform.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(currentXPos, currentYPos, 0);
        }
		
		void Update () 
		{
			
		}

        public void ToggleSnapstoFinger()
        {
            // The toggled value is not written to PlayerPrefs here, so ApplySetting restores the
            // saved choice on the next Start.
            isEnableSnapsToFinger = !isEnableSnapsToFinger;

            EnableSnapstoFinger(isEnableSnapsToFinger);
        }

        public void EnableSnapstoFinger(bool isEnable)
        {
            isEnableSnapsToFinger = isEnable;

            if (isEnableSnapsToFinger == true)
            {
                AdjustPos(baseXPos, baseYPos);
            }
            else
            {
                AdjustPos();
            }

            // Snapping is applied to whichever SimpleJoystick the scene search returns first, not
            // necessarily one on this object.
            CnControls.SimpleJoystick joyStick = FindObjectOfType(typeof(CnControls.SimpleJoystick)) as CnControls.SimpleJoystick;

            joyStick.SnapsToFinger = isEnableSnapsToFinger;
        }

        public void ApplySetting()
        {
            if (!PlayerPrefs.HasKey("joystick"))
            {
                EnableSnapstoFinger(true);

                return;
            }


            string SnapsToFinger = PlayerPrefs.GetString("joystick");



            if (String.IsNullOrEmpty(SnapsToFinger))
            {
                EnableSnapstoFinger(true);
            }
            else
            {
                // Among stored non-empty values, only one comparing equal to "float" enables
                // snapping; any other value disables it.
                if (SnapsToFinger.CompareTo("float") == 0)
                {
                    EnableSnapstoFinger(true);
                }
                else
                {
                    EnableSnapstoFinger(false);
                }
            }



        }

    }
}
