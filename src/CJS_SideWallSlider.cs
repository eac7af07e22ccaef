/*
 * Keeps the jetski off side walls. Each physics step casts a short ray to the left and to the
 * right. On a Wall-tagged chunk hit, it moves the jetski a fixed gap from the wall and, while the
 * player is barely steering, turns it to run along the wall. The near-wall state is rebuilt every
 * step, and the event fires only when that state changes. The component disables itself in
 * checkpoint mode.
 */
using UnityEngine;
using System.Collections.Generic;

public class CJS_SideWallSlider : MonoBehaviour
{
    public delegate void NearSideWallToggleNotification(Dictionary<string, object> userInfo);
    public static event NearSideWallToggleNotification OnNearSideWallToggle;
    
    public float m_sidewallDistance = 1.0f;
    public float m_sidewallPushOffset = 0.05f;
    public float m_sidewallTurnSpeed = 20.0f;
    public float m_steerThreshhold = 0.1f;
    Transform m_transform;

    private enum e_sidewallDirection
    {
        kSidewallDirectionLeft,
        kSidewallDirectionRight,
    }

    private ChunkSensor m_chunkSensor;
    private JetSki m_jetSki;
    private Rigidbody m_rigidbody;

    private bool m_isBikeNearSideWall = false;
    private bool m_lastSideWallState = false;

    // Use this for initialization
    void Start()
    {
        m_transform = gameObject.transform;
        m_chunkSensor = gameObject.GetComponent<ChunkSensor>();
        m_jetSki = gameObject.GetComponent<JetSki>();
        m_rigidbody = gameObject.rigidbody;
        m_lastSideWallState = false;

        if (ControlSystem.SharedInstance().Mode == GameMode.kGameModeCheckPoint)
        {
            enabled = false;
        }
        else
        {
            enabled = true;
        }

    }

    void FixedUpdate()
    {
        // Cleared first so the flag is true only if one of this step's two rays hits a wall.
        m_isBikeNearSideWall = false;
        TrainTrackAdjustment(e_sidewallDirection.kSidewallDirectionLeft);
        TrainTrackAdjustment(e_sidewallDirection.kSidewallDirectionRight);

        NotifyOnSideWallStateToggle();
    }

    private void TrainTrackAdjustment(e_sidewallDirection side)
    {
        Vector3 sidewallDirection, upDirection;
        if (side == e_sidewallDirection.kSidewallDirectionLeft)
        {
            sidewallDirection = -m_transform.right;
            // The up vector is flipped for the left side. With the wall normal pointing back
            // toward the jetski, both sides then give the forward direction along the wall in the
            // cross product.
            upDirection = Vector3.down;
        }
        else
        {
            sidewallDirection = m_transform.right;
            upDirection = Vector3.up;
        }

        RaycastHit hit;
        // Only colliders on the chunks layer are tested, and only up to m_sidewallDistance away.
        if (Physics.Raycast(m_transform.position, sidewallDirection, out hit, m_sidewallDistance, 1 << Tags.cChunksLayer))
        {
            if (hit.collider.gameObject.tag == "Wall")
            {

                m_isBikeNearSideWall = true;

                Vector3 wallDirection = Vector3.Cross(upDirection, hit.normal);
                Debug.DrawLine(m_transform.position, hit.point, Color.red);

                // With the defaults, the jetski lands 1.0 + 0.05 = 1.05 units out along the
                // normal, just past the ray's length.
                Vector3 newPos = hit.point + hit.normal * (m_sidewallDistance + m_sidewallPushOffset);
                m_transform.position = newPos;

                Debug.DrawRay(hit.point, hit.normal * 1.0f, Color.blue);

		// Alignment happens only while the steering magnitude is under the threshold (0.1 by
		// default), so active steering is left alone.
		if (Mathf.Abs( m_jetSki.Steering.CurrentSteering() ) < m_steerThreshhold ) {

			// Inside FixedUpdate, Time.deltaTime is the fixed step; for example, 0.02 × 20 turns
			// the jetski 40% of the way toward the wall direction each step.
			m_transform.forward = Vector3.Slerp(m_transform.forward, wallDirection, Time.deltaTime * m_sidewallTurnSpeed);

		}

                Debug.DrawRay(transform.position, wallDirection, Color.green);	// this is a lil' busted :)

            }
        }
    }

    private Vector3 GetChunkDirection()
    {
        CChunk thisChunk = m_chunkSensor.m_currentChunk;
        // Needs the ChunkSensor's current chunk to be set.
        return thisChunk.GetDirectionAt(transform.position);
    }

    //force stop of bike
    private void ReduceSpeed()
    {
        Vector3 force = Vector3.one * -1000.0f;
        m_rigidbody.AddRelativeForce(-force.x, -force.y, -force.z);
    }

    private void NotifyOnSideWallStateToggle()
    {
        // The payload's IsNearSideWall key holds the new state as a boxed bool.
        if (m_lastSideWallState != m_isBikeNearSideWall)
        {
            Dictionary<string, object> info = new Dictionary<string, object>();
            info["IsNearSideWall"] = m_isBikeNearSideWall;
            if (OnNearSideWallToggle != null)
            {
                OnNearSideWallToggle(info);
            }
            m_lastSideWallState = m_isBikeNearSideWall;
        }
    }
}
