/*
 * The device's quality level, chosen once from its memory and processor count.
 */
using UnityEngine;

public class LodManager
{
	public class QualityProperties
	{
		public enum AccuracyLevels { low, medium, high }
	}

	private static LodManager instance = null;

	public static LodManager Instance
	{
		get
		{
			if (instance == null)
				instance = new LodManager();
			return instance;
		}
	}

	/// <summary>
	/// Public, so callers may overwrite the level chosen at construction.
	/// </summary>
	public QualityProperties.AccuracyLevels lodLevel;

	private LodManager()
	{
		// Example: 2048 MB with one processor gives medium, since high needs both tests; under 512
		// MB gives low.
		if (SystemInfo.systemMemorySize >= 1024 && SystemInfo.processorCount >= 2)
			lodLevel = QualityProperties.AccuracyLevels.high;
		else if (SystemInfo.systemMemorySize >= 512)
			lodLevel = QualityProperties.AccuracyLevels.medium;
		else
			lodLevel = QualityProperties.AccuracyLevels.low;
	}
}
