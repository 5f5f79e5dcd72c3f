/*
 * Runs the league placement popup. When the observer opens it with a bulletin post, the board in
 * the post's JSON content is spawned as hidden rows, and the view walks from first place toward
 * the local player's row, revealing rows as it goes. Init forces Begin (scroll locked, reward box
 * hidden) and then LookAtEntry, the only state Update drives. Reaching the player's row fades in
 * the rows below it and enters ShowReward, which shows the reward box or a continue label and
 * unlocks scrolling.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Prirofen.Gamesparks.Modules.League;
using Prirofen.Gamesparks.Modules.Bulletin;
using Prirofen.Social.Bulletin;

namespace GA.UI.League
{
    public class PopupLeaguePlacement : MonoBehaviour
    {
        public enum States
        {
            Begin,
            LookAtEntry,
            ShowReward,
            FreeScroll
        }

        [System.Serializable]
        private class LeagueContentModel
        {
            /// <summary>
            /// Filled by LitJson from the post content. Rows may arrive in any order and are sorted
            /// by rank when spawned.
            /// </summary>
            public List<Prirofen.Gamesparks.Modules.League.LeagueModule.LBData> boardResult { get; set; }
        }

        public PopupObserver popupObserver;

        public GameObject placementEntryPrefab;
        public RectTransform content;
        public BulletinBox userRewardBulletinBox;
        public GameObject scrollBlock;
        public GameObject scrollArrowsDisplay;

        public Text claimButtonText;
        public Animator animator;

        public float entryWidth = 920f;
        public float lookAtEntryTransitionDuration = 0.3f;
        public float entryCycleDelay = 2.3f;
        public string animLookAtEntry = "RevealEntry";
        public string animShowReward = "ShowReward";

        private PopupLeaguePlacementEntry[] entries;
        private States currentState;
        private int currentLookAtIndex;
        /// <summary>
        /// Index of the local player's row in the sorted list. It is left unchanged if no row has
        /// the player's id.
        /// </summary>
        private int localUserPlacementIndex;
        private float timer;
        private bool lookAtEntryAnimPlayed;
        private bool noRewards;

        private void Start()
        {
            // Each open of the observed popup calls Init with its payload, which must be a
            // BulletinPost.
            popupObserver.onOpenEvent += Init;
        }

        public void Init(object obj)
        {
            BulletinPost post = (BulletinPost)obj;
            if (post.displayItems.Count == 0)
            {
                noRewards = true;
            }
            else
            {
                noRewards = false;
                userRewardBulletinBox.Init(post);
            }

            List<Prirofen.Gamesparks.Modules.League.LeagueModule.LBData> entrantsList = new List<Prirofen.Gamesparks.Modules.League.LeagueModule.LBData>();
            entrantsList = JsonMapper.ToObject<LeagueContentModel>(post.content).boardResult;

            // Both transitions are forced, so a reopen restarts the sequence even if the state
            // from the last run matches. LookAtEntry comes after spawning so the walk starts at
            // row 0 of the new rows.
            ChangeState(States.Begin, true);
            SpawnPlacementEntries(entrantsList);
            ChangeState(States.LookAtEntry, true);
        }

        private void ChangeState(States newState, bool force = false)
        {
            if (currentState == newState && !force)
            {
                return;
            }

            switch (newState)
            {
                case States.Begin:
                    OnEnterBeginState();
                    break;
                case States.LookAtEntry:
                    OnEnterLookAtEntryState();
                    break;
                case States.ShowReward:
                    OnEnterShowRewardState();
                    break;
                case States.FreeScroll:
                    OnEnterFreeScrollState();
                    break;
            }
            currentState = newState;
        }

        private void OnEnterBeginState()
        {
            scrollBlock.SetActive(true);
            userRewardBulletinBox.gameObject.SetActive(false);
            scrollArrowsDisplay.SetActive(false);
        }

        private void OnEnterLookAtEntryState()
        {
            ChangeLookAtIndex(0);
        }

        private void OnEnterShowRewardState()
        {
            if (!noRewards)
            {
                userRewardBulletinBox.gameObject.SetActive(true);
                claimButtonText.text = 
                    LanguageTools.Translate("ranking/claim_button",
                        true,
                        false,
                        true);
            }
            else
            {
                userRewardBulletinBox.gameObject.SetActive(false);
                claimButtonText.text = 
                    LanguageTools.Translate("podium/continue_button", 
                        true, 
                        false, 
                        true);
            }

            //Show regardless, Placement Board can show no reward.
            animator.Play(animShowReward, -1, 0f);
            scrollBlock.SetActive(false);
            scrollArrowsDisplay.SetActive(true);
        }

        private void OnEnterFreeScrollState()
        {

        }

        private void Update()
        {
            if (currentState == States.LookAtEntry)
            {
                UpdateLookAtEntry();
            }
        }

        private void UpdateLookAtEntry()
        {
            timer += Time.deltaTime;
            // progress goes from 0 to 1 over lookAtEntryTransitionDuration. Lerping from the
            // current position each frame eases the scroll, and at progress 1 the content lands
            // exactly on the target; row 2 with width 920 ends at x = -1840.
            float progress = Mathf.Clamp01(timer / lookAtEntryTransitionDuration);

            //Lerp the content.
            float targetX = -currentLookAtIndex * entryWidth;
            Vector2 pos = content.anchoredPosition;
            pos.x = Mathf.Lerp(pos.x, targetX, progress);
            content.anchoredPosition = pos;

            //Reveal the current entry.
            if (timer >= lookAtEntryTransitionDuration && !lookAtEntryAnimPlayed)
            {
                lookAtEntryAnimPlayed = true;
                RevealCurrentEntry();
            }

            if (timer >= entryCycleDelay)
            {
                timer = 0;
                // The walk advances every entryCycleDelay seconds. With the player at index 6, the
                // view stops on rows 0, 1 and 2, then shows rows 3 to 5 at once without a fade and
                // jumps to row 6.
                if (currentLookAtIndex < localUserPlacementIndex)
                {
                    //Progress a step at a time until we're near the end.
                    if (currentLookAtIndex < 2)
                    {
                        ChangeLookAtIndex(currentLookAtIndex + 1);
                    }
                    //Cast the rest as hidden.
                    else
                    {
                        RevealEntryRange(currentLookAtIndex + 1, localUserPlacementIndex - 1, false);
                        ChangeLookAtIndex(localUserPlacementIndex);
                    }
                }
                else if (currentLookAtIndex == localUserPlacementIndex)
                {
                    // At the player's row, every row after it fades in and the popup moves to
                    // ShowReward. When the player is last, the range is empty and nothing fades.
                    RevealEntryRange(currentLookAtIndex + 1, entries.Length - 1, true);
                    ChangeState(States.ShowReward);
                }
            }
        }

        private void RevealCurrentEntry()
        {
            entries[currentLookAtIndex].SetVisible(true, true);
            animator.Play(animLookAtEntry, -1, 0f);
        }

        /// <summary>
        /// The range is inclusive, and a first index greater than last skips the loop. Rows already
        /// visible are skipped.
        /// </summary>
        private void RevealEntryRange(int first, int last, bool animated)
        {
            for (int i = first; i <= last; ++i)
            {
                if (!entries[i].IsVisible)
                {
                    entries[i].SetVisible(true, animated);
                }
            }
        }

        /// <summary>
        /// Restarts the timer and re-arms the one-time reveal for the new row. UpdateLookAtEntry
        /// scrolls toward it from the next frame.
        /// </summary>
        private void ChangeLookAtIndex(int index)
        {
            currentLookAtIndex = index;
            lookAtEntryAnimPlayed = false;
            timer = 0f;
        }

        private void SpawnPlacementEntries(List<Prirofen.Gamesparks.Modules.League.LeagueModule.LBData> entrantsList)
        {
            // The template is activated for cloning so the copies start active. It is deactivated
            // again at the end so the template itself stays hidden.
            placementEntryPrefab.SetActive(true);

            entries = new PopupLeaguePlacementEntry[entrantsList.Count];
            var ordered = entrantsList.OrderBy(o => o.rank).ToList();

            for (int i = 0; i < entries.Length; ++i)
            {
                // The shown placement is the position after sorting by rank (i+1), not the rank
                // value itself.
                int rank = i + 1;
                string userName = ordered[i].userName;
                int entry = ordered[i].entry;

                GameObject o = Instantiate(placementEntryPrefab) as GameObject;
                entries[i] = o.GetComponent<PopupLeaguePlacementEntry>();
                entries[i].Init(rank, userName, entry);
                RectTransform rT = (RectTransform)o.transform;
                rT.SetParent(content);
                rT.localScale = Vector3.one;

                if (ordered[i].userId == PlayerCloud.GetPlayerID())
                {
                    localUserPlacementIndex = i;
                    entries[i].SetUserIndicatorActive(true);
                }

                entries[i].SetVisible(false, false);
            }
            placementEntryPrefab.SetActive(false);
        }

        public void SkipButton()
        {
            // Pushes the timer to the cycle delay, so the next Update reveals the current row if
            // needed and advances at once.
            timer = entryCycleDelay;
        }
    }
}
