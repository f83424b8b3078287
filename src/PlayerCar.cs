/*
 * Player car: randomizes its look, moves between lanes 48 units apart from the keyboard or mobile
 * buttons, clamped to x from -104 to -8, and ends the game on touching an object whose name
 * contains "enemy".
 */
using UnityEngine;

public class PlayerCar : Car 
{
	GameController gameController;
	bool input;
	
	void Start ()
	{
		gameController = GameObject.Find("GameController").GetComponent<GameController>();
		RandomizeCar();
	}

	void Update ()
	{
		// A timeScale of 0 means paused, so input is ignored then.
		if(gameController.gameState == GameController.GameState.Playing && Time.timeScale!= 0)
			Move ();
	}
	
	#region For mobile
	public void moveCarPos(string pos){
		Transform carPos = transform;
		if (pos == "left") {
			carPos.position -= new Vector3(48,0,0);
		} else if (pos == "right") {
			carPos.position += new Vector3(48,0,0);
		}
		
		carPos.position = new Vector3(Mathf.Clamp(carPos.position.x,-104,-8), carPos.position.y);
	}
	#endregion
	
	public void Move ()
	{
		Transform pos = transform;
		int playerInput = (int)Input.GetAxisRaw("Horizontal");
		
		// input allows one lane change per key press; it clears only when the horizontal axis
		// returns to 0.
		if(playerInput!=0 && !input)
		{
			if(playerInput < 0)
				pos.position -= new Vector3(48,0,0);
			else
				pos.position += new Vector3(48,0,0);
			input = true;
		}
		
		if(playerInput == 0)
		{
			input = false;
		}
		
		//Clamp the horizontal position
		pos.position = new Vector3(Mathf.Clamp(pos.position.x,-104,-8), pos.position.y);
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.gameObject.name.Contains("enemy"))
		{
			gameController.ChangeGameState(GameController.GameState.GameOver);
		}
	}
}
