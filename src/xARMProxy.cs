/*
 * Empty edit-mode component with no fields or behaviour of its own.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[ExecuteInEditMode]
public class xARMProxy : MonoBehaviour
{

}
