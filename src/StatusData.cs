/*
 * Per-status rules read from the status table: movement and action limits, duration in turns, and
 * an AI probability.
 */
using UnityEngine;


public class StatusData{
	public StatusEffect id;
	public bool canBeAnimated;
	public bool canMove;
	public bool canBlock;
	public bool canReceivePass;
	
	public bool canBeStunned;
	public bool canBeTackledOrBattled;
	public bool canPerformAction;

	public int numTurnsActive;
	public bool isDisabling;

	public float aiProbability;
}
