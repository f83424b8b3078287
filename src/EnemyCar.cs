/*
 * Enemy car that gets a random sprite and tint on Start.
 */
using UnityEngine;

public class EnemyCar : Car {

	void Start ()
	{
		RandomizeCar();
	}
}
