/*
 * Maps player slots to user ids and those ids to display colours.
 */
using UnityEngine;

public class UserId {
  public const string P1 = "P1";
  public const string P2 = "P2";
  public const string P3 = "P3";
  public const string P4 = "P4";
  public const string P5 = "P5";
  public const string P6 = "P6";
  public const string P7 = "P7";
  public const string P8 = "P8";
  public const string CPU = "CPU";

  /// <summary>
  /// Indices 0 to 7 give P1 to P8; any other index, negative included, gives CPU.
  /// </summary>
  public static string RetrieveUserIdByIndex(int index) {
    switch (index) {
      case 0: return P1;
      case 1: return P2;
      case 2: return P3;
      case 3: return P4;
      case 4: return P5;
      case 5: return P6;
      case 6: return P7;
      case 7: return P8;
      default: return CPU;
    }
  }

  /// <summary>
  /// CPU and unknown ids fall through to white, which P8 also uses, so they show the same colour.
  /// </summary>
  public static Color RetrieveColorByUserId(string userId) {
    switch (userId) {
      // CPU and default is the same
      case CPU: break;
      case P1: return ColorPalette.lightGreen;
      case P2: return ColorPalette.orange;
      case P3: return ColorPalette.blue;
      case P4: return ColorPalette.lightGrey;
      case P5: return ColorPalette.pink;
      case P6: return ColorPalette.yellow;
      case P7: return ColorPalette.lightRed;
      case P8: return ColorPalette.white;
    }
    return Color.white;
  }
}
