/*
 * Runs the game through Menu, Playing and GameOver, drawing each state's IMGUI screen and tracking
 * score, level and a PlayerPrefs highscore. Start enters Playing at once; StartGame resets the
 * scene and schedules IncreaseDifficulty, which StopGame cancels on GameOver. While Playing,
 * Update spawns enemy cars by driven distance and removes those that have passed, scoring each.
 * Pausing sets Time.timeScale to 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameController : MonoBehaviour 
{
	
	public enum GameState
	{
		Menu,
		Playing,
		GameOver
	}
	
	public string gameTitle = "Game Title";
	[Range(1,64)]
	public int gameSpeed = 12;
	/// <summary>
	/// Allows only one spawn per multiple: it is cleared after a spawn and set again once the
	/// distance leaves the multiple, so a distance that stays on a multiple for several frames
	/// spawns just one car.
	/// </summary>
	bool canSpawnEnemy;
	public int spawnNewCarDistance = 8;
	public int levelLengthInSeconds = 30;
	public int carPassedScore = 10;
	public int tileSize = 16;
	public int[] spawnPositionX = {-104, -56, -8};
	public int spawnPositionY = 272;
	
	public GameObject enemyCarPrefab;
	public GameObject playerCar;
	public GameObject distanceObject;
	public GameObject gameObjectsParent;
	public GUISkin skin;
	
	public AudioClip soundScored;
	
	List<GameObject> carList = new List<GameObject>();
	int score;
	
	
	[HideInInspector]
	public GameState gameState;
	
	bool pause;
	bool soundOn = true;
	Vector3 playerStartPosition;
	int highscore;
	int level = 1;
	/// <summary>
	/// Starting speed, restored by ResetGame after IncreaseDifficulty has raised gameSpeed.
	/// </summary>
	int origGameSpeed;
	Texture2D black;
	
	void Start ()
	{
		gameState = GameState.Menu;
		
		// A 1x1 black texture at 75% alpha, stretched over the screen as a dimming overlay in
		// OnGUI.
		black = new Texture2D(1,1);
        black.SetPixel(0, 0, new Color(0,0,0, 0.75F));
        black.Apply();
		
		origGameSpeed = gameSpeed;
		playerStartPosition = playerCar.transform.position;
		highscore = PlayerPrefs.GetInt ("highscore",0);
		ChangeGameState(GameState.Playing);
	}
	
	void OnGUI ()
	{
		
		
		if(skin != null)
		{
			GUI.skin = skin;
		}
		
		if(gameState == GameState.Playing && pause || gameState != GameState.Playing)
		{
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),black);
		}
		
		if(gameState == GameState.Menu)
		{
			 if(GUI.Button(new Rect(Screen.width/2-100,Screen.height/2-24,200,48),"Play Again"))
			{
				ChangeGameState(GameState.Playing);
			}
			if(GUI.Button(new Rect(Screen.width/2-100,Screen.height/2+ 60 -24,200,48),"Main Menu"))
			{
				Application.LoadLevel(0);
			}
		}
		else if (gameState == GameState.Playing)
		{
			
			if(!pause)
			{
				GUI.Label(new Rect(Screen.width-130,16,96,32),"Highscore");
				GUI.Label(new Rect(Screen.width-130,32,96,32),""+highscore);
				GUI.Label(new Rect(Screen.width-130,80,96,32),"Score");
				GUI.Label(new Rect(Screen.width-130,96,96,32),""+score);
				GUI.Label(new Rect(Screen.width-130,144,96,32),"Level");
				GUI.Label(new Rect(Screen.width-130,160,96,32),""+level);
				GUI.Label(new Rect(Screen.width-130,208,96,32),"Speed");
				GUI.Label(new Rect(Screen.width-130,224,96,32),""+gameSpeed);
			}
			
			pause = GUI.Toggle(new Rect(Screen.width-80,450,48,48), pause, string.Empty);
			
			// The toggle sets timeScale on every GUI pass, so pausing freezes time-scaled motion.
			Time.timeScale = pause? 0 : 1;
			
			if(pause)
			{
				GUI.Label (new Rect(Screen.width/2-64,Screen.height/2-24,128,48), "Pause", skin.customStyles[0]);
			}
		}
		else if (gameState == GameState.GameOver)
		{
			GUI.Label (new Rect(0, 0, Screen.width,240), "Game Over", skin.customStyles[0]);
			GUI.Label (new Rect(0, 140, Screen.width,32), "Highscore" ,skin.customStyles[1]);
			GUI.Label (new Rect(0, 156, Screen.width,32), ""+highscore,skin.customStyles[1]);
			GUI.Label (new Rect(0, 188, Screen.width,32), "Score", skin.customStyles[1]);
			GUI.Label (new Rect(0, 204, Screen.width,32), ""+score, skin.customStyles[1]);
			
			if(GUI.Button(new Rect(Screen.width/2-64,Screen.height/2,128,48), "Menu"))
			{
				ChangeGameState(GameState.Menu);
			}
		}
		
		soundOn = GUI.Toggle(new Rect(Screen.width-80,390,48,48), soundOn, string.Empty, skin.customStyles[2]);
		AudioListener.volume = soundOn? 1 : 0;

	}
	
	public void ChangeGameState(GameState newState)
	{
		if(newState == GameState.GameOver)
		{
			// The highscore is written to PlayerPrefs only when it is beaten, before StopGame
			// halts difficulty increases.
			if(score > highscore)
			{
				highscore = score;
				PlayerPrefs.SetInt("highscore",highscore);
				PlayerPrefs.Save ();
			}
			StopGame();
		}
		else if (newState == GameState.Playing)
		{
			StartGame();
		}
		else if (newState == GameState.Menu)
		{
			ResetGame();
		}
		
		gameState = newState;
	}
	
	void ResetGame ()
	{
		foreach(GameObject car in carList)
		{
			DestroyImmediate(car);
		}
		
		carList.Clear();
		
		gameSpeed = origGameSpeed;
		score = 0;
		level = 1;
		
		Time.timeScale = 1;
		
		pause = false;
		
		playerCar.transform.position = playerStartPosition;
	}
	void StartGame ()
	{
		ResetGame();
		// The first increase comes after one full level length and then repeats at that interval;
		// with 30 seconds, level 2 and speed 13 arrive at 30 s and level 3 at 60 s.
		InvokeRepeating("IncreaseDifficulty",levelLengthInSeconds,levelLengthInSeconds);

	}
	
	void StopGame ()
	{
		CancelInvoke("IncreaseDifficulty");
	}
	
	void IncreaseDifficulty()
	{
		gameSpeed ++;
		level++;
	}
	
	void SpawnEnemyCar()
	{
		int distance = distanceObject.GetComponent<DrivenDistance>().GetDrivenDistance();
		// With spawnNewCarDistance 8, a car spawns once each time the distance reaches a new
		// multiple of 8.
		int intervalTime = distance % spawnNewCarDistance;
		if(intervalTime == 0 && canSpawnEnemy)
		{
			canSpawnEnemy = false;
			GameObject newCar = (GameObject)Instantiate(enemyCarPrefab,Vector3.zero,Quaternion.identity);
			// The lane is a random entry of spawnPositionX; Y is spawnPositionY snapped to the
			// tile grid, so 272 with tile 16 stays 272.
			newCar.transform.position = new Vector3(spawnPositionX[Random.Range(0,spawnPositionX.Length)],nextMultipleOf(spawnPositionY,tileSize));
			newCar.transform.parent = gameObjectsParent.transform;
			carList.Add(newCar);
		}
		else if (intervalTime != 0)
		{
			canSpawnEnemy = true;
		}
	}
	
	/// <summary>
	/// Rounds to the nearest multiple, and an exact half rounds down: 24 with multiple 16 has
	/// remainder 8, which is not above 8, so the result is 16; 25 gives 32. For negative values the
	/// remainder is negative, so the result is the value truncated toward zero.
	/// </summary>
	public int nextMultipleOf(int value, int multiple)
	{
		int remainder = value % multiple;
		int output = value - remainder;
		if(remainder > multiple/2)
		{
			output+= multiple;
		}
		
		return output;
	}
	
	void Update ()
	{
		if(gameState== GameState.Playing)
		{
			SpawnEnemyCar();
			DestroyEnemyCar();
		}
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			if(pause)
			{
				pause = false;
				Time.timeScale = 1;
			}
			else
			{
				pause = true;
				Time.timeScale = 0;
			}
		}
	}

	public void DestroyEnemyCar()
	{
		for (int i = 0; i < carList.Count; i++) 
		{
			// Cars are scored once they fall to the mirror of the spawn height.
			if(carList[i].transform.position.y <= -spawnPositionY)
			{
				DestroyImmediate(carList[i]);
				carList.RemoveAt(i);
				score+=carPassedScore;
				AudioSource.PlayClipAtPoint(soundScored, transform.position);
			}
		}
	}
}
