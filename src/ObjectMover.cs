/*
 * Scrolls this object down one tile each time gameSpeed-scaled time passes 1, except during
 * GameOver, and snaps its y to the tile grid on every frame through nextMultipleOf.
 */
using UnityEngine;

public class ObjectMover : MonoBehaviour 
{
	float t;
	GameController gameController;
	
	void Start ()
	{
		gameController = GameObject.Find("GameController").GetComponent<GameController>();
	}


	void Update ()
	{
		if(gameController.gameState != GameController.GameState.GameOver)
		{
			Move ();
		}
	}

	void Move ()
	{
		Transform pos = transform;
		
		t+= Time.deltaTime*gameController.gameSpeed;
		if(t>1)
		{
			t = 0;
			pos.position += new Vector3(0, -gameController.tileSize, 0);
		}
		
		pos.position = new Vector3(pos.position.x,gameController.nextMultipleOf((int)pos.position.y,gameController.tileSize),0);
		
		
	}
}
