using UnityEngine;

public class Wind : MonoBehaviour {
	
    [SerializeField]private Direction direction;
    // total amount of degrees the wind curves when a wind object is made to spawn
    [SerializeField]
    private float curveTotalDegrees = 360;
    // speed of the Arc object
    [SerializeField]
    private float curveSpeed = 1;
    [SerializeField]
    private float timeBetweenLoops = 1;
    // how many windstreaks to spawn per wind source
    [SerializeField]
    private int numWindStreaks = 5;
    public float windForce;
    [SerializeField]
    private float endCurve;

    // Wind Streak Prefab
    [SerializeField]
    private GameObject windStreakPrefab;
    
    private float startTime;
    public float speed = 2;
    private float rotation;
    
    enum Direction
    {
    	Left,
    	Right
    }
    
    // Use this for initialization
    void Start () {
        startTime = Time.time;
    }
    

    /// <summary>
    /// Runs on every enable. Each run sets forward and adds another numWindStreaks streaks.
    /// </summary>
    void OnEnable ()
    {
    	if(direction == Direction.Left)
    	{
    		transform.forward = Vector3.left;
    	}
    	else if(direction == Direction.Right)
    	{
    		transform.forward = Vector3.right;
    	}
    	
        for (int i = 0; i < numWindStreaks; i ++ )
        {
            // Streaks spawn 5 units ahead, offset by a random point on a sphere of the collider's
            // radius. A SphereCollider is required.
            GameObject windStreak = Instantiate(windStreakPrefab, (this.transform.position + this.transform.forward*5) + Random.onUnitSphere*this.GetComponent<SphereCollider>().radius, Quaternion.identity) as GameObject;
            windStreak.transform.parent = this.transform;
        }
    }
    
    // Update is called once per frame
    void Update () {
        // Translate is in local space, so the wind travels along its forward with a 0.1 sine bob,
        // scaled by speed.
        transform.Translate((Vector3.forward + new Vector3(0, Mathf.Sin(Time.time) * 0.1f, 0)) * Time.deltaTime * speed);
    }

    void FixedUpdate ()
    {
        /* Wind was pushed too far from its origin, deactivate this object */
        if (transform.position.x > 100)
        {
            // Only x above 100 is checked. When it passes, the parent is deactivated.
            transform.parent.gameObject.SetActive(false);
        }

    }

    void OnTriggerStay(Collider coll)
    {
    	// Only non-kinematic bodies are pushed. Receivers without a Wind method are skipped
    	// silently.
    	if(coll.rigidbody != null && !coll.rigidbody.isKinematic)
    	{
    		coll.SendMessage("Wind", this, SendMessageOptions.DontRequireReceiver);
    	}
    }
}
