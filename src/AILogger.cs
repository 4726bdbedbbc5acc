using UnityEngine;

public class AILogger : MonoBehaviour 
{
	void Start () 
	{
	}
	
	void Update () {
	}
}
