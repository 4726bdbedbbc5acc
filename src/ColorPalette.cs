/*
 * Supplies the game's colours: named colours parsed from hex strings when the class is first used,
 * lazily built palettes for status effects, skin, hair, teams and team emblems, random picks from
 * the skin, hair and team lists, and helpers that convert between hex strings and Color, compare
 * colours and paint a mesh's vertex colours. Each palette is created on the first read of its
 * property and then cached in a static field. From then on the random pickers and every other
 * caller share that one list or array.
 */
using System.Collections.Generic;
using UnityEngine;

/* 
 * Class which manages storing, retrieving and transition colours
 * 
 */
public class ColorPalette
{
    // color list
    private static List<Color> skinColorList;
    /// <summary>
    /// Backing fields for the palette properties below; each stays null until its property is first
    /// read, then holds the one instance that every later read returns.
    /// </summary>
    private static List<Color> hairColorList;
    private static List<Color> teamColorList;
    private static List<Color> teamEmblemColorList;
    /// <summary>
    /// Static field initializers run in textual order when the class is first used, and each calls
    /// hexToColor, so one malformed string here would stop the whole class from initializing.
    /// </summary>
    public static Color SP = hexToColor("FA4B4B");
    public static Color AP = hexToColor("4B4BFA");
    public static Color TP = hexToColor("C864FA");
    // function color palette
    public static Color red = hexToColor("FF2020");
    public static Color green = hexToColor("20FF20");
    public static Color yellow = hexToColor("FAE119");
    public static Color orange = hexToColor("FAAF19");
    public static Color blue = hexToColor("95D8F0");
    public static Color pink = hexToColor("FA96FA");
    public static Color white = hexToColor("FFFFFF");
    /// <summary>
    /// hexToColor parses only the first six characters, so the trailing pair of this
    /// eight-character value does not affect alpha, which is always 255.
    /// </summary>
    public static Color lightGreen = hexToColor("4BFF7DFF");
    public static Color lightGrey = hexToColor("AAAAAA");
    public static Color lightRed = hexToColor("FA6464");
    public static Color darkGreen = hexToColor("32C48B");
    public static Color darkPurple = hexToColor("C864C8");
    public static Color grey = hexToColor("808080");
    public static Color black = hexToColor("323232");

    // status color palettes
    private static Color[] _frozenColorList;
    private static Color[] _poisonColorList;
    private static Color[] _regenColorList;

    public static void setMeshToColor(GameObject obj, Color color)
    {
        // Reading MeshFilter.mesh gives this object its own mesh instance in Unity, so recolouring
        // it leaves other objects that share the original asset unchanged.
        Mesh mesh = obj.GetComponent<MeshFilter>().mesh;
        int numOfVertices = mesh.vertices.Length;

        // Unity expects the colours array to match the vertex count, so one entry is filled per
        // vertex, all with the same colour.
        Color[] colors = new Color[numOfVertices];
        for (int j = 0; j < numOfVertices; j++)
        {
            colors[j] = color;
        }

        mesh.colors = colors;
    }

    public static void setHorizontalGradient(GameObject quad, Color color1, Color color2)
    {
        Mesh mesh = quad.GetComponent<MeshFilter>().mesh;
        // Exactly four entries are written, so the mesh is expected to have four vertices;
        // vertices 0 and 3 take color1 and vertices 1 and 2 take color2, and which screen side
        // each pair lands on follows the quad's own vertex layout.
        Color[] colors = new Color[4];
        colors[0] = color1;
        colors[1] = color2;
        colors[2] = color2;
        colors[3] = color1;
        mesh.colors = colors;
    }

    public static string ColorToHex(Color color)
    {
        // Each channel is scaled to 0..255 and floored, not rounded, then written as two uppercase
        // hex digits; alpha is dropped. Example: r=1, g=0.5, b=0 gives 255, 127 (from 127.5) and
        // 0, so the string is FF7F00.
        var hex = (Mathf.FloorToInt(color.r * 255)).ToString("X2") + (Mathf.FloorToInt(color.g * 255)).ToString("X2") + (Mathf.FloorToInt(color.b * 255)).ToString("X2");
        return hex;
    }

    public static Color hexToColor(string hex)
    {
        // The literal none maps to opaque black instead of being parsed.
        if (hex == "none")
        {
            return new Color32(0, 0, 0, 255);
        }
        else
        {
            // Characters 0-1, 2-3 and 4-5 are read as red, green and blue with no leading #
            // allowed; a string shorter than six characters makes Substring throw, non-hex
            // characters make byte.Parse throw, and anything past the sixth character is ignored.
            // Example: 20FF40 gives (32, 255, 64, 255).
            byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
            byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
            byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
            return new Color32(r, g, b, 255);
        }
    }

    /// <summary>
    /// Red, green and blue are compared separately and alpha is ignored; each must differ by
    /// strictly less than 0.25. Example: (1, 0, 0) against (0.8, 0.1, 0) differs by 0.2, 0.1 and 0,
    /// so it counts as similar, while (1, 0, 0) against (0.7, 0, 0) does not.
    /// </summary>
    public static bool IsColorSimilar(Color color1, Color color2) {
        return Mathf.Abs(color1.r - color2.r) < 0.25f && Mathf.Abs(color1.g - color2.g) < 0.25f && Mathf.Abs(color1.b - color2.b) < 0.25f;
    }

    public static Color[] frozenColorList{
        get{
            // Built on first read and cached, so every caller gets the same array and writing into
            // it changes the palette for all later readers.
            if(_frozenColorList == null){
                _frozenColorList = new Color[4];
                _frozenColorList[0] = new Color(1, 1, 1, 1);
                // Channels are given as 0..255 integers divided by 255f; the float literal keeps
                // the division from being integer division that truncates to 0.
                _frozenColorList[1] = new Color(149/255f, 216/255f, 240/255f, 1);
                _frozenColorList[2] = new Color(123/255f, 193/255f, 237/255f, 1);
                _frozenColorList[3] = new Color(81/255f, 155/255f, 228/255f, 1);
            }
            return _frozenColorList;
        }
    }

    public static Color[] PoisonColorList{
        get{
            if(_poisonColorList == null){
                _poisonColorList = new Color[3];
                _poisonColorList[0] = hexToColor("C896C8");
                _poisonColorList[1] = hexToColor("C864C8");
                _poisonColorList[2] = hexToColor("7D32C8");
            }
            return _poisonColorList;
        }
    }

    public static Color[] RegenColorList{
        get{
            if(_regenColorList == null){
                _regenColorList = new Color[3];
                _regenColorList[0] = hexToColor("7DFA96");
                _regenColorList[1] = hexToColor("32C84B");
                _regenColorList[2] = hexToColor("389C41");
            }
            return _regenColorList;
        }
    }

    public static List<Color> SkinColorList{
        get{
            if(skinColorList == null){
                skinColorList = new List<Color>();
                skinColorList.Add(hexToColor("FFDBAC"));
                skinColorList.Add(hexToColor("F1C27D"));
                skinColorList.Add(hexToColor("E0AC69"));
                skinColorList.Add(hexToColor("C68642"));
                skinColorList.Add(hexToColor("8D5524"));
            }
            return skinColorList;
        }
    }

    /// <summary>
    /// The list is returned directly, so an Add or Remove by any caller also changes the pool
    /// RetrieveRandomTeamColour draws from.
    /// </summary>
    public static List<Color> TeamColorList{
        get{
            if(teamColorList == null){
                teamColorList = new List<Color>();
                teamColorList.Add(hexToColor("C81932"));
                teamColorList.Add(hexToColor("404040"));
                teamColorList.Add(hexToColor("FFFFFF"));
                teamColorList.Add(hexToColor("FF3232"));
                teamColorList.Add(hexToColor("323232"));
                teamColorList.Add(hexToColor("00FF00"));
                teamColorList.Add(hexToColor("003296"));
                teamColorList.Add(hexToColor("FAC800"));
                teamColorList.Add(hexToColor("96E1FA"));
                teamColorList.Add(hexToColor("0096FA"));
                teamColorList.Add(hexToColor("7DC8FA"));
                teamColorList.Add(hexToColor("FA6432"));
                teamColorList.Add(hexToColor("967DC8"));
                teamColorList.Add(hexToColor("32AF00"));
                teamColorList.Add(hexToColor("646464"));
            }
            return teamColorList;
        }
    }

    public static List<Color> TeamEmblemColorList{
        get{
            if(teamEmblemColorList == null){
                teamEmblemColorList = new List<Color>();
                teamEmblemColorList.Add(hexToColor("0096FA"));
                teamEmblemColorList.Add(hexToColor("3264AF"));
                teamEmblemColorList.Add(hexToColor("7DC8FA"));
                teamEmblemColorList.Add(hexToColor("967DC8"));
                teamEmblemColorList.Add(hexToColor("C8E1fA"));
                teamEmblemColorList.Add(hexToColor("327DFA"));
                teamEmblemColorList.Add(hexToColor("32C87D"));
                teamEmblemColorList.Add(hexToColor("E1E1E1"));
                teamEmblemColorList.Add(hexToColor("329632"));
                teamEmblemColorList.Add(hexToColor("FAE164"));
                teamEmblemColorList.Add(hexToColor("646464"));
                teamEmblemColorList.Add(hexToColor("FAAF00"));
            }
            return teamEmblemColorList;
        }
    }

    public static List<Color> HairColorList{
        get{
            if(hairColorList == null){
                hairColorList = new List<Color>();
                hairColorList.Add(hexToColor("663524"));
                hairColorList.Add(hexToColor("202020"));
                hairColorList.Add(hexToColor("CD0002"));
                hairColorList.Add(hexToColor("587CB1"));
                hairColorList.Add(hexToColor("EBC32E"));
                hairColorList.Add(hexToColor("11662B"));
                hairColorList.Add(hexToColor("AC80BD"));
                hairColorList.Add(hexToColor("CBCBCB"));
                hairColorList.Add(hexToColor("FFFFFF"));
            }
            return hairColorList;
        }
    }

    // color transition
    public static Color menuHighlight = yellow;
    public static Color menuPressed = hexToColor("969696");
    public static Color menuDisabled = hexToColor("969696");
    /// <summary>
    /// Unlike menuHighlight, which copied yellow once during static initialization, these getters
    /// read green and red on every call, so reassigning those public fields later changes what they
    /// return.
    /// </summary>
    public static Color StatPositiveBonusColor{
        get{
            return green;
        }
    }
    public static Color StatNegativeBonusColor{
        get{
            return red;
        }
    }

    public static Color RetrieveRandomSkinColour() {
        // Random.Range with integer bounds excludes the upper bound, so the index always falls
        // within 0..Count-1; reading the property also builds the list on first use.
        int index = Random.Range(0, SkinColorList.Count);
        return SkinColorList[index];
    }

    public static Color RetrieveRandomHairColour() {
        int index = Random.Range(0, HairColorList.Count);
        return HairColorList[index];
    }

    public static Color RetrieveRandomTeamColour() {
        int index = Random.Range(0, TeamColorList.Count);
        return TeamColorList[index];
    }
}
