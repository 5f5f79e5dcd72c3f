using UnityEngine.UI;

namespace GA
{
    public class FanPointsBoardUI : IBattleSceneUI
    {
        public Text[] rows = new Text[0];

        public override void Init()
        {
        }

        public override void Open()
        {
            gameObject.SetActive(true);
            FanPointsLogic.FindInScene().SortedFanPoint -= OnFanPointSorted;
            FanPointsLogic.FindInScene().SortedFanPoint += OnFanPointSorted;
            OnOpen();
        }

        // One row a rider, best first; the top rider with points is the king.
        void OnFanPointSorted(object sender, EventSortedFanpoint e)
        {
            int i = 0;
            foreach (var pair in e.eventData)
            {
                if (i >= rows.Length)
                    break;
                rows[i].text = (i == 0 && pair.Value.fanpoint > 0 ? "King " : "") + pair.Value.place + ". " + pair.Value.playerName + " " + pair.Value.fanpoint;
                i++;
            }
        }

        public override void OnOpen()
        {
        }

        public override void Close()
        {
            gameObject.SetActive(false);
            OnClose();
        }

        public override void OnClose()
        {
        }
    }
}
