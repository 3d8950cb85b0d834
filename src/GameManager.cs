/*
 * Holds two counters, Score and Killed, both zero at start, and nothing else.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
	public int Score;
	public int Killed;
}
