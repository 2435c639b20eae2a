/*
 * Turns the first screen touch into left or right lane input, then raises OnPlayerInputKey on
 * every frame it holds while playing and unpaused. A touch counts on the frame it begins, again
 * while it moves, and while it is held still only once 0.1 s have passed since it began. Any other
 * phase or no touch clears both inputs. The tutorial state event can block either side, and a
 * blocked side yields no input at all rather than the other side. Listeners are attached in
 * OnEnable and detached in OnDisable, so a disabled component stops reacting to tutorial state
 * changes.
 */
using UnityEngine;

public sealed class PlayerInput : MonoBehaviour
{
    private bool blockLeft = false;
    private bool blockRight = false;

    private bool inputLeft = false;
    private bool inputRight = false;

    private float inputBeganT = 0f;
    private float deltaSensitive = 0.1f;

    private void OnEnable(){
        this.addListeners();
    }

    private void OnDisable(){
        this.removeListeners();
    }

    #region Event Handlers

    private void addListeners(){
        EventManager.StartTutorialState += startTutorialStateHandler;
    }

    private void removeListeners(){
        EventManager.StartTutorialState -= startTutorialStateHandler;
    }

    #endregion Event Handlers

    /// <summary>
    /// Each Wait state unblocks only the awaited side. Unlisted states unblock both sides, the same
    /// as FreeInput.
    /// </summary>
    private void startTutorialStateHandler(object sender, StartTutorialStateEventArgs e){
        switch(e.State){
        case Tutorial.TutorialState.BlockInput:
            this.blockLeft = true;
            this.blockRight = true;
            break;
        case Tutorial.TutorialState.WaitInputLeft:
            this.blockLeft = false;
            this.blockRight = true;
            break;
        case Tutorial.TutorialState.WaitInputRight:
            this.blockLeft = true;
            this.blockRight = false;
            break;
        case Tutorial.TutorialState.WaitInputLeftOrRight:
            this.blockLeft = false;
            this.blockRight = false;
            break;
        case Tutorial.TutorialState.FreeInput:
            this.blockLeft = false;
            this.blockRight = false;
            break;
        default:
            this.blockLeft = false;
            this.blockRight = false;
            break;
        }
    }

    void Update(){
        if(GameplayData.Playing && !GameplayData.Pause){
            this.updateInput();
            this.onPlayerInput();
        }
    }

    private void updateInput(){
        if (Input.touchCount > 0){
            if(Input.GetTouch(0).phase == TouchPhase.Began){
                this.inputBeganT = Time.time;
            }
            // && binds tighter than ||, so the time threshold applies only to the Stationary
            // phase.
            if(Input.GetTouch(0).phase == TouchPhase.Began ||
                Input.GetTouch(0).phase == TouchPhase.Stationary && Time.time - this.inputBeganT > this.deltaSensitive ||
                Input.GetTouch(0).phase == TouchPhase.Moved){

                // Screen.width / 2 is integer division, and a touch exactly on the midline counts
                // as left.
                if (Input.GetTouch(0).position.x <= Screen.width /2) {
                    if(this.blockLeft){
                        this.inputLeft = false;
                        this.inputRight = false;
                    }else{
                        this.inputLeft = true;
                        this.inputRight = false;
                    }
                } else {
                    if(this.blockRight){
                        this.inputLeft = false;
                        this.inputRight = false;
                    }else{
                        this.inputLeft = false;
                        this.inputRight = true;
                    }
                }
            }else{
                this.inputLeft = false;
                this.inputRight = false;
            }
        }else{
            this.inputLeft = false;
            this.inputRight = false;
        }
    }

    /// <summary>
    /// At most one input is true after updateInput, so left and right never both fire.
    /// </summary>
    private void onPlayerInput(){
        if(inputLeft){
            EventManager.OnPlayerInputKey(InputAction.Left);
        }else if(inputRight){
            EventManager.OnPlayerInputKey(InputAction.Right);
        }
    }
}
