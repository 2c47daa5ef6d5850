using System.Collections.Generic;
using UnityEngine;

public class WeaponUpgradeScript : MonoBehaviour
{
	public List<int> LevelCosts = new List<int>();

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}
}
