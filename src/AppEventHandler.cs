using UnityEngine;

public class AppEventHandler : MonoBehaviour
{
	private static bool playerGameCenterAuthenticated = false;

	public static bool IsPlayerGameCenterAuthenticated()
	{
		return playerGameCenterAuthenticated;
	}
}
