/*
 * Plays a lesson script read as a text asset from Data/Tutorials. After a header line, each
 * non-blank line is a tab-separated step whose first field is its kind. A "Start" step raises
 * onEnd with field 1 and moves on. A "Message" step shows field 2 and waits for a click or
 * Button1. A "Wait" step waits until SetAction reports field 1. When the steps run out, stepList
 * becomes null and OnComplete fires.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialMenu : MonoBehaviour
{
    // Fields to assign at the inspector.
    public GameObject messageBox;
    public Text messageLabel;
    //

    // Subscribed events.
    public event Action<string> onEnd;
    public event Action<string> OnMessageAction;
    public event Action<string> OnMessageEndAction;
    public event Action OnComplete;
    //

    private List<string[]> stepList;
    private int stepIndex;
    private string lastActionId;

    public void Init(string tutorialId)
    {
        stepList = new List<string[]>();
        string[] lines = (Resources.Load("Data/Tutorials/" + tutorialId) as TextAsset).text.Split('\n');
        // Starts at 1 to skip the header row.
        for (int i = 1; i < lines.Length; i++)
        {
            if (lines[i].Trim().Length > 0)
            {
                // TrimEnd('\r') strips the carriage return left by Windows line endings before
                // splitting on tabs.
                stepList.Add(lines[i].TrimEnd('\r').Split('\t'));
            }
        }

        stepIndex = -1;
        lastActionId = null;
        NextStep();
    }

    public void SetAction(string actionId)
    {
        lastActionId = actionId;
        // A null stepList, after completion or before any Init, makes SetAction only record the
        // id.
        if (stepList != null && stepList[stepIndex][0] == "Wait" && stepList[stepIndex][1] == actionId)
        {
            NextStep();
        }
    }

    private void Update()
    {
        if (stepList != null && stepList[stepIndex][0] == "Message"
            && (Input.GetMouseButtonDown(0) || GUIManager.Instance.inputControllerArray[0].GetButtonDown(InputController.ButtonName.Button1)))
        {
            if (OnMessageEndAction != null)
                OnMessageEndAction(stepList[stepIndex][1]);
            NextStep();
        }
    }

    private void NextStep()
    {
        stepIndex++;
        // lastActionId survives only across a Message step. With steps [Message, Wait MenuShow], a
        // MenuShow reported while the message shows lets the Wait pass at once; after any other
        // step kind it is cleared.
        if (stepIndex > 0 && stepList[stepIndex - 1][0] != "Message")
            lastActionId = null;
        // The box is shown only when the new step is a Message; past the end it is hidden.
        messageBox.SetActive(stepIndex < stepList.Count && stepList[stepIndex][0] == "Message");

        if (stepIndex >= stepList.Count)
        {
            stepList = null;
            if (OnComplete != null)
                OnComplete();
            return;
        }

        string[] step = stepList[stepIndex];
        // The recursion chains through consecutive Start and already-satisfied Wait steps until it
        // reaches a Message, an unmet Wait or the end.
        if (step[0] == "Wait" && step[1] == lastActionId)
        {
            NextStep();
        }
        else if (step[0] == "Start")
        {
            if (onEnd != null)
                onEnd(step[1]);
            NextStep();
        }
        else if (step[0] == "Message")
        {
            messageLabel.text = step[2];
            if (OnMessageAction != null)
                OnMessageAction(step[1]);
        }
    }
}
