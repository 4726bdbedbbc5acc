/*
 * Loads a language's tab-separated text table from Resources into an id-to-text dictionary and
 * serves lookups from it. Unless button icons are hidden in the build config, it swaps action
 * placeholders in the text for gamepad icon sprite tags. LoadLanguage must run before any Retrieve
 * call, since lookups read the dictionary it creates. Calling it again replaces the whole table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Rewired;

public class LocalisationManager : Singleton<LocalisationManager> {
    private Dictionary<string, string> languageData;
    private Dictionary<string, int> languageDataColumnIdDictionary;

    public LocalisationManager() {

    }

    private void Awake() {
        DontDestroyOnLoad(this);
    }

    public void LoadLanguage(string language) {
        languageData = new Dictionary<string, string>();

        TextAsset textAsset = Resources.Load("Data/Languages/" + language) as TextAsset;
        Stream stream = new MemoryStream(textAsset.bytes);
        StreamReader streamReader = new StreamReader(stream);
        string text = streamReader.ReadToEnd();
        streamReader.Close();

        // Lines are split on newline only, so a trailing carriage return stays in the last cell;
        // the Trim in RetrieveDatabaseValue removes it. The first line is the header row.
        string[] parsedLineArray = text.Split('\n');
        string[] headersArray = parsedLineArray[0].Split('\t');

        // The Id and Value columns are then found by header name rather than by fixed position.
        languageDataColumnIdDictionary = TSVToDatabase.RetrieveDatabaseIdList(headersArray);
        for (int i = 1, end = parsedLineArray.Length; i < end; ++i) {  
            string s = parsedLineArray[i];
            string[] lineValues = s.Split('\t');
            // Rows whose first cell is blank, including an empty last line, are skipped. For a
            // repeated id the first value is kept and the repeat is logged.
            if (lineValues[0].Trim() != string.Empty) {
                string _id = RetrieveDatabaseValue(ColumnId.Id, lineValues);
                string _value = RetrieveDatabaseValue(ColumnId.Value, lineValues);
                if (languageData.ContainsKey(_id) == false) {
                    languageData.Add(_id, _value);
                } else {
                    Debug.LogError("Language database already contains Id: " + _id);
                }
            }
        }
    }

    /// <summary>
    /// Reads the shared instance's table. An unknown id is logged and yields an empty string rather
    /// than throwing.
    /// </summary>
    public static string Retrieve(string id) {
        if (Singleton<LocalisationManager>.Instance.languageData.ContainsKey(id)) {
            return ReplaceActionButton(Singleton<LocalisationManager>.Instance.languageData[id]);
        }
        Debug.LogError("The dictionary doesn't contain the Id: " + id);
        return string.Empty;
    }

    /// <summary>
    /// With gamepad input and icons shown, an entry named with the suffix _pad, if present,
    /// replaces the plain entry. Every other case uses the plain id.
    /// </summary>
    public static string RetrieveForGamePad(string id) {
        if (GUIManager.Instance.IsCurrentInputModeGamePad && BuildConfig.HideButtonIcons == false) {
            string gamePadId = id + "_pad";
            if (Singleton<LocalisationManager>.Instance.languageData.ContainsKey(gamePadId)) {
                return Retrieve(gamePadId);
            } else {
                return Retrieve(id);
            }
        } else {
            return Retrieve(id);
        }
    }

    private static string ReplaceActionButton(string text) {
        if (BuildConfig.HideButtonIcons == false) {
            text = text.Replace("_action1_", GamePadTextIconHandler.RetrieveGamePadIconSpriteTag(InputController.ButtonName.Button1));
            text = text.Replace("_action2_", GamePadTextIconHandler.RetrieveGamePadIconSpriteTag(InputController.ButtonName.Button2));
            text = text.Replace("_action3_", GamePadTextIconHandler.RetrieveGamePadIconSpriteTag(InputController.ButtonName.Button3));
            text = text.Replace("_action4_", GamePadTextIconHandler.RetrieveGamePadIconSpriteTag(InputController.ButtonName.Button4));
            text = text.Replace("_actionLB_", GamePadTextIconHandler.RetrieveGamePadIconSpriteTag(InputController.ButtonName.LB));
            text = text.Replace("_actionRB_", GamePadTextIconHandler.RetrieveGamePadIconSpriteTag(InputController.ButtonName.RB));
            text = text.Replace("_actionLT_", GamePadTextIconHandler.RetrieveGamePadIconSpriteTag(InputController.ButtonName.LT));
            text = text.Replace("_actionRT_", GamePadTextIconHandler.RetrieveGamePadIconSpriteTag(InputController.ButtonName.RT));
            text = text.Replace("_actionStart_", GamePadTextIconHandler.RetrieveGamePadIconSpriteTag(InputController.ButtonName.Start));
            text = text.Replace("_actionBack_", GamePadTextIconHandler.RetrieveGamePadIconSpriteTag(InputController.ButtonName.Back));
            
            text = text.Replace("_actionRStick_", GamePadTextIconHandler.RetrieveGamePadIconSpriteTag(InputController.ButtonName.RStick));
            // This placeholder resolves to Start when GUIManager reports InSingleJoyConMode, and
            // to RB otherwise.
            text = text.Replace("_actionRBorStart_", GamePadTextIconHandler.RetrieveGamePadIconSpriteTag(GUIManager.Instance.InSingleJoyConMode ? InputController.ButtonName.Start : InputController.ButtonName.RB));
        }
        return text;
    }

    /// <summary>
    /// Upper-cases the text but turns COLOR and SPRITE back to lowercase, so tag names inside
    /// markup keep their lowercase form. The same words in plain text come out lowercase too.
    /// </summary>
    public static string ToUpper(string text) {
        string ret = text.ToUpper();
        ret = ret.Replace("COLOR", "color");
        ret = ret.Replace("SPRITE", "sprite");
        return ret;
    }

    /// <summary>
    /// Throws if the row has fewer cells than the column index needs.
    /// </summary>
    private string RetrieveDatabaseValue(string valueId, string[] values) {
        return values[languageDataColumnIdDictionary[valueId]].Trim();
    }

    public class ColumnId {
        public static string Id = "Id";
        public static string Value = "Value";
    }
}
