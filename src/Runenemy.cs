/*
 * Keeps two Transform references set in the inspector; Start and Update do nothing.
 */
using UnityEngine;

public class Runenemy : MonoBehaviour {

	public Transform traget;
	public  Transform mytraget;

	void Start () {
		
	}
	

	void Update () {
		
	}
}
