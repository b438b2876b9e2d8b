// The start: plays Unity's part for the game's scripts. It loads the menu scene, then reads a line at a
// time: "Method [int]" clicks that Menu button, "key D" presses that key. After each line it runs one
// second of frames and prints "name: look" for each object whose look changed.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

var looks = new Dictionary<GameObject, string>();
Scenes.Register();
Engine.LoadScene(0);
Show();
for (string line; (line = Console.ReadLine()) != null;) {
	var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	if (words.Length == 0)
		continue;
	if (words[0] == "key") {
		Engine.Press(Enum.Parse<KeyCode>(words[1]));
	} else {
		var menu = Engine.Find<Menu>();
		var button = typeof(Menu).GetMethod(words[0]);
		if (menu == null || button == null)
			Console.WriteLine("no button " + words[0] + " on this screen");
		else
			button.Invoke(menu, words.Skip(1).Select(word => (object)int.Parse(word)).ToArray());
	}
	Show();
}

void Show()
{
	Engine.Run(1f);
	foreach (var gameObject in Engine.Objects) {
		var look = Look(gameObject);
		if (!looks.TryGetValue(gameObject, out var last) || last != look)
			Console.WriteLine(gameObject.name + ": " + look);
		looks[gameObject] = look;
	}
}

static string Look(GameObject gameObject)
{
	if (!gameObject.activeSelf)
		return "hidden";
	var look = "shown";
	if (gameObject.GetComponent<Text>() is Text text)
		look += " \"" + text.text + "\"";
	if (gameObject.GetComponent<Image>()?.sprite is Sprite sprite)
		look += " " + sprite.name;
	if (gameObject.GetComponent<AudioSource>() is AudioSource audio && audio.isPlaying)
		look += " playing " + audio.clip.name;
	if (gameObject.GetComponent<Castle>() is Castle castle)
		look += " at " + castle.transform.position + ", health " + castle.health;
	return look;
}
