using System.Collections;
using UnityEngine;

// The first race's lesson: each step shows its arrows with the input blocked while the spawner lays its traffic,
// then stops the race until the tap it asks for; a countdown hands the race back.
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

	// seconds each step runs with the input blocked before it waits for its tap
	public float[] setupTimes = { 1f, 0.5f, 0f, 0f, 0.5f };
	public float cowntDown = 3f;

	private TutorialStep[] steps = { TutorialStep.RaceStart, TutorialStep.Right, TutorialStep.SlipStream1, TutorialStep.SlipStream2, TutorialStep.Turbo };
	private TutorialState[] waits = { TutorialState.WaitInputLeft, TutorialState.WaitInputRight, TutorialState.WaitInputLeftOrRight, TutorialState.WaitInputLeftOrRight, TutorialState.FreeInput };
	private TutorialState state = TutorialState.Clear;

	private void OnEnable()
	{
		EventManager.StartTutorial += startTutorialHandler;
		EventManager.PlayerInputKey += playerInputKeyHandler;
	}

	private void OnDisable()
	{
		EventManager.StartTutorial -= startTutorialHandler;
		EventManager.PlayerInputKey -= playerInputKeyHandler;
	}

	private void startTutorialHandler(object sender, System.EventArgs e)
	{
		GameplayData.TutorialActive = true;
		StartCoroutine(run());
	}

	// The tap the waiting state lets through clears the step, when it leads to a lane.
	private void playerInputKeyHandler(object sender, PlayerInputKeyEventArgs e)
	{
		if (state == TutorialState.WaitInputLeft && e.InputAction != InputAction.Left ||
			state == TutorialState.WaitInputRight && e.InputAction != InputAction.Right ||
			state == TutorialState.Clear || state == TutorialState.BlockInput)
		{
			return;
		}
		NextLaneEventArgs next = EventManager.OnNextLane(GameplayData.Player.CurrentLane, e.InputAction);
		if (next != null && next.NewLane != null)
		{
			state = TutorialState.Clear;
		}
	}

	private IEnumerator run()
	{
		// the race's other starters go first
		yield return null;

		for (int i = 0; i < steps.Length; i++)
		{
			state = TutorialState.BlockInput;
			EventManager.OnStartTutorialStep(steps[i]);
			EventManager.OnStartTutorialState(state);

			yield return new WaitForSeconds(setupTimes[i]);

			// the race stops until the tap
			Time.timeScale = 0;
			EventManager.OnPauseAudioListener();
			state = waits[i];
			EventManager.OnStartTutorialState(state);
			while (state != TutorialState.Clear)
			{
				yield return null;
			}
			Time.timeScale = 1;
			EventManager.OnUnpauseAudioListener();
			EventManager.OnStartTutorialState(state);

			while (GameplayData.Player.IsChangingLane())
			{
				yield return null;
			}
		}

		EventManager.OnTutorialCowntDown(cowntDown);
		yield return new WaitForSeconds(cowntDown);

		EventManager.OnEndTutorial();
		GameplayData.TutorialActive = false;
		Database.SaveTutorialDone(true);
		Database.SaveToDisk();
	}
}
