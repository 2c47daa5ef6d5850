using UnityEngine;
public class ShootAnimScript : MonoBehaviour
{
	
	public Animator animCharacter;  // the animator from the character
	public Animator animBowArrow;	// the animator from the bowarrow
	
	
	// go to idle when this is called
	public void ReloadComplete()
	{	
		// animation has been idle
		this.animCharacter.SetBool( "IdleComplete", false );
		this.animBowArrow.SetBool( "IdleComplete", false );	
		
		//set bool for ready to shoot
		this.animCharacter.SetBool( "ReadyToShoot", true );
		this.animBowArrow.SetBool( "ReadyToShoot", true );

	}
	
	// called from animation event while in state 2 --> 3
	// then sets variables to transition from state 3 -> 0
	public void DrawComplete()
	{
		// set DrawComplete for both animations
		this.animCharacter.SetBool( "DrawComplete", true );
		this.animBowArrow.SetBool( "DrawComplete", true );
	}
	
	public void Idle()
	{
	}
}
