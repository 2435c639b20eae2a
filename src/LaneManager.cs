using UnityEngine;

public sealed class LaneManager : MonoBehaviour
{
	private void OnEnable()
	{
		EventManager.PlayerInputKey += playerInputKeyHandler;
		EventManager.NextLane += nextLaneHandler;
	}

	private void OnDisable()
	{
		EventManager.PlayerInputKey -= playerInputKeyHandler;
		EventManager.NextLane -= nextLaneHandler;
	}

	// Left or Right moves the racing player to the lane beside the one it is moving to.
	private void playerInputKeyHandler(object sender, PlayerInputKeyEventArgs e)
	{
		if (GameplayData.Player != null)
		{
			Lane lane = EventManager.OnNextLane(GameplayData.Player.NewLane, e.InputAction).NewLane;
			if (lane != null)
			{
				EventManager.OnPlayerChangeLane(lane);
			}
		}
	}

	// The lane beside, or none past the edge.
	private void nextLaneHandler(object sender, NextLaneEventArgs e)
	{
		if (e.Action == InputAction.Left)
		{
			e.NewLane = e.CurrentLane == Lane.Right ? Lane.Middle : e.CurrentLane == Lane.Middle ? Lane.Left : null;
		}
		else if (e.Action == InputAction.Right)
		{
			e.NewLane = e.CurrentLane == Lane.Left ? Lane.Middle : e.CurrentLane == Lane.Middle ? Lane.Right : null;
		}
	}
}
