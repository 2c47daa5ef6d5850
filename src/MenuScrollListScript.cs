/*
 * Marks a scrolling menu list; AchievementMenuScript holds one.
 */
using UnityEngine;

public class MenuScrollListScript : MonoBehaviour
{
}
