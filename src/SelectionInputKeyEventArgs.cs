/*
 * Carries one InputAction value, fixed at construction and read through InputAction.
 */
using System;

public class SelectionInputKeyEventArgs : EventArgs
{
	private InputAction inputAction;

	public SelectionInputKeyEventArgs(InputAction action) {
		inputAction = action;
	}

	public InputAction InputAction {
		get {
			return inputAction;
		}
	}
}
