using System.Collections.Generic;
using System.Linq;

namespace GA
{
    public class PodiumResultDatas
    {
        private readonly List<PlayerResult> results = new List<PlayerResult>();

        public void AddData(PlayerResult result)
        {
            results.Add(result);
        }

        public void UpdateData(PlayerResult result)
        {
            int index = results.FindIndex(x => x.peerId == result.peerId);
            if (index >= 0)
                results[index] = result;
            else
                results.Add(result);
        }

        public PlayerResult GetPlayerResult(int peerId)
        {
            return results.Find(x => x.peerId == peerId);
        }

        public IOrderedEnumerable<PlayerResult> GetSortedList()
        {
            return results.OrderByDescending(x => x.score);
        }
    }
}
