/*
 * Shows one achievement row: a meter driven by the stored completion ratio and two text lines,
 * which are swapped for placeholder text while a hidden achievement is below full completion.
 */
using UnityEngine;

public class AchievementMenuItemScript : MonoBehaviour
{
	public float fAchievementRatio = 0.0f;
	public TextMesh DescriptionTextMesh = null;
	public MenuMeterScript AchievementMeter = null;
	public TextMesh InstructionTextMesh = null;
	public bool hiddenUntilComplete = false;
	// Use this for initialization
	void Start()
	{
		SetAchievementRatio(fAchievementRatio);
	}

	// Update is called once per frame
	void Update()
	{
	}

	public void SetAchievementRatio(float fRatio)
	{
		fAchievementRatio = fRatio;
		AchievementMeter.fTargetRatio = fAchievementRatio;
	}

	public void SetText(string sDescription, string sInstruction)
	{
		// Reads the ratio already stored, so SetAchievementRatio must run first; a ratio of 1.0 or
		// more reveals the real text.
		if (fAchievementRatio < 1.0f && hiddenUntilComplete)
		{
			DescriptionTextMesh.text = "Hidden Achievement";
			InstructionTextMesh.text = "Complete this achievement to reveal";
		}
		else
		{
			DescriptionTextMesh.text = sDescription;
			InstructionTextMesh.text = sInstruction;
		}
	}
}
