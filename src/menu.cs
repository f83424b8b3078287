/*
 * Main menu: draws a skinned button that loads scene 1 and one that quits, and quits on Escape
 * too. A car prefab is spawned every second at a random integer x from -120 to 7, and each one is
 * destroyed after 5 seconds.
 */
using UnityEngine;
using System.Collections;

public class menu : MonoBehaviour {

	public GUISkin skin;
	public GameObject carPrefab;
	public Transform spawnPos;
	
	bool generate;
	
	void Start () {
		StartCoroutine(SpawnCars());
	}
	
		 /// <summary>
		 /// Each run spawns one car, waits a second and starts a new copy of itself, so spawning
		 /// repeats for as long as the object exists.
		 /// </summary>
		 IEnumerator SpawnCars()  {
            generate = true;
           
			 if( generate  ){
			GameObject spawnCar = (GameObject)Instantiate(carPrefab, new Vector3(Random.Range(-120, 8), spawnPos.position.y, 0), Quaternion.identity);
			Destroy(spawnCar, 5);
			generate = false;
			}
            yield return new WaitForSeconds(1f);
			
            StartCoroutine(SpawnCars());
		} 
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnGUI() {
		
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			Application.Quit();
		}
		
		int screenW = Screen.width;
		int screenH = Screen.height;
		
		GUI.skin = skin;
		
		if (GUI.Button (new Rect (screenW/1.41f,screenH/2.81f,screenW/4.31f,screenH/7.69f), "")) {
			Application.LoadLevel(1);
        }
		if (GUI.Button (new Rect (screenW/1.41f,screenH/1.81f,screenW/4.31f,screenH/7.69f), "")) {
			Application.Quit();
        }
	}
}
