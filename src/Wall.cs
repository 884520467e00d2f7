/*
 * Pushes an actor that enters the trigger 10 units along x: toward positive x when it is at or
 * left of 0, and toward negative x otherwise. It then sets the actor bumping opposite to its
 * facing.
 */
using UnityEngine;

public class Wall : MonoBehaviour
{
    private void OnTriggerEnter(Collider _Other)
    {
        Actor _Actor = _Other.gameObject.GetComponent<Actor>();
        if (_Actor)
        {
            Vector3 Pos = _Actor.transform.position;
            Pos.x += (Pos.x <= 0f)? 10f : -10f;
            _Actor.transform.position = Pos;
            _Actor.bumpController.speed = 30f;
            _Actor.bumpController.bumpDir = -_Actor.transform.forward;
            _Actor.bumpController.bumpSpeed = 100f;
            _Actor.MoveType = E_MoveType.Bump;
        }
    }
}
