/*
 * Moves one character along paths from the scene's C_WayPointMaster using its CharacterController.
 * Init must run first: it caches the path finder, sets speed and timers, and copies every waypoint
 * position as a patrol point. FindNewPath loads a route into m_WayPoints, and UpdateMover steps
 * along it; UpdateMover must be called from outside because Update is empty. While wandering, a
 * pause timer picks fresh random patrol points. A per-frame stuck counter asks C_AngryManager to
 * shuffle neighbours and adds a decaying random sideways bias, m_Deviance, to get around blockers.
 */
using UnityEngine;

public class C_AngryMover : MonoBehaviour {
	
	// Is this thing moving
	public int m_IsWalking;
	
	// Am I waiting to go on the next lap?
	public bool m_IsWandering;
	
	public C_WayPointMaster m_pWayPointMaster;
	
	public Vector3[] m_WayPoints;
	public int m_CurrentWayPoint;

	// This is the place we start from
	public Vector3 m_HomePosition;
		
	/// <summary>
	/// Random bias added to the walking direction when stuck; it shrinks by 10% each moving frame
	/// and is zeroed below 0.05.
	/// </summary>
	public Vector3 m_Deviance;
		
	// How long I've hit a wall, going nowhere
	public float   m_StuckTime;
	public float   m_StuckLimit;
		
	// What speed I go
	public float m_Speed;	
	
	public float m_NormalAngrySpeed;
		
	public Vector3[] m_PatrolPoints;
	public int m_NumPatrolPoints;
	public int m_CurrentPatrolPoint;
	
	public float m_PausePeriod;
	public float m_PauseTime;
	
	public bool m_ShowLine;
	
	public bool m_HasDeviated;
	
	// Use this for initialization
	void Start () {
	}
	
	public void Init () {
		
		m_HasDeviated = false;
		GameObject pf;
		pf = GameObject.Find("P_PathFinder").gameObject;
		m_pWayPointMaster = pf.GetComponent<C_WayPointMaster>();
		
		m_ShowLine = false;
	
		m_Deviance = new Vector3(0,0,0);
			
		m_IsWandering = false;
		m_IsWalking =0;

		m_NormalAngrySpeed=1.5f;
		m_Speed = m_NormalAngrySpeed;

		m_HomePosition = transform.position;

		
		m_StuckTime = 0;
		m_StuckLimit = 0.5f;
		
		m_PausePeriod = 2;
		m_PauseTime = m_PausePeriod;
		
		InitPatrolPoints();
		
	}
	
	public void InitPatrolPoints()
	{
		int i;
		
		// -1 means no patrol point has been chosen yet.
		m_CurrentPatrolPoint = -1;
		
		// Copy the waypoint locations
		m_NumPatrolPoints = m_pWayPointMaster.waypointList.length;

		m_PatrolPoints= new Vector3[m_NumPatrolPoints];

		for(i=0;i<m_NumPatrolPoints;i++) {
			m_PatrolPoints[i] = m_pWayPointMaster.ReturnWaypointPos(i);
		}
	}
	
	/// <summary>
	/// Keeps drawing random patrol points until FindNewPath finds a route to one.
	/// </summary>
	public void PickNewPatrolPoint()
	{
		int i;
		bool done;
		
		i=-1;
		done = false;
		
		while(!done) {
			i = Random.Range(0,m_NumPatrolPoints);
			done = FindNewPath(m_PatrolPoints[i]);
		}
		
		m_CurrentPatrolPoint = i;
	}
	
	public bool FindNewPath(Vector3 destination)
	{
		int i;
		int retid;
		
		Vector3 dest,start;
		
		
		dest = destination;
		start = transform.position;
        // Both ends are flattened to the shared pathing height before the search.
        start.y=C_MCP.m_Instance.m_PathingHeight;
        dest.y = C_MCP.m_Instance.m_PathingHeight;
		
        retid = m_pWayPointMaster.FindPath(start, dest);

		int len;
		// A FindPath result of 1 counts as success; any other result leaves the current route
		// untouched and returns false.
		if(retid == 1) {
			len = m_pWayPointMaster.pathList.length;
			m_WayPoints = new Vector3[len];
			for(i=0;i<len;i++) {
			   m_WayPoints[i] = (Vector3)m_pWayPointMaster.pathList[i];
			 }
				
			m_CurrentWayPoint = 0;
			m_IsWalking = 1;
			m_StuckTime = 0;
			
			return true;
		}
		return false;
	}
	
	void ReachedWaypoint()
	{
		// Restarting the pause while wandering makes UpdateMover wait m_PausePeriod before it
		// picks the next patrol point.
		if(m_IsWandering) {
			m_PauseTime = m_PausePeriod;
		}
		m_IsWalking = 0;
		m_StuckTime = 0;
	}
	

	void MoveToWayPoint() {
		Vector3 me,tp;
		CharacterController mover;
		Vector3 pos;

		me = transform.position;
		pos = transform.position;

		pos.y = C_MCP.m_Instance.m_PathingHeight;
		
		// Targets the point after m_CurrentWayPoint, measured at pathing height, so the route's
		// first entry is never walked to.
		tp = m_WayPoints[m_CurrentWayPoint+1] -pos;
		
		if(tp.magnitude < 0.2f) {
			m_HasDeviated = false;
		 	
			m_CurrentWayPoint++;
			// Walking stops once the last point becomes current, so a route of N points needs N-1
			// arrivals within 0.2.
			if(m_CurrentWayPoint == m_WayPoints.Length-1) {
				ReachedWaypoint();
			}
			return;
		}
		
		tp.Normalize();
		
		m_Speed = m_NormalAngrySpeed;
		
		tp = tp + m_Deviance;
		tp = tp * m_Speed;
		tp = tp * Time.deltaTime;
		// The constant downward push keeps the controller on the floor, and the height is then
		// pinned to 0.5 after the move.
		tp.y=-0.1f;
        // hammer to the floor
		
		mover = GetComponent<CharacterController>();
		mover.Move(tp);
		
		pos = transform.position;
		pos.y = 0.5f;
		transform.position = pos;
		
		// Facing angle for 3D meshes, not Z-UP
		float angle;
		// Atan2(x, z) gives a yaw of 0 when facing +Z, so moving along +X gives 90 degrees.
		angle = Mathf.Atan2(tp.x,tp.z);
		Vector3 rotation;
		rotation = new Vector3(0,Mathf.Rad2Deg * angle,0);
		transform.eulerAngles = rotation;
			
		tp = transform.position - me;
		
		// Counts in fixed 0.01 steps per frame, not per second: a character blocked for 50 frames
		// in a row reaches the 0.5 limit.
		if(tp.magnitude < m_Speed * Time.deltaTime) {
			m_StuckTime+= 0.01f;
		} else {
			m_StuckTime -=0.01f;
		}
		if(m_StuckTime <0.0f) {
			m_StuckTime = 0.0f;
			m_HasDeviated = false;
			m_Deviance = Vector3.zero;
		}
		if(m_StuckTime >= m_StuckLimit) {
			// blocked
			// try shuffling any mates out of the way
			// and IMMEDIATELY try continuing
			m_StuckTime = m_StuckLimit;
			C_AngryManager.m_Instance.TryShuffle(transform.position);
			
			// Or something should push me out of the way
		
			if(!m_HasDeviated) {
				m_HasDeviated = true;
				m_Deviance = new Vector3(Random.Range(0,1.0f),0,Random.Range(0,1.0f));
				if((Random.Range(0,100) )>50) {
					m_Deviance.x = m_Deviance.x * -1;
				}
				if((Random.Range(0,100) )>50) {
					m_Deviance.z = m_Deviance.z * -1;
				}
				
			}
		} 
		
		// Decay example: a bias of length 1.0 falls to about 0.052 after 28 frames and below 0.05
		// at 29. It is then zeroed, so a later block can draw a new bias.
		if(m_Deviance.magnitude < 0.05f) {
			m_Deviance = Vector3.zero;	
			m_HasDeviated = false;
		} else {
		 	m_Deviance = m_Deviance * 0.9f;
		}
		
	}
	
	public void GetShuffled(Vector3 shuffle)
	{
		Vector3 pos;
		CharacterController mover;
		
		// The push is scaled by half the frame time, so a shuffle vector of length 1 moves the
		// character 0.5 units per second for as long as it keeps being shuffled.
		shuffle = shuffle * Time.deltaTime/2;
					
		mover = GetComponent<CharacterController>();
		mover.Move(shuffle);
		pos = transform.position;
		pos.y = 0.5f;
		transform.position = pos;		
	}
	
	void WhosBlocking()
	{
		 CharacterController mover;
				
		mover = GetComponent<CharacterController>();
		// Prints the controller's collision flags from its last Move, for debugging.
		if (mover.collisionFlags == CollisionFlags.None ) { print("Free floating!"); }
		if (mover.collisionFlags == CollisionFlags.Sides ) { print("Only touching sides, nothing else!"); }
		if ((mover.collisionFlags & CollisionFlags.Above) != 0) { print("Touching sides!"); }
		if (mover.collisionFlags == CollisionFlags.Above ) { print("Only touching Ceiling, nothing else!"); }			
		if ((mover.collisionFlags & CollisionFlags.Below) != 0) { print("Touching ground!"); }			
		if (mover.collisionFlags == CollisionFlags.Below ) { print("Only touching ground, nothing else!"); }
	}
	
	public void StartWandering() 
	{
		m_IsWandering = true;
		PickNewPatrolPoint();
		// The pause countdown in UpdateMover runs whether or not the character is walking, so it
		// starts ticking right away here.
		m_PauseTime = m_PausePeriod;
	}
	public void StopWandering() 
	{	
		m_IsWandering = false;
		m_StuckTime = 0;
	}
	public void UpdateMover() 
	{
		if(m_IsWalking > 0) {		
			MoveToWayPoint();
		}	
		// check if we've waited at the end
		if(m_IsWandering && m_PauseTime > 0) {
			m_PauseTime -= 1 * Time.deltaTime;
			if(m_PauseTime <= 0) {
				PickNewPatrolPoint();
				m_IsWalking = 1;
			}
		}
	}
	
	
	// Update is called once per frame
	void Update () {
		
	}
}
