using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// A preview scene: a panel (PlayGUI_Rifle_1 or PlayGUI_Submachine_1) over two models, each with
/// an Animator in state idle0. The animator controller that would move the models is art: the
/// line "state NAME" does its part.
/// </summary>
public class PreviewScene {
	public Animator[] Models = new Animator[2];

	public PreviewScene(string kind) {
		Host.Clear();
		Transform[] transforms = new Transform[Models.Length];
		for(int i = 0; i < Models.Length; i++){
			Models[i] = new GameObject("model" + i).AddComponent<Animator>();
			Models[i].Play("idle0");
			transforms[i] = Models[i].transform;
		}
		// Inactive until wired, so that the panel's Awake finds its transforms.
		GameObject panel = new GameObject(kind);
		panel.SetActive(false);
		if(kind == "rifle"){
			panel.AddComponent<PlayGUI_Rifle_1>().transforms = transforms;
		} else if(kind == "submachine"){
			panel.AddComponent<PlayGUI_Submachine_1>().transforms = transforms;
		} else {
			throw new ArgumentException("no preview scene " + kind + "; take rifle or submachine");
		}
		panel.SetActive(true);
		Host.Frame();
	}

	/// <summary>Runs one typed line and two passes, so that the second shows the layout it left.</summary>
	public string Run(string line) {
		string[] w = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		if(w.Length == 2 && w[0] == "click"){
			Host.pressed = w[1];
		} else if(w.Length == 2 && w[0] == "state"){
			foreach(Animator a in Models){
				a.Play(w[1]);
			}
		} else {
			throw new ArgumentException("unknown line: " + line);
		}
		Host.Frame();
		Host.Frame();
		return State();
	}

	public string State() {
		return "buttons: " + string.Join(" ", Host.drawn) + string.Concat(Models.Select(m =>
			"\n" + m.gameObject.name + " flags: " + string.Join(" ", m.parameters.Where(f => f.Value).Select(f => f.Key))));
	}
}
