/*
 * Orders boxed RaycastHit values by ascending hit distance, for non-generic sorts such as
 * Array.Sort.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RayHitComparer : System.Collections.IComparer
{
    public int Compare(object x, object y)
    {
		RaycastHit RayCH = (RaycastHit) x;
		float distance = RayCH.distance;
		return distance.CompareTo(((RaycastHit) y).distance);
    }
}
