/*
 * A singleton holding inspector-assigned prefabs for boards, rain emitters, cursors and effects.
 * The Instantiate helpers spawn a prefab and return a component from it, and GetComponent gives
 * null when the prefab lacks that component.
 */
using UnityEngine;

public class EntityDatabase : Singleton<EntityDatabase> {

	[Header("BOARDS")]
	public GameObject sevenASideBoardPrefab;
	public GameObject elevenASideBoardPrefab;
	public GameObject sevenASideRainEmitterPrefab;
	public GameObject elevenASideRainEmitterPrefab;

	[Header("CURSORS")]
	public GameObject cursorPrefab;
	public GameObject cursor3DPrefab;

	[Header("FX")]
	public GameObject tornadoFXPrefab;
	public GameObject dustFXPrefab;
	public GameObject lightingFXPrefab;
	public GameObject healFXPrefab;
	public GameObject floatNumberPrefab;

	public Board InstantiateSevenASideBoard() {
		return Instantiate(sevenASideBoardPrefab).GetComponent<Board>();
	}

	public Board InstantiateElevenASideBoard() {
		return Instantiate(elevenASideBoardPrefab).GetComponent<Board>();
	}

	public GameObject RetrieveRainEmitter(string gameMode) {
		// Any mode other than GameMode.SevenASide gets the eleven-a-side emitter. The prefab
		// itself is returned rather than an instance, so the caller has to instantiate it.
		return gameMode == GameMode.SevenASide ? sevenASideRainEmitterPrefab : elevenASideRainEmitterPrefab;
	}

	public Cursor instantiateCursor() {
		return Instantiate(cursorPrefab).GetComponent<Cursor>();
	}
}
