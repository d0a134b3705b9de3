/*
 * Holds one snapshot of gamepad input, meaning stick axes, trigger values and button flags; Copy
 * returns a shallow member-wise duplicate.
 */
using UnityEngine;

public class ControllerPacket {

	public float leftStickX ;public float leftStickY ;
	public float rightStickX ;public float rightStickY ;
	
	public bool leftAsDown, rightAsDown, butX, butY, butA, butB, up, down, left, right;
	public bool  leftTop, rightTop;
	public float leftTrigger, rightTrigger;
	public bool pause;

	public ControllerPacket Copy(){
		return (ControllerPacket)this.MemberwiseClone ();
	}

}
