/*
 * Keeps a group of patrol vehicles trailing the player's jetski by placing this parent transform a
 * speed-dependent distance behind the bike, at a height taken from a downward raycast.
 * GameController events supply the jetski and trigger resets, and Start resets at once, so the
 * jetski must be supplied before Start runs. Each LateUpdate picks a distance band from the nitro,
 * stumble or normal state, moves the parent, copies the bike's tilt and steps any random patrol.
 * Other code reaches the group through SingleInstance to report stumbles, reset it or hide it.
 */
using UnityEngine;
using System.Collections.Generic;

public class PolicePatrol : MonoBehaviour {
	
	// configure these according to the car selected
	public float m_stumbleLastsForSeconds = 3;
	public float m_timeToNormalState = 1;
	
	/// <summary>
	/// In the normal state the distance behind the bike is lerped across this min–max band by the
	/// speed factor.
	/// </summary>
	public float m_normalMinDistanceAway = 1.2f;
	public float m_normalMaxDistanceAway = 3;
	public float m_stumblingDistanceAway = 1;
	
	/// <summary>
	/// Used as t = deltaTime * m_dampFactor in MovePatrollingParent: at 60 fps and 3, each frame
	/// closes 5% of the gap to the target band.
	/// </summary>
	public float m_dampFactor = 3;
	/// <summary>
	/// Added to the stumbling distance to get the closeness at which a random patrol may start.
	/// </summary>
	public float m_randomPatrolOffset = 0.8f;
	
	public float m_minRandomPatrolSpeed = 2;
	public float m_maxRandomPatrolSpeed = 4;
	
	/// <summary>
	/// Forward offset range for a random patrol target; the horizontal offset is drawn from plus or
	/// minus m_RandomPatrolHorizontalOffset.
	/// </summary>
	public float m_minRandomPatrolOffsetBy = 0.2f;
	public float m_maxRandomPatrolOffsetBy = 0.7f;
	public float m_RandomPatrolHorizontalOffset = 0.2f;
	
	private Transform m_bikeTransform;      
	public Transform[] m_patrolVehicles;
	/// <summary>
	/// Same order as m_patrolVehicles; HidePoliceNearWall addresses entries 0 and 1 directly.
	/// </summary>
	private GameObject[] m_patrolVehicleGOs;
	public LayerMask m_maskLayer;
	
	private Transform m_transform;
	private JetSki m_jetski;
	private Rigidbody m_jetskiRB;
	
	private bool m_isAlreadyStumbled = false;
	private bool m_isNitroBeingUsed = false;
	
	/// <summary>
	/// A world y value (ray hit height plus 0.8), not an offset; it keeps its last value when the
	/// ray misses.
	/// </summary>
	private float m_aboveGroundBy;
	private float m_stumbledAtTime = 0;
	/// <summary>
	/// Damped band ends carried between frames so MovePatrollingParent eases rather than jumps.
	/// </summary>
	private float m_lastFrameMaxDistanceUsed = 0;
	private float m_lastFrameMinDistanceUsed = 0;
	
	private static PolicePatrol m_instance;
	/// <summary>
	/// Null means no random patrol is running; LateUpdate tests this before starting one.
	/// </summary>
	private List <PatrolVehicleAnimProperties> m_randomPatrolAnims = null;
	private PatrolVehicle[] m_patrolVehiclesComponentList;
	
	private void Awake(){
		// In checkpoint mode (driven by touch buttons) the group is switched off, and every public entry point returns
		// early.
		if(ControlSystem.SharedInstance().Mode == GameMode.kGameModeCheckPoint){
			gameObject.SetActive(false);
			return;
		}
		m_instance = this;
		// these events are unsubscribed in OnDestroy() function below
		GameController.OnNewJetskiLoaded += OnNewJetskiSelected;
		GameController.OnGameReset += ResetComponent;
	}
	
	private void OnDestroy(){
		m_instance = null;
		// unsubscribe of all events
		GameController.OnNewJetskiLoaded -= OnNewJetskiSelected;
		GameController.OnGameReset -= ResetComponent;
	}
	
	private void Start () {
		m_transform = transform;
		// Index-aligned cache of the vehicles' GameObjects for activation toggling.
		m_patrolVehicleGOs = new GameObject[m_patrolVehicles.Length];
		for(int i = 0;i< m_patrolVehicles.Length;i++){
			m_patrolVehicleGOs[i] = m_patrolVehicles[i].gameObject;
		}
		// take all the patrol vehicle components
		m_patrolVehiclesComponentList = GetComponentsInChildren<PatrolVehicle>();	
		// Needs m_patrolVehicleGOs and the component list filled first, and m_bikeTransform
		// already set, since the reset raycasts from the bike.
		ResetComponent();
	}
	
	private void LateUpdate() {
		
		m_isNitroBeingUsed = m_jetski.IsApplyingNitroBoost();
		
		// Speed over 0.28 of top speed: with top speed 50 the divisor is 14, so 7 m/s gives 0.5
		// and 14 m/s or more clamps to 1.
		float bikesSpeedFactor = m_jetskiRB.velocity.magnitude / (m_jetski.GetTopSpeed()*0.28f);
		
		if(m_isNitroBeingUsed){
			bikesSpeedFactor = Mathf.Clamp01(bikesSpeedFactor);
			// Nitro takes priority over stumbling and pushes the band 2 units further back; the
			// stumble flag and timer are left untouched meanwhile.
			MovePatrollingParent(bikesSpeedFactor, m_normalMinDistanceAway + 2, m_normalMaxDistanceAway + 2);
		}
		else if(m_isAlreadyStumbled){
			
			float timePassedSinceStumble = Time.time - m_stumbledAtTime;
			// Moment within the stumble period at which easing back begins.
			float stumbleAt = m_stumbleLastsForSeconds - m_timeToNormalState;
			if(timePassedSinceStumble > m_stumbleLastsForSeconds){
				// stumbling period has just passed
				m_isAlreadyStumbled = false;
				
				bikesSpeedFactor = Mathf.Clamp01(bikesSpeedFactor);
				MovePatrollingParent(bikesSpeedFactor,m_normalMinDistanceAway, m_normalMaxDistanceAway);	
			}
			else if(timePassedSinceStumble > stumbleAt ){
				// return to nomral state
				MovePatrollingParent((timePassedSinceStumble-stumbleAt)/m_timeToNormalState,m_stumblingDistanceAway, m_normalMinDistanceAway);	
			}
			else{
				// Both band ends are equal, so speed has no effect and the distance damps toward
				// the stumbling distance; a random patrol starts once the parent is close enough
				// and none is running.
				MovePatrollingParent(0,m_stumblingDistanceAway, m_stumblingDistanceAway);	
				if(
					Vector3.Distance(m_transform.position,m_bikeTransform.position) < m_stumblingDistanceAway + m_randomPatrolOffset && 
					m_randomPatrolAnims == null
					)
					StartRandomPatrol();
			}
		}
		else{
			bikesSpeedFactor = Mathf.Clamp01(bikesSpeedFactor);
			MovePatrollingParent(bikesSpeedFactor,m_normalMinDistanceAway, m_normalMaxDistanceAway);
		}
		
		// Look at player
		LookAtPlayer();
		
		// angle in roll with respect to police bike
		Vector3 angles = m_bikeTransform.eulerAngles;
		
		// Applies the bike's pitch and roll as local rotation; yaw stays zero because the parent
		// already faces the bike's forward.
		foreach(Transform tr in m_patrolVehicles){
			tr.localRotation = Quaternion.Euler(new Vector3(angles.x,0,angles.z));	
		}
		
		// Runs after the parent has moved so patrol targets use this frame's parent position.
		UpadateRandomPatrol();
	}
	
	
	private void FixedUpdate(){
		CheckAboveGroundOffset();
	}
	
	// singleton instance
	public static PolicePatrol SingleInstance(){
		// Also null before Awake or after OnDestroy.
		if(ControlSystem.SharedInstance().Mode == GameMode.kGameModeCheckPoint) return null;
		return m_instance;
	}
	
	// notifty when stumbling happens 
	public void OnStumbling(){
		if(ControlSystem.SharedInstance().Mode == GameMode.kGameModeCheckPoint) return;
		// A stumble during a stumble restarts the timer.
		m_isAlreadyStumbled = true;
		m_stumbledAtTime = Time.time;
	}
	
	public void ResetComponent(){
		if(ControlSystem.SharedInstance().Mode == GameMode.kGameModeCheckPoint) return;
		// default family properties
		defaultComponentProperties();
		// reset all patrol vehicle
		for(int i = 0;i < m_patrolVehiclesComponentList.Length;i++)
			m_patrolVehiclesComponentList[i].ResetComponent();
	}
	
	// hide police component when an event runs in front of jetski
	public void HidePolicePatrol(bool isHidden){
		// Checkpoint mode always stays hidden.
		if(ControlSystem.SharedInstance().Mode == GameMode.kGameModeCheckPoint) isHidden = true;
		gameObject.SetActive(!isHidden);
	}
	
	// hide police vehicles if jetski is near a wall at right or left
	public void HidePoliceNearWall(){
		GameObject police = null;
		// Lane 0 hides vehicle 0, lane 4 hides vehicle 1, any other lane hides nothing.
		int lane = m_jetski.GetCurrentChunk().GetNearestLane(m_bikeTransform.position);
		if(lane == 0){
			police = m_patrolVehicleGOs[0];
		}
		else if(lane == 4){
			police = m_patrolVehicleGOs[1];
		}
		
		if(null != police){
			police.SetActive(false);
		}
	}
	
	// ------------------------------- private functions ---------------------------- //	
	
	private void CheckAboveGroundOffset(){
		
		RaycastHit hit;
		// Casts from the bike along its own down axis, with unlimited length, against m_maskLayer
		// only.
		if (Physics.Raycast(m_bikeTransform.position,-m_bikeTransform.up, out hit, Mathf.Infinity,m_maskLayer.value)) {
			m_aboveGroundBy = hit.point.y + 0.8f;
		}	
	}
	
	private void LookAtPlayer(){
		m_transform.rotation = Quaternion.LookRotation(m_bikeTransform.forward,Vector3.up);		
	}
	
	private void MovePatrollingParent(float bikesSpeedFactor,float useMinDistance, float useMaxDistance, bool checkSideWallProximity = true){
			
		// Damps each band end toward its target, e.g. last min 1.2, target 1, t 0.05 gives 1.19;
		// the speed factor then picks a point between them.
		float minDistanceToUse = Mathf.Lerp(m_lastFrameMinDistanceUsed, useMinDistance, Time.deltaTime * m_dampFactor);
		float maxDistanceToUse = Mathf.Lerp(m_lastFrameMaxDistanceUsed, useMaxDistance, Time.deltaTime * m_dampFactor);
		 
		float distToUse = Mathf.Lerp(minDistanceToUse, maxDistanceToUse, bikesSpeedFactor);
		
		if(checkSideWallProximity){
			// Only a distance below the normal min can hide a vehicle; any larger distance
			// reactivates every vehicle, undoing earlier wall hiding.
			if(distToUse < m_normalMinDistanceAway){
				HidePoliceNearWall();
			}
			else{
				foreach(GameObject go in m_patrolVehicleGOs)go.SetActive(true);
			}
		}
		
		Vector3 bikePosition = m_bikeTransform.position;
		// Behind the bike along its forward axis, with height replaced by the ground value.
		Vector3 newPosition = bikePosition - (m_bikeTransform.forward * distToUse);
		newPosition.y = m_aboveGroundBy; 
		m_transform.position = newPosition;
		
		m_lastFrameMaxDistanceUsed = maxDistanceToUse;
		m_lastFrameMinDistanceUsed = minDistanceToUse;
	}
	
	private void StartRandomPatrol(){
		
		if(m_randomPatrolAnims == null)
			m_randomPatrolAnims = new List<PatrolVehicleAnimProperties>();
		
		// Even odds between moving one random vehicle and moving all of them.
		float percentage = Random.value;
		if(percentage <= 0.5f){
			// single random patrol
			int index = Random.Range(0, m_patrolVehicles.Length);
			Transform patrolVehicle = m_patrolVehicles[index];
			
			float randomSpeed = Random.Range(m_minRandomPatrolSpeed, m_maxRandomPatrolSpeed);
			
			float randomDistanceOffset = Random.Range(m_minRandomPatrolOffsetBy, m_maxRandomPatrolOffsetBy);
			float randomLocalHorizontalOffset = Random.Range(-m_RandomPatrolHorizontalOffset,m_RandomPatrolHorizontalOffset);
			
			// The current local position is stored as the home the vehicle returns to afterwards.
			PatrolVehicleAnimProperties patrolVehiclePorperty = new PatrolVehicleAnimProperties(patrolVehicle,
				randomSpeed,
				randomDistanceOffset,
				patrolVehicle.localPosition,
				randomLocalHorizontalOffset
				);
			
			m_randomPatrolAnims.Add(patrolVehiclePorperty);
		}
		else{
			// all cars patrol
			// set speed and target for each patrol car
			for(int i = 0;i <m_patrolVehicles.Length;i++){
				Transform patrolVehicle = m_patrolVehicles[i];
			
				float randomSpeed = Random.Range(m_minRandomPatrolSpeed, m_maxRandomPatrolSpeed);
			
				float randomDistanceOffset = Random.Range(m_minRandomPatrolOffsetBy, m_maxRandomPatrolOffsetBy);
				float randomLocalHorizontalOffset = Random.Range(-m_RandomPatrolHorizontalOffset,m_RandomPatrolHorizontalOffset);
				
				PatrolVehicleAnimProperties patrolVehiclePorperty = new PatrolVehicleAnimProperties(patrolVehicle,
					randomSpeed,
					randomDistanceOffset,
					patrolVehicle.localPosition,
					randomLocalHorizontalOffset
					);
				
				m_randomPatrolAnims.Add(patrolVehiclePorperty);
			}
		}
	}
	
	private void UpadateRandomPatrol(){
		if(m_randomPatrolAnims != null){
			
			for(int i = 0;i<m_randomPatrolAnims.Count;i++){
				
				PatrolVehicleAnimProperties properties= m_randomPatrolAnims[i];
				
				// Each entry has two phases: out to a target ahead of the parent, then back home,
				// after which it is removed.
				if(properties.m_reachedTarget == false){
					// move to a target just ahead of after our patrol car
					
					// car hit properties
					SetShakingPatrolVehicle(properties.m_objTransform, false);
					
					// Home local x plus the random offset, kept within plus or minus 2 units.
					float horizontalOffset = properties.m_actualLocalPos.x + properties.m_targetHorizontalOffset;
					// clamp the factor between 2 and -2
					horizontalOffset = Mathf.Clamp(horizontalOffset, -2.0f,2.0f);	
					
					
					// World-space target m_targetOffset ahead of the parent and horizontalOffset
					// to its right, so it follows the moving parent each frame.
					Vector3 patrolTransformPositioon = m_transform.position + (m_transform.forward * properties.m_targetOffset) + (m_transform.right * horizontalOffset);
					
					Vector3 movedPosition = Vector3.MoveTowards(
						properties.m_objTransform.position,
						patrolTransformPositioon,
						Time.deltaTime * properties.m_speed);
					
					// Only horizontal motion is applied; the vehicle keeps its own height.
					movedPosition.y = properties.m_objTransform.position.y;
					
					properties.m_objTransform.position = movedPosition;
					
					// check of our random patrol vehicle has reached its target
					if(Vector3.Distance(properties.m_objTransform.position, patrolTransformPositioon) < 0.15f){
						properties.m_reachedTarget = true;
						
						patrolTransformPositioon.y = properties.m_objTransform.position.y;
						properties.m_objTransform.position = patrolTransformPositioon;
						SetShakingPatrolVehicle(properties.m_objTransform, true);
						
					}
				}
				else{
					
					// While the stumble lasts, arrived vehicles stay at their target and keep
					// shaking.
					if(m_isAlreadyStumbled) continue;
						
					// car hit properties
					SetShakingPatrolVehicle(properties.m_objTransform, false);
					
					// move towards original position
					Vector3 finalTransformPosition = m_transform.position 
						+ properties.m_actualLocalPos.x * m_transform.right + properties.m_actualLocalPos.z * m_transform.forward;
					
					// move towards the original position moving and random patrol has ended
					properties.m_objTransform.position = Vector3.MoveTowards(
						properties.m_objTransform.position,
						finalTransformPosition,
						Time.deltaTime * properties.m_speed);
					
					// check if patrol car has reached original position
					if(Vector3.Distance(properties.m_objTransform.position, finalTransformPosition) < 0.15f){
						properties.m_objTransform.position = finalTransformPosition;
						SetShakingPatrolVehicle(properties.m_objTransform, true);
						
						// remove the patrol vehicle
						m_randomPatrolAnims.RemoveAt(i);
						// Steps back so the entry shifted into slot i is not skipped.
						i--;
						
					}
				}
			}
			
			// Back to null so a later stumble can start a new random patrol.
			if(m_randomPatrolAnims.Count == 0)
				m_randomPatrolAnims = null;
			
		}
	}
	
	private void SetShakingPatrolVehicle(Transform patrolVehicle, bool isShaking){
		// Vehicles without a PatrolVehicle component are ignored, and the flag is written only
		// when it changes.
		PatrolVehicle comp = patrolVehicle.GetComponent<PatrolVehicle>();
		if(comp && isShaking != comp.m_isShaking){
			comp.m_isShaking = isShaking;
		}
	}
	
	// reset all properties to default
	private void defaultComponentProperties(){
		// Reactivates the group even if HidePolicePatrol had hidden it.
		gameObject.SetActive(true);
		enabled = true;
		
		foreach(GameObject go in m_patrolVehicleGOs)
			go.SetActive(true);
		
		m_isNitroBeingUsed = false;
		// Seeds the damping state with the normal band so no easing from stale values follows a
		// reset.
		m_lastFrameMaxDistanceUsed = m_normalMaxDistanceAway;
		m_lastFrameMinDistanceUsed = m_normalMinDistanceAway;
		
		CheckAboveGroundOffset();
		// Factor 1 places the parent at the normal max distance at once; the wall check is skipped
		// since every vehicle was just activated.
		MovePatrollingParent(1,m_normalMinDistanceAway, m_normalMaxDistanceAway, false);
			
		m_isAlreadyStumbled = false;
		m_stumbledAtTime = 0;
	}
	
	// event signals when new jetski is instantiated
	private void OnNewJetskiSelected(GameObject selectedJetski){
		// Replaces the cached jetski, rigidbody and transform that every per-frame method reads.
		m_jetski = selectedJetski.GetComponent<JetSki>();
		m_jetskiRB = m_jetski.rigidbody;
		m_bikeTransform = selectedJetski.transform;
	}
}
