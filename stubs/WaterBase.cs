/*
 * Stands in for the water package's WaterBase component. The game only requires it on the
 * objects that displace the water; no member of it is used.
 */
using UnityEngine;

public class WaterBase : MonoBehaviour
{
}
