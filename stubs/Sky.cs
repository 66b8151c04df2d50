/*
 * Stands in for the sky-dome asset's Sky component. The game reads only the time of day of its
 * cycle (Cycle.TimeOfDay, in hours) to tell night from day; it stays where the view sets it.
 */
using System;
using UnityEngine;

[Serializable]
public class SkyCycleParameters
{
	public float TimeOfDay = 12f;
}

public class Sky : MonoBehaviour
{
	public SkyCycleParameters Cycle = new SkyCycleParameters();
}
