/*
 * Holds face id strings and picks one at random from a fixed pool that the static constructor
 * fills before any static member is first used.
 */
using System.Collections.Generic;
using UnityEngine;

public class FaceId {

	public static string Face01 = "Face_01";
	public static string Face02 = "Face_02";
	public static string Face03 = "Face_03";
	public static string Face04 = "Face_04";
	public static string Face05 = "Face_05";

	public static string Face_FumimaroKurata = "Face_FumimaroKurata";
	public static string Face_OttKotz = "Face_OttKotz";

	public static List<string> FaceIdList;

	public static string RetrieveRandomId(){
		// Unity's integer Random.Range leaves out the upper bound, so with five entries the index
		// falls in 0 to 4.
		int randomNum = Random.Range(0, FaceIdList.Count);
		return FaceIdList[randomNum];
	}

	static FaceId(){
		FaceIdList = new List<string> ();
		FaceIdList.Add (Face01);
		FaceIdList.Add (Face02);
		FaceIdList.Add (Face03);
		FaceIdList.Add (Face04);
		FaceIdList.Add (Face05);
	}
}
