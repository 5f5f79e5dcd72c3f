/*
 * Plain data holder pairing an int array with a MountLevelRange lookup keyed by MountType.
 */
using System.Collections.Generic; 
using GA.Db;

namespace GA {
	public class CloudTables {
		public int[] tierRangeMax;
		public Dictionary<MountType, MountLevelRange> mountLevelRange;
	}
}
