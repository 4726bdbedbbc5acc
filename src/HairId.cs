/*
 * Holds hair id strings and picks one at random from a pool of ten that the static constructor
 * fills before any static member is first used.
 */
using System.Collections.Generic;
using UnityEngine;

public class HairId {

	public static string Hair01 = "Hair01";
	public static string Hair02 = "Hair02";
	public static string Hair03 = "Hair03";
	public static string Hair04 = "Hair04";
	public static string Hair05 = "Hair05";
	public static string Hair06 = "Hair06";
	public static string Hair07 = "Hair07";
	public static string Hair08 = "Hair08";
	public static string Hair09 = "Hair09";
	public static string Hair10 = "Hair10";

	public static List<string> HairIdList;

	public static string RetrieveRandomId(){
		// The integer Random.Range overload leaves out its maximum, so a Count of 10 gives indices
		// 0 through 9, and every entry can be chosen.
		int randomNum = Random.Range(0, HairIdList.Count);
		return HairIdList[randomNum];
	}

	static HairId(){
		HairIdList = new List<string> ();
		HairIdList.Add (Hair01);
		HairIdList.Add (Hair02);
		HairIdList.Add (Hair03);
		HairIdList.Add (Hair04);
		HairIdList.Add (Hair05);
		HairIdList.Add (Hair06);
		HairIdList.Add (Hair07);
		HairIdList.Add (Hair08);
		HairIdList.Add (Hair09);
		HairIdList.Add (Hair10);
	}
}
