using UnityEngine;

public abstract class DirectionController : MonoBehaviour
{
	//The events that you need to subscribe to to get the direction
	public System.Action<Vector2> OnDirectionReceived;

	public System.Action<Vector2> OnInputDown;
	
	public System.Action<Vector2> OnInputUp;

	protected abstract void GetDirection(); //Calculates the direction based on the inputs
	
	public void Update()
	{
		//Get the direction and send it
		GetDirection();
	}
}
