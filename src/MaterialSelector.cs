/*
 * Component that holds one material for iOS and one for Android. It is marked ExecuteInEditMode so
 * it also runs in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MaterialSelector : MonoBehaviour
{
	public Material materialIOS;
	public Material materialAndroid;

	private MeshRenderer myRenderer;
}
