/*
 * Holds an unassigned Tilemap field; its Start, Update and Do bodies are empty.
 */
using CreativeSpore.SuperTilemapEditor;
using UnityEngine;

public class EnemiesFitter : MonoBehaviour { 
	Tilemap ground;

	void Start() {
	}

	void Update() {
		
	}

	void Do() {

	}
}
