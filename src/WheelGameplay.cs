/*
 * While playing, spins this wheel about local x by the rigidbody's forward speed in degrees.
 */
using UnityEngine;

/* Use this script to move the wheels in gameplay*/
public class WheelGameplay : MonoBehaviour
{
    private int updateCount = 0;
    private Vector3 right = Vector3.right;

    public Rigidbody characterRigidbody;

	void Update(){
        if(GameplayData.Playing){
            // Runs on every second Update; 20 units/s turns it 20°.
            if(updateCount < 1){
                updateCount++;
            }else{
                updateCount = 0;
                transform.Rotate(right*characterRigidbody.velocity.z);
            }
        }
	}
}
