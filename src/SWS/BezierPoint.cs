/*
 * Pairs a waypoint transform with its two bezier control transforms.
 */
using UnityEngine;
using System;

namespace SWS {
	[Serializable]
	public class BezierPoint {
		public Transform wp; //waypoint
		public Transform[] cp=new Transform[2]; //control points
	}
}
