/*
 * Holds a single set of audio clip references, assigned in the Unity inspector and grouped there
 * by the Header labels, through a Singleton<AudioDatabase> base. The fields carry no logic of
 * their own; they are the clips that other code passes to AudioManager's play methods.
 */
using UnityEngine;

public class AudioDatabase : Singleton<AudioDatabase> 
{
    /// <summary>
    /// Each field is a plain inspector slot. A slot left unassigned stays null and is handed on as
    /// a null clip.
    /// </summary>
    [Header("MENU")]
    public AudioClip Flash;
    public AudioClip ButtonClick;
    public AudioClip ButtonSelect;
    public AudioClip Dialogue;
    public AudioClip WooshIn;
    public AudioClip WooshOut;
    public AudioClip Clash;
    public AudioClip RandomNumber;
    public AudioClip ExpBarUp;
    public AudioClip LevelUp;
    public AudioClip AbilityLearned;
    public AudioClip StarComplete;
    public AudioClip LoseMatch;
    [Header("CURSOR")]
    public AudioClip CursorMove;
    public AudioClip CursorCancel;
    public AudioClip CursorError;
    [Header("GAME")]
    public AudioClip Kick;
    public AudioClip Bounce;
    public AudioClip BallRoll;
    public AudioClip Tackle;
    public AudioClip Dash;
    public AudioClip Control;
    public AudioClip Damage;
    public AudioClip Whistle;
    [Header("ABILITIES")]
    public AudioClip Barrier;
    public AudioClip Deception;
    public AudioClip Teleport;
    public AudioClip Tornado;
    [Header("STATUS EFFECTS")]
    public AudioClip Poison;
    public AudioClip Frozen;
    public AudioClip Sleep;
    public AudioClip Tired;
    public AudioClip Silence;
    public AudioClip Naked;
    public AudioClip Regen;
    public AudioClip Haste;
    [Header("SCENES")]
    public AudioClip SceneHit;
    public AudioClip BallHitPost;
    public AudioClip BallHitNet;
    public AudioClip Climax;
    public AudioClip ShootIntro;
    public AudioClip SceneShot;
    public AudioClip SceneTackle;
    public AudioClip SceneBlock;
    public AudioClip SaveFail;
    [Header("AMBIENCE")]
    public AudioClip Rain;
    public AudioClip Crowd;
    [Header("LISTS")]
    public System.Collections.Generic.List<AudioClip> Footsteps;
    public System.Collections.Generic.List<AudioClip> RainFootsteps;
}
