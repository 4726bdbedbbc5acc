/*
 * A singleton holding prefabs for the ball, goalkeeper, outfield player and status effects. The
 * static spawn methods reach the prefabs through Instance, so the singleton must exist before they
 * are called; each returns the new object's Ball or Player component.
 */
using UnityEngine;

public class EntityManager : Singleton<EntityManager> {

	[Header("ENTITIES")]
	public GameObject ballPrefab;
	public GameObject gkPrefab;
	public GameObject playerPrefab;

	[Header("STATUS")]
	public GameObject freezeStatusPrefab;
	public GameObject poisonStatusPrefab;
	public GameObject sleepStatusPrefab;
	public GameObject silenceStatusPrefab;
	public GameObject tiredStatusPrefab;
	public GameObject paralysisStatusPrefab;
	public GameObject deathStatusPrefab;
	public GameObject nakedStatusPrefab;
	public GameObject regenStatusPrefab;
	public GameObject hasteStatusPrefab;

	public static Ball instantiateBall() {
		return Instantiate(Instance.ballPrefab).GetComponent<Ball>();
	}

	public static Player instantiateGK() {
		return Instantiate(Instance.gkPrefab).GetComponent<Player>();
	}

	public static Player instantiatePlayer() {
		return Instantiate(Instance.playerPrefab).GetComponent<Player>();
	}
}
