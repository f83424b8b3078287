/*
 * Base for cars: picks a random sprite and a random tint for the SpriteRenderer, skipping either
 * array when it is empty.
 */
using UnityEngine;

public abstract class Car : MonoBehaviour 
{
	public Sprite[] carSprite;
	public Color[] carColor;
	
	public virtual void RandomizeCar () 
	{
		
		if(carSprite.Length > 0) {
			GetComponent<SpriteRenderer>().sprite = carSprite[Random.Range(0,carSprite.Length)];
		}
		
		if(carColor.Length > 0) {
			GetComponent<SpriteRenderer>().color = carColor[Random.Range(0,carColor.Length)];
		}
	}
}
