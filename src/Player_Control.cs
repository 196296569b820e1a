/*
 * Drives the player's foosball rods from touch input. Each frame at normal time scale, a touch
 * picks the rod whose x is nearest the touch's world hit point. Touch movement then becomes an
 * impulse along z and a torque about z on that rod. Rods are the objects tagged with the handed
 * string, so setHandedness must run before Initialize, which builds RodList and picks the starting
 * rod. Speed factors and two toggles are read from PlayerPrefs: one toggle switches gravity on the
 * rods, the other chooses between retargeting on every move and retargeting only when a touch
 * begins.
 */
using UnityEngine;

public class Player_Control : MonoBehaviour {
    /// <summary>
    /// True makes Update reselect the rod on every touch move using closestRod, with an unscaled x.
    /// False reselects only when a touch begins, using closestRod2, which scales x by offset.
    /// </summary>
    public bool DragSelect ;

    public GameObject[] RodList;
    public GameObject[] RodListRight;

    /// <summary>
    /// Scales the hit point's x before it is compared with rod x in closestRod2; with 0.9, a hit at
    /// x = 10 is matched as x = 9.
    /// </summary>
    public float offset = 0.9f;
    public GameObject currentRod;
    public GameObject lastRod;
    public GameObject targetRod;

    /// <summary>
    /// Drag for rods not being controlled, while activeDrag goes on the touched rod. Both default
    /// to .35, so switching between them changes nothing until one is edited.
    /// </summary>
    public float inactiveDrag = .35f;
    public float activeDrag = .35f;

    public float translation;
    public float rotation;

    public RaycastHit hit;

    public string handed;
    public string opphanded;

    //Translate vars
    public float moveSpeed = 20;
    //just to make the slider nicer
    public float moveFactor = .5f;
    //Rotate vars
    public float rotationSpeed = 750;
    //just to make the slider nicer
    public float spinFactor = .5f;

    public Ray ray;

    /// <summary>
    /// Set in Awake to whichever Player_Control FindObjectOfType returns, and cleared on quit.
    /// </summary>
    public static Player_Control inst;

    public virtual void  Awake (){
        inst = (Player_Control)FindObjectOfType( typeof(Player_Control));
        if (inst == null)
            Debug.Log ( "Could not locate a Player_Control object. You have to have exactly one Player_Control in the scene."  );
        //get saved options
        if(PlayerPrefs.HasKey("Toggle1")){
            // A stored 0 means on, so Toggle1 = 0 turns gravity on. ToggleCounter acts on RodList
            // as it stands here, before Initialize rebuilds it.
            if(PlayerPrefs.GetInt("Toggle1")==0)
                ToggleCounter( true);
            else
                ToggleCounter( false);
        }
        // Toggle2 = 0 turns DragSelect on; any other stored value turns it off.
        if(PlayerPrefs.HasKey("Toggle2")){
            if(PlayerPrefs.GetInt("Toggle2")==0)
                ToggleDrag( true);
            else
                ToggleDrag( false);
        }
    }

    public virtual void  OnApplicationQuit (){
        inst = null;
    }

    public virtual void  OnLevelWasLoaded ()
    {
        print ( "OnLevelWasLoaded!" );
    }

    /// <summary>
    /// Any input other than Player_R, including Player_L, ends with handed = Player_L, because the
    /// second if's else overwrites whatever the first block set.
    /// </summary>
    public virtual void  setHandedness ( string input   ){

        if(input=="Player_L"){
            handed = "Player_L";
            opphanded = "Player_R";
        }
        if(input=="Player_R"){
            handed = "Player_R";
            opphanded = "Player_L";
        	}else{
            handed = "Player_L";
            opphanded = "Player_R";
        }
    }
    public virtual string handedness (){
    return handed;
    }

    /// <summary>
    /// Must run after setHandedness, since the rod list and the starting rod are both found by the
    /// handed tag.
    /// </summary>
    public virtual void  Initialize (){
        buildRodList();
        //Get current speed settings
        if(PlayerPrefs.HasKey("MoveSpeed")){
            moveFactor = PlayerPrefs.GetFloat("MoveSpeed");
            // A saved 0 is raised to 0.01 so touch movement still produces force; spinFactor gets
            // the same floor.
            if(moveFactor==0) moveFactor=.01f;
        	}
        if(PlayerPrefs.HasKey("SpinSpeed")){
            spinFactor = PlayerPrefs.GetFloat("SpinSpeed");
            if(spinFactor == 0) spinFactor=.01f;
            }
        //get saved options
        if(PlayerPrefs.HasKey("Toggle1")){
            if(PlayerPrefs.GetInt("Toggle1")==0)
                ToggleCounter( true);
            else
                ToggleCounter( false);
        }
        if(PlayerPrefs.HasKey("Toggle2")){
            if(PlayerPrefs.GetInt("Toggle2")==0)
                ToggleDrag( true);
            else
                ToggleDrag( false);
        }
        //initialize control
        currentRod = GameObject.FindWithTag ( handed  );
        // Both start on the same rod, so Update can set drag on currentRod and lastRod before any
        // touch has chosen one.
        lastRod = GameObject.FindWithTag ( handed  );
    }
    
    /// <summary>
    /// Reads the same saved speeds and toggles as Initialize, but leaves RodList, currentRod and
    /// lastRod unchanged.
    /// </summary>
    public virtual void  reInitialize (){
        //Get current speed settings
        if(PlayerPrefs.HasKey("MoveSpeed")){
            moveFactor = PlayerPrefs.GetFloat("MoveSpeed");
            if(moveFactor == 0) moveFactor = .01f;
            }
        if(PlayerPrefs.HasKey("SpinSpeed")){
            spinFactor = PlayerPrefs.GetFloat("SpinSpeed");
            if(spinFactor == 0) spinFactor = .01f;
            }
        //get saved options - reset settings after level was loaded
        if(PlayerPrefs.HasKey("Toggle1")){
            if(PlayerPrefs.GetInt("Toggle1")==0)
                ToggleCounter( true);
            else
                ToggleCounter( false);
        }
        if(PlayerPrefs.HasKey("Toggle2")){
            if(PlayerPrefs.GetInt("Toggle2")==0)
                ToggleDrag( true);
            else
                ToggleDrag( false);
        }

    }

    public virtual void  ToggleCounter ( bool on   ){
        foreach( GameObject go in RodList )
            go.rigidbody.useGravity = on;
    }

    public virtual void  ToggleDrag ( bool on   ){
        DragSelect = on;
    }

    /// <summary>
    /// Puts each rod back to z = 0 with zero rotation about z; x, y, the other angles and rigidbody
    /// velocity are left as they are.
    /// </summary>
    public virtual void  Reset (){
        foreach ( GameObject go in RodList ) {
            Vector3 position = go.transform.position;
            position.z = 0;
            go.transform.position = position;
            Vector3 angles = go.transform.eulerAngles;
            angles.z = 0;
            go.transform.eulerAngles = angles;
        }
    }
    public virtual void  Update (){
        //Move Controled rod
        if(Time.timeScale ==  1) {
                //Remote
                if(DragSelect){
                    foreach (Touch touch in Input.touches) {
                        if(touch.phase == TouchPhase.Moved)
                            {
                            // The previously chosen rod gets active drag before reselection; if a
                            // different rod is then chosen, the old one goes back to inactive
                            // drag.
                            currentRod.rigidbody.drag = activeDrag;
                            ray = Camera.main.ScreenPointToRay ( touch.position );
                            Physics.Raycast(  ray, out hit, 100 );
                            currentRod = closestRod ( hit.point  );
                            if(currentRod != lastRod )
                                lastRod.rigidbody.drag = inactiveDrag;

                            // With moveSpeed 20 and moveFactor 0.5, a y delta of 4 gives 40, times
                            // a deltaTime of 0.02 gives a 0.8 impulse along z. The x delta drives
                            // torque with its sign reversed.
                            translation = touch.deltaPosition.y  * (moveSpeed * moveFactor );
                            rotation = touch.deltaPosition.x  * (-rotationSpeed * spinFactor );
                            translation *= Time.deltaTime;
                            rotation *= Time.deltaTime;
                            currentRod.rigidbody.AddForce( 0,0, translation , ForceMode.Impulse );
                            //Spin
                            currentRod.rigidbody.AddTorque( 0, 0,rotation , ForceMode.Impulse);
                            lastRod = currentRod;
                        }

                        if ( touch.phase ==  TouchPhase.Ended)
                            currentRod.rigidbody.drag = inactiveDrag;
                    }
                }
                else{
                    //Non Remote
                    //find the nearest rod to touch
                    foreach (Touch touch in Input.touches) {
                    // Reselects only when a touch begins, so one drag keeps moving the same rod.
                    if(touch.phase == TouchPhase.Began)
                        {
                        //initial highlighting of one four rods on touch
                        currentRod.rigidbody.drag = activeDrag;
                        ray = Camera.main.ScreenPointToRay ( touch.position );
                        Physics.Raycast(  ray, out hit, 100 );
                        currentRod = closestRod2 ( hit.point  );
                        if(currentRod != lastRod )
                            lastRod.rigidbody.drag = inactiveDrag;
                    }

                    //Move the current rod with the translation and rotation factors
                    if(touch.phase == TouchPhase.Moved)
                        {
                        translation = touch.deltaPosition.y  * (moveSpeed * moveFactor );
                        rotation = touch.deltaPosition.x  * (-rotationSpeed * spinFactor );
                        translation *= Time.deltaTime;
                        rotation *= Time.deltaTime;
                        currentRod.rigidbody.AddForce( 0,0, translation , ForceMode.Impulse );
                        //Spin
                        currentRod.rigidbody.AddTorque( 0, 0,rotation , ForceMode.Impulse);
                        lastRod = currentRod;
                    }

                    //Set the rods to the inactive drag once they are released
                    if ( touch.phase ==  TouchPhase.Ended)
                        currentRod.rigidbody.drag = inactiveDrag;
                    }
                }
        }
    }

    public virtual void  buildRodList (){
        // Rods are found by the handed tag, and this is the only place the list is rebuilt.
        RodList = GameObject.FindGameObjectsWithTag ( handed );
    }

    //find nearest object on x axis - remote control mode
    public virtual GameObject closestRod ( Vector3 position   ){
        // Keeps the rod with the smallest |rod.x − hit.x|. With rods at x = −3, 1 and 5 and a hit
        // at x = 2, the distances are 5, 1 and 3, so the rod at 1 wins. Ties keep the earlier rod,
        // and an empty RodList returns the previous targetRod.
        float closestDistance = Mathf.Infinity;
        float difference = 0;
        foreach ( GameObject rod in RodList ) {
            difference = rod.transform.position.x - position.x * 1 ;
            float distance = Mathf.Abs(difference);
            if ( distance < closestDistance ) {
                targetRod   = rod;
                closestDistance = distance;
            }
        }
        return targetRod;
    }
    //find nearest object on x axis - without remote
    public virtual GameObject closestRod2 ( Vector3 position   ){
        float closestDistance = Mathf.Infinity;
        float difference = 0;
        foreach ( GameObject rod in RodList ) {
            // Only the hit x is scaled: with offset 0.9, rods at x = 9 and 10 and a hit at 10, the
            // hit is compared as 9, so the rod at 9 wins.
            difference = rod.transform.position.x - position.x * offset ;
            float distance = Mathf.Abs(difference);
            if ( distance < closestDistance ) {
                targetRod   = rod;
                closestDistance = distance;
            }
        }
        return targetRod;
    }
}
