/*
 * Moves and zooms an orthographic camera rig to keep the player ship and a list of extra targets
 * in view. Each physics step, once a ship exists, Move computes the desired centre and eases
 * toward it. Zoom then uses that same centre to find a size that fits the active targets and eases
 * to it. SetStartPositionAndSize applies both at once without easing.
 */
using UnityEngine;
using System.Collections.Generic;

public class SmartCameraController : MonoBehaviour {

    public List<Transform> m_Targets;
    public float m_DampTime = 0.2f;
    public float m_ScreenEdgeBuffer = 4f;
    public float m_MinSize = 6.5f;

    private Camera m_Camera;
    private float m_ZoomSpeed;
    private Vector3 m_MoveVelocity;
    private Vector3 m_DesiredPosition;
    public static SmartCameraController instance;

    /// <summary>
    /// Awake starts with an empty list, discarding any targets assigned in the inspector.
    /// </summary>
    private void Awake() {
        m_Targets = new List<Transform>();
        instance = this;
        m_Camera = GetComponentInChildren<Camera>();
    }
    private void FixedUpdate() {
        if (ShipController.instance == null)
            return;
        Move();
        Zoom();
    }

    private void Move() {
        FindAveragePosition();

        transform.position = Vector3.SmoothDamp(transform.position, m_DesiredPosition, ref m_MoveVelocity, m_DampTime);
    }

    private void FindAveragePosition() {
        Vector3 averagePos = new Vector3();
        int numTargets = 0;

        for (int i = 0; i < m_Targets.Count; i++) {
            if (!m_Targets[i].gameObject.activeSelf)
                continue;

            averagePos += m_Targets[i].position;
            numTargets++;
        }
        // The centre is the midpoint between the ship and the mean of the active targets. Targets
        // at (2,0) and (4,0) average (3,0), and with the ship at (1,0) the centre is (2,0). With
        // no active targets, the centre is the ship itself.
        if (numTargets > 0)
            averagePos /= numTargets;
        averagePos += ShipController.instance.transform.position;
        if (numTargets > 0)
            averagePos /= 2;

        // Keeping the rig's own z stops it from moving in depth.
        averagePos.z = transform.position.z;

        m_DesiredPosition = averagePos;
    }

    private void Zoom() {
        float requiredSize = FindRequiredSize();
        m_Camera.orthographicSize = Mathf.SmoothDamp(m_Camera.orthographicSize, requiredSize, ref m_ZoomSpeed, m_DampTime);
    }

    private float FindRequiredSize() {
        Vector3 desiredLocalPos = transform.InverseTransformPoint(m_DesiredPosition);

        float size = 0f;

        for (int i = 0; i < m_Targets.Count; i++) {
            if (!m_Targets[i].gameObject.activeSelf)
                continue;

            Vector3 targetLocalPos = transform.InverseTransformPoint(m_Targets[i].position);

            Vector3 desiredPosToTarget = targetLocalPos - desiredLocalPos;

            // Vertical offset maps directly to orthographic size, while horizontal offset is
            // divided by the aspect ratio; a target 8 units to the side at aspect 2 needs size 4.
            size = Mathf.Max(size, Mathf.Abs(desiredPosToTarget.y));

            size = Mathf.Max(size, Mathf.Abs(desiredPosToTarget.x) / m_Camera.aspect);
        }

        // The buffer is added after the fit and m_MinSize sets a floor, so with no active targets
        // the size is the larger of the buffer and m_MinSize.
        size += m_ScreenEdgeBuffer;
        size = Mathf.Max(size, m_MinSize);
        return size;
    }

    public void SetStartPositionAndSize() {
        FindAveragePosition();
        transform.position = m_DesiredPosition;
        m_Camera.orthographicSize = FindRequiredSize();
    }
}
