using UnityEngine;

/* Use this script to move the wheels in selection*/
public class WheelSelection : MonoBehaviour
{
    private int updateCount = 0;
    private Vector3 right = Vector3.right;

    private float speed = 20.0f;

	void Update(){
        if(!GameplayData.Playing){
            if(updateCount < 1){
                updateCount++;
            }else{
                updateCount = 0;
                transform.Rotate(right*speed);
            }
        }
    }
}
