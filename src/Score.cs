using UnityEngine;

/// <summary>
/// This class does nothing; the count is kept in the "Score" text instead.
/// </summary>
public class Score : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
