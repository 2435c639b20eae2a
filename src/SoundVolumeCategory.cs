/*
 * Holds vehicle and animal volume values, both defaulting to zero.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class SoundVolumeCategory : MonoBehaviour
{
	public float volumeVehicle = 0f;
	public float volumeAnimal = 0f;

	private CoreConfig coreConfig;
	private AudioSource audio;
}
