/*
 * Static values shared between scripts without an instance; NoOfLaps starts at 3.
 */
using UnityEngine;
public static class Const
{
		public static int NoOfOpponents,position;
		public static Vector3 positionCar;
		public static int NoOfLaps=3;	
}
