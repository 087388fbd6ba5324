/*
 * Turns key presses into board moves: Awake looks up the scene's Manager once, and each frame the
 * first pressed key among the arrows and W, A, S, D is forwarded to its Move method.
 */
using UnityEngine;

public class InputManger : MonoBehaviour {

    private Manager gm;	

	void Awake () {
        gm = FindObjectOfType<Manager>();


    }

    // Use this for initialization
    void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {

        // The else-if chain sends at most one move per frame, and GetKeyDown fires only on the
        // frame a key goes down, so holding a key does not repeat moves.
        if(Input.GetKeyDown(KeyCode.RightArrow))
        {
            gm.Move(MoveDirection.Right);
        }
        else if (Input.GetKeyDown(KeyCode.D))
        {
            gm.Move(MoveDirection.Right);
        }
        else if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            gm.Move(MoveDirection.Left);
        }
        else if (Input.GetKeyDown(KeyCode.A))
        {
            gm.Move(MoveDirection.Left);
        }
        else if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            gm.Move(MoveDirection.Up);
        }
        else if (Input.GetKeyDown(KeyCode.W))
        {            
            gm.Move(MoveDirection.Up);
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            gm.Move(MoveDirection.Down);
        }
        else if (Input.GetKeyDown(KeyCode.S))
        {
            gm.Move(MoveDirection.Down);
        }


    }
}
