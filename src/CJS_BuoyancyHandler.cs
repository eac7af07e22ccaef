/*
 * Applies buoyancy and water drag to a jet ski's rigidbody on each physics step. FixedUpdate
 * clears the accumulators, raycasts down at the front and rear ends to find the water surface,
 * applies buoyancy at both ends, then averages the results and uses them for drag. IsAboveWater
 * reads the submersion left by the last FixedUpdate.
 */
using UnityEngine;

public class CJS_BuoyancyHandler
{
    public int m_waterDragFactor = 8;
    public float m_stability = 1;

    Vector3 m_drag = new Vector3(6, 8, 0.2f);
    float m_waterDepth = 0.95f;


    Vector3 m_jetSkiFront, m_jetSkiRear;

    Vector3 m_waterLevelFront, m_waterLevelRear;


    //Flags
    bool m_isFrontAboveWater, m_isRearAboveWater;

    float m_percentageUnderWater, m_averageWaterLevel;


    JetSki m_parent;

    /// intialization
    public CJS_BuoyancyHandler(JetSki parent)
    {
        m_parent = parent;
    }


    /// api
    public bool IsAboveWater()
    {
        bool isAboveWater = false;
        // Depends on FixedUpdate having run, since the value is only set there.
        if (m_percentageUnderWater <= 0)
        {
            isAboveWater = true;
        }
        return isAboveWater;
    }

    //UTILITY

    private void UpdateWaterLevelPoints()
    {
        m_jetSkiFront = m_parent.Trans.position + m_parent.Trans.forward * m_parent.m_sizeHalf.z;
        m_jetSkiRear = m_parent.Trans.position - m_parent.Trans.forward * m_parent.m_sizeHalf.z;

        RaycastHit hit;
        // Starts one unit above the end point and uses a fixed layer mask; on a miss, the previous
        // frame's water point is kept.
        if (Physics.Raycast(m_jetSkiFront + Vector3.up, Vector3.down, out hit, 100f, 256))
        {
            m_waterLevelFront = hit.point;
        }
        if (Physics.Raycast(m_jetSkiRear + Vector3.up, Vector3.down, out hit, 100f, 256))
        {
            m_waterLevelRear = hit.point;
        }
    } 


    private bool UpdateBuoyancy( Vector3 boatPoint, Vector3 waterLevel)
    {
		//Buoyancy
        Vector3 buoyancyLocation = boatPoint - (m_parent.Trans.TransformPoint(new Vector3(m_parent.Trans.right.y * m_parent.m_sizeHalf.x * m_stability, 0, 0)) - m_parent.Trans.position);
        float buoyancyHeightDifference = boatPoint.y - (waterLevel.y + m_waterDepth);
        // Maps the height gap to a 0–1 submerged fraction, e.g. half height 0.5 and 0.2 above the
        // surface gives (−0.2+0.5)/1 = 0.3.
        float percentageUnderWater1 = Mathf.Clamp01((-buoyancyHeightDifference + m_parent.m_sizeHalf.y) / (m_parent.m_sizeHalf.y * 2));
        Vector3 buoyancyForceFirst = -m_parent.m_volume * percentageUnderWater1 * Physics.gravity;

        // Pushes equally at the left and right sides of the hull, around a point shifted sideways
        // by the roll (right.y) scaled by m_stability.
        m_parent.rigidbody.AddForceAtPosition(buoyancyForceFirst, buoyancyLocation + m_parent.Trans.right * m_parent.m_sizeHalf.x, ForceMode.Force);
        m_parent.rigidbody.AddForceAtPosition(buoyancyForceFirst, buoyancyLocation - m_parent.Trans.right * m_parent.m_sizeHalf.x, ForceMode.Force);

        m_percentageUnderWater += percentageUnderWater1;
        m_averageWaterLevel += waterLevel.y + m_waterDepth;

        return true;
    }

    void UpdateDrag()
    {
        Vector3 vVel = m_parent.rigidbody.velocity;
        Vector3 localVelocity = m_parent.Trans.InverseTransformDirection(vVel);

        Vector3 localVelocityDrag = -Vector3.Scale(localVelocity, m_drag);

        // Lowers the drag point below the averaged water level by how far the hull is pitched and
        // upright.
        float forwardOffset = Mathf.Abs(m_parent.Trans.forward.y) * m_parent.m_sizeHalf.z + Mathf.Abs(m_parent.Trans.up.y) * m_parent.m_sizeHalf.y;

        Vector3 center = new Vector3(m_parent.Trans.position.x, (m_averageWaterLevel - forwardOffset), m_parent.Trans.position.z);

        // More submersion raises the drag, e.g. fraction 0.5 with factor 8 gives 1+0.5×7 = 4.5
        // times.
        m_parent.rigidbody.AddForceAtPosition((m_parent.Trans.TransformDirection(localVelocityDrag)) * vVel.magnitude * (1 + m_percentageUnderWater * (m_waterDragFactor - 1)), center);
        m_parent.rigidbody.AddForce(m_parent.Trans.TransformDirection(localVelocityDrag) * 500);
    }

    public void FixedUpdate()
    {
        // Both fields are summed with += in UpdateBuoyancy, so they must be reset first.
        m_percentageUnderWater = 0;
        m_averageWaterLevel = 0;

        UpdateWaterLevelPoints();

        m_isFrontAboveWater = !UpdateBuoyancy(m_jetSkiFront, m_waterLevelFront);
        m_isRearAboveWater = !UpdateBuoyancy(m_jetSkiRear, m_waterLevelRear);

        // Halving turns the two sums, one per end, into averages before UpdateDrag reads them.
        m_averageWaterLevel *= 0.5f;
		m_percentageUnderWater *= 0.5f;

        UpdateDrag();
    }
}
