/*
 * Shows the remaining match time and plays a countdown animation for the last seconds, driven by a
 * TimeCountKeeper created in StartTimer. Each Update writes the formatted minutes string and
 * converts the remaining milliseconds to whole seconds. It replays the per-second animation for 5
 * down to 2 and plays the final animation with the localized match-end text at 1. When the text
 * reads "0:00" it sets MatchTimerFinished on the battle scene manager. Open and Close only toggle
 * the panel, and nothing updates until StartTimer is called.
 */
using UnityEngine;

using UnityEngine.UI;

namespace GA
{
    public class BattleTimerUI : IBattleSceneUI
    {
		/// <summary>
		/// Last whole-second value seen. It starts at positive infinity so the first reading always
		/// counts as a decrease.
		/// </summary>
		float prevTime;

        const string TEXT_MATCH_END = "arena/shoutout_match_end";

		public GameObject panel;
        public Text timerText;
		TimeCountKeeper matchTimeKeeper = null;

        private void Awake()
        {
			prevTime = float.PositiveInfinity;

            // Outside the scene named "Tutorial", the panel and countdown start hidden; in the
            // tutorial they keep their scene state.
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Tutorial")
            {
                panel.SetActive(false);
                countdownAnimator.gameObject.SetActive(false);
            }
        }

        private void Start()
        {

        }

        private void Update()
        {
            if (matchTimeKeeper != null)
            {
                string time = matchTimeKeeper.GetLeftTimeAsMin();
                timerText.text = time;



                // Example: 4,300 ms floors to 4, so "4" is shown. The curVal < prevTime test
                // restarts the animation once per second change rather than every frame.
                float curVal = Mathf.Floor(matchTimeKeeper.GetLeftTimeAsMillSec()*0.001f);
                if (curVal <= 5 && curVal > 1 && curVal < prevTime)
                {
                    if (!countdownAnimator.gameObject.activeInHierarchy)
                    {
                        countdownAnimator.gameObject.SetActive(true);
                    }

                    countdownTimeText.text = curVal.ToString();
                    countdownAnimator.Play(animCountdown, 0, 0f);
                }
                // At exactly one second, the final animation plays instead, with the match-end
                // message upper-cased.
                if (curVal == 1 && curVal < prevTime)
                {
                    if (!countdownAnimator.gameObject.activeInHierarchy)
                    {
                        countdownAnimator.gameObject.SetActive(true);
                    }

                    countdownTimeText.text = curVal.ToString();
                    countdownMessageText.text = I2.Loc.ScriptLocalization.Get(TEXT_MATCH_END).ToUpper();
                    countdownAnimator.Play(animFinal);
                }

                // Stored after both checks so the next frame compares against this second.
                prevTime = curVal;


                // Completion is detected from the formatted string, so it depends on
                // GetLeftTimeAsMin producing exactly "0:00".
                if (time == "0:00")
                {
                    if (!BattleSceneManager.Instance.MatchTimerFinished)
                    {
                        BattleSceneManager.Instance.MatchTimerFinished = true;
                    }
                }


                // visual에서 stop이 오려면 여기서의 stop을 지워준다.
                if (matchTimeKeeper.ShouldExecute)
                {
                    matchTimeKeeper.Stop();
                }
                
            }

           
        }


        public delegate void MatchTimeOutDelegate();
        public MatchTimeOutDelegate OnMatchTimeOut = null;




        /// <summary>
        /// visual에서만 쓰이는 타이머
        /// </summary>
        // visual용 카운트 다운..
        public Animator countdownAnimator;
        public Text countdownTimeText;
        public Text countdownMessageText;
        public string animCountdown = "anim_TimerCountdown_Activate";
        public string animFinal = "anim_TimerCountdown_Finish";




        public override void Init()
        {
            panel.SetActive(false);
        }
        public override void Open()
        {
            ShowBattleTimer(true);
        }
        public override void OnOpen()
        {

        }
        public override void Close()
        {
            ShowBattleTimer(false);
        }
        public override void OnClose()
        {

        }
        public void ShowBattleTimer(bool show)
        {
            panel.SetActive(show);
        }


        public void StartTimer(int playTime)
        {
            // Replaces any earlier keeper; Update reads the new one from the next frame.
            matchTimeKeeper = new TimeCountKeeper(playTime);
        }

        public void StopTimer()
        {
            // StartTimer must have run first, because matchTimeKeeper is null until then.
            matchTimeKeeper.Stop();
        }
        public void OnChanged()
        {
        }
    }
}
