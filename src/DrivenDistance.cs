/*
 * Counts driven distance in whole units: frame time scaled by gameSpeed builds up in t, and each
 * time it passes 1 the counter goes up by one.
 */
using UnityEngine;

public class DrivenDistance : MonoBehaviour 
{
	float t;
	GameController gameController;
	int distance;
	void Start ()
	{
		gameController = GameObject.Find("GameController").GetComponent<GameController>();
	}
	
	public int GetDrivenDistance ()
	{
		return distance;
	}
	// Update is called once per frame
	void Update () 
	{		
		t+= Time.deltaTime*gameController.gameSpeed;
		if(t>1)
		{
			t = 0;
			distance++;
		}
	}
}
