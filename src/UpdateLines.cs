using UnityEngine;

public class UpdateLines : MonoBehaviour 
{
	// Update is called once per frame
	void Update () 
	{
		Transform pos = transform;
		
		// Wraps the road lines back to the top once they scroll one screen height below, so they
		// loop endlessly.
		if(pos.position.y <= -Screen.height)
		{
			pos.position = new Vector3(0,Screen.height,-1);
		}
	}
}
