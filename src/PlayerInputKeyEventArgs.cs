/*
 * Carries one InputAction value, fixed at construction and read through InputAction.
 */
using System;

public class PlayerInputKeyEventArgs : EventArgs
{
	private InputAction inputAction;

	public PlayerInputKeyEventArgs(InputAction action) {
		inputAction = action;
	}

	public InputAction InputAction {
		get {
			return inputAction;
		}
	}

}
