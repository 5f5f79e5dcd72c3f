/*
 * Copies each stat entry from another stats box into this one by index, and stops with a warning
 * when the source box has fewer entries.
 */
using UnityEngine;

public class MountDetailsStatsBox : MonoBehaviour
{
	[Space]
	[Header("This script helps copy visible values over to Upgrade overlay")]
	public MountDetailsStatsBoxEntry[] statboxEntries;

	public void CopyStatsBox(MountDetailsStatsBox copyFrom)
	{
		for (int i = 0; i < statboxEntries.Length; i++)
		{
			if (i >= copyFrom.statboxEntries.Length)
			{
				Debug.LogWarning("Statbox is of a different length. This shouldn't happen.");
				break;
			}

			statboxEntries[i].CopyEntry(copyFrom.statboxEntries[i]);
		}
	}
}
