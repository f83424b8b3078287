/*
 * Builds the scenes by hand. Build gives the menu for level 0 and the race for any other number,
 * and Gui builds the GUI element tool from string values. Each object made without the prefab flag
 * joins Host.objects at once, and its components' fields are set directly. The prefab cars stay
 * out of the scene until a script copies them with Instantiate. The player and enemy cars share
 * the same sprite and colour arrays.
 */
using System;
using UnityEngine;

/// <summary>
/// The scenes as the Unity scene files would hold them; the art is blank placeholders.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Three sprites and three colours; the player and the enemy prefab get these same array
	/// instances.
	/// </summary>
	static Sprite[] carSprites = { new Sprite { name = "car_a" }, new Sprite { name = "car_b" }, new Sprite { name = "car_c" } };
	static Color[] carColors = { new Color(1, 0, 0), new Color(0, 0, 1), new Color(1, 1, 0) };

	public static void Build(int level)
	{
		if (level == 0)
			Menu();
		else
			Race();
	}

	/// <summary>
	/// With prefab true the car stays out of Host.objects, so it gets no Start, Update or collision
	/// until Instantiate copies it. The collider is a 32 by 48 box centred on the car.
	/// </summary>
	static GameObject Car(string name, bool prefab)
	{
		GameObject car = new GameObject(name, prefab);
		car.AddComponent<SpriteRenderer>();
		car.AddComponent<Collider2D>().size = new Vector3(32, 48);
		return car;
	}

	static void Menu()
	{
		// A prefab, so only its "menuCar(Clone)" copies appear in the scene; the spawn point's y
		// of 272 is where the menu test expects them.
		GameObject carPrefab = new GameObject("menuCar", true);
		carPrefab.AddComponent<SpriteRenderer>().sprite = carSprites[0];
		GameObject spawnPos = new GameObject("spawnPos");
		spawnPos.transform.position = new Vector3(0, 272);
		menu mainMenu = new GameObject("menu").AddComponent<menu>();
		mainMenu.skin = new GUISkin();
		mainMenu.carPrefab = carPrefab;
		mainMenu.spawnPos = spawnPos.transform;
	}

	static void Race()
	{
		GameObject player = Car("playerCar", false);
		// x -56 is the middle of the three lanes the tests reach, -104, -56 and -8, which are 48
		// apart.
		player.transform.position = new Vector3(-56, -208);
		PlayerCar playerCar = player.AddComponent<PlayerCar>();
		playerCar.carSprite = carSprites;
		playerCar.carColor = carColors;

		// The enemy is a prefab that GameController is given as enemyCarPrefab, so the race starts
		// with no traffic in the scene.
		GameObject enemy = Car("enemyCar", true);
		EnemyCar enemyCar = enemy.AddComponent<EnemyCar>();
		enemyCar.carSprite = carSprites;
		enemyCar.carColor = carColors;
		enemy.AddComponent<ObjectMover>();

		GameObject distance = new GameObject("distance");
		distance.AddComponent<DrivenDistance>();
		new GameObject("touchControls").AddComponent<MobileController>().controller = playerCar;
		// Two copies of the road lines, at y 0 and y 592, each moved by ObjectMover and
		// UpdateLines.
		foreach (int y in new[] { 0, 592 })
		{
			GameObject lines = new GameObject("roadLines");
			lines.transform.position = new Vector3(0, y, -1);
			lines.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "road_lines" };
			lines.AddComponent<ObjectMover>();
			lines.AddComponent<UpdateLines>();
		}

		GameController game = new GameObject("GameController").AddComponent<GameController>();
		game.enemyCarPrefab = enemy;
		game.playerCar = player;
		game.distanceObject = distance;
		game.gameObjectsParent = new GameObject("gameObjects");
		// The default GUISkin has an empty customStyles array, so three empty styles are supplied
		// here.
		game.skin = new GUISkin { customStyles = new[] { new GUIStyle(), new GUIStyle(), new GUIStyle() } };
		game.soundScored = new AudioClip { name = "scored" };
	}

	/// <summary>
	/// The GUI element tool on its own, with its inspector values: TYPE X Y W H TEXT [WX WY WW WH].
	/// </summary>
	public static void Gui(string[] values)
	{
		guiElementCreator creator = new GameObject("guiElementCreator").AddComponent<guiElementCreator>();
		// Enum.Parse throws on a name that is not a Types value. Fewer than six values throw at
		// values[5]. More than six also need all four window values.
		creator.ElementType = Enum.Parse<guiElementCreator.Types>(values[0]);
		creator.ER = Area(values, 1);
		creator.elementText = values[5];
		// For example, "Button 4 2 3 10 Hello" has six values, so there is no window; adding "2 2
		// 2 2" makes ten and turns on the window.
		creator.isWindowScreen = values.Length > 6;
		if (creator.isWindowScreen)
			creator.windowSize = Area(values, 6);
	}

	static Rect Area(string[] values, int first)
	{
		// Reads four floats starting at first, as x, y, width and height. float.Parse follows the
		// current culture's number format.
		return new Rect(float.Parse(values[first]), float.Parse(values[first + 1]), float.Parse(values[first + 2]), float.Parse(values[first + 3]));
	}
}
