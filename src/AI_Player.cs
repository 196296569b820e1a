using UnityEngine;

/// <summary>
/// The computer player: while time runs, each of its rods is pushed along z toward the ball and
/// spun when the ball is within reach in x, both harder with a higher difficulty.
/// </summary>
public class AI_Player : MonoBehaviour {

	public static AI_Player inst;

	public string handed = "Player_R";
	public GameObject[] RodList;

	public float difficulty = 1;
	public float moveForce = 2;
	public float spin = 20;
	public float reach = 0.5f;

	public virtual void  Awake (){
		inst = (AI_Player)FindObjectOfType( typeof(AI_Player));
		if (inst == null)
			Debug.Log ( "Could not locate an AI_Player object. You have to have exactly one AI_Player in the scene."  );
	}

	public virtual void  setHandedness ( string input  ){
		if(input == "Player_L")
			handed = "Player_L";
		else
			handed = "Player_R";
	}

	/// <summary>
	/// handed must be set before this call; Difficulty is saved 1-based (1 easy .. 4 pro).
	/// </summary>
	public virtual void  Initialize (){
		RodList = GameObject.FindGameObjectsWithTag(handed);
		if(PlayerPrefs.HasKey("Difficulty"))
			difficulty = PlayerPrefs.GetFloat("Difficulty");
	}

	public virtual void  ToggleCounter ( bool on  ){
		foreach(GameObject rod in RodList){
			if(!rod) continue;
			rod.rigidbody.useGravity = on;
		}
	}

	public virtual void  FixedUpdate (){
		if(Time.timeScale != 1)
			return;
		GameObject ball = GameObject.FindWithTag("Ball");
		if(!ball)
			return;
		Vector3 ballPos = ball.transform.position;
		// Positive torque about z swings the men toward +x: Player_R rods kick toward -x, Player_L rods toward +x.
		float kick = 1;
		if(handed == "Player_R")
			kick = -1;
		foreach(GameObject rod in RodList){
			if(!rod) continue;
			Vector3 rodPos = rod.transform.position;
			rod.rigidbody.AddForce(0, 0, (ballPos.z - rodPos.z) * moveForce * difficulty * Time.deltaTime, ForceMode.Impulse);
			if(Mathf.Abs(ballPos.x - rodPos.x) < reach)
				rod.rigidbody.AddTorque(0, 0, kick * spin * difficulty * Time.deltaTime, ForceMode.Impulse);
		}
	}
}
