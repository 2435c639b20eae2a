/*
 * While GameplayData.Offgame is true, turns the first touch into a left or right selection event.
 * Only the Began phase counts, so each touch gives at most one event.
 */
using UnityEngine;

public sealed class SelectionInput : MonoBehaviour
{
    private bool inputLeft;
    private bool inputRight;
    
    // Time
    private void Update()
    {
        if (GameplayData.Offgame)
        {
            updateInput();
            onSelectionInput();

        }

    }

    private void updateInput()
    {
        // Touches in the bottom-right corner, below a quarter of the height and beyond three
        // quarters of the width, are ignored. For example, on a 1000x2000 screen a touch at (800,
        // 300) is dropped.
        if(Input.touchCount > 0 &&
            Input.GetTouch(0).position.y < Screen.height * 0.25f && 
            Input.GetTouch(0).position.x > Screen.width * 0.75f)
        {
            inputLeft = false;
            inputRight = false;
            return;
        }

        if (Input.touchCount > 0 &&
            Input.GetTouch(0).phase == TouchPhase.Began)
        {
            // The midline counts as left. Screen.width / 2 is integer division, so on a 1081-wide
            // screen x = 540 goes left.
            if (Input.GetTouch(0).position.x <= Screen.width / 2)
            {
                inputLeft = true;
                inputRight = false;
            }
            else
            {
                inputLeft = false;
                inputRight = true;
            }
        }
        else
        {
            inputLeft = false;
            inputRight = false;
        }
    }

    private void onSelectionInput()
    {
        if (inputLeft)
        {
            EventManager.OnSelectionInputKey(InputAction.Left);
        }
        else if (inputRight)
        {
            EventManager.OnSelectionInputKey(InputAction.Right);
        }
    }
}
