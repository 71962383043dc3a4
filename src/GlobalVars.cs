/*
 * Static fields keep the chosen rider and the sound and vib flags across scene loads.
 */
using UnityEngine;

public class GlobalVars : MonoBehaviour {

	public static int riderElegido;

	public static bool sound = true;
	public static bool vib = true;

	public static float tiempoPartida = 180f;
}
