using UnityEngine;

public class Tutorial : MonoBehaviour
{
	public enum TutorialStep
	{
		RaceStart,
		Right,
		SlipStream1,
		SlipStream2,
		Turbo
	}

	public enum TutorialState
	{
		Clear,
		BlockInput,
		WaitInputLeft,
		WaitInputRight,
		WaitInputLeftOrRight,
		FreeInput
	}
}
