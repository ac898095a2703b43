/*
 * In Start, builds a web of LineRenderer points as concentric rings around the transform, each
 * ring 15% of rad smaller than the last. It then gives each point a kinematic trigger rigidbody
 * and a hinge to the next index. Update redraws every frame, linking each point to its ring
 * neighbour (wrapping at the ring's end) and to the matching point one ring inward.
 */
using UnityEngine;
using System.Collections.Generic;

public class MakeSpiderWeb : MonoBehaviour
{
    [SerializeField]
    private GameObject centerObject;
    [SerializeField]
    private Color c1 = Color.black;
    [SerializeField]
    private Color c2 = Color.black;
    [SerializeField]
    private float rad = 10;
    [SerializeField]
    private int webCirclePoints = 8;
    [SerializeField]
    private int webRows = 6;
    [SerializeField]
    private float radDecrement;
    [SerializeField]
    private int totWebPoints;
    private Vector3[] path;
    private List<GameObject> points;

    // Use this for initialization
    void Start ()
    {
        // With 8 points and 6 rows this is 49. Index 48 falls into a seventh ring at radius 10 - 6
        // × 1.5 = 1, so one extra point is created there.
        totWebPoints = (webCirclePoints * webRows) + 1;

        radDecrement = rad * 0.15f;

        makeSpiderwebPoints();
        attachJoints();
    }

    // Update is called once per frame
    void Update ()
    {
        drawSpiderweb();
    }

    void makeSpiderwebPoints()
    {
        points = new List<GameObject>();
        path = new Vector3[totWebPoints];
        Vector3 center = transform.position;  // center of circle
        Vector3 circle = Vector3.zero;

        int count = 0;

        for (int i = 0; i < totWebPoints; i++ )
        {
            // count is the ring that index i belongs to. For example, i = 10 with 8 points per
            // ring is in ring 1, at radius rad - radDecrement.
            if (i >= webCirclePoints * count && i < webCirclePoints * (count + 1))
            {
                circle = makeCircle(center, rad - (radDecrement*count), i);
                GameObject point = new GameObject("point_" + i);
                point.transform.position = circle;
                LineRenderer lr = point.AddComponent<LineRenderer>();
                lr.SetColors (c1, c2);
                lr.SetWidth(0.1f, 0.1f);

                point.transform.parent = this.transform;
                points.Add(point);
                path[i] = circle;
            }
            
            // Moves to the next ring after each ring's last index, i.e. after i = 7, 15, 23 and so
            // on with 8 points.
            if (i == webCirclePoints * (count + 1) - 1) count++;
        }
        
    }

    // Draw lines between all iploints, all lines at once
    void drawSpiderweb()
    {

        // Radiating lines
        for (int i = 0; i < points.Count - 1; i++)
        {

            LineRenderer lineRender = points[i].GetComponent<LineRenderer>();

            // The last point of a ring links back to its ring's first point instead of to the next
            // ring. For example, i = 7 links to 0 and i = 15 links to 8.
            if ((i + 1) % webCirclePoints == 0)  
                { 
                    lineRender.SetVertexCount(2);
                    Debug.DrawLine(points[i].transform.position, points[i + 1 - webCirclePoints].transform.position, Color.green);
                    
                    lineRender.SetPosition(1, points[i].transform.position);
                    lineRender.SetPosition(0, points[i + 1 - webCirclePoints].transform.position);
                }
            else
                {
                    lineRender.SetVertexCount(2);
                    Debug.DrawLine(points[i].transform.position, points[i + 1].transform.position, Color.green);

                    lineRender.SetPosition(1, points[i].transform.position);
                    lineRender.SetPosition(0, points[i + 1].transform.position);
                }
            // Cross lines
            

                if (i < points.Count - 1 - webCirclePoints)
                {
                    // Three vertices make the path: ring neighbour, this point, then the point at
                    // i + webCirclePoints on the next, smaller ring.
                    lineRender.SetVertexCount(3);
                    Debug.DrawLine(points[i].transform.position, points[i + webCirclePoints].transform.position, Color.red);

                    lineRender.SetPosition(2, points[i + webCirclePoints].transform.position);
                }

        }


    }

    void OnDrawGizmos()
    {
    }
    
    
    // Draw a circle from a center, with a specific radius and number of points. Point chosen via position
    Vector3 makeCircle(Vector3 center, float radius, int position)
    {

        // Integer division gives 45 degrees per step with 8 points, less 1, so position 2 gives
        // 89. Position 10 gives 449, which sin and cos treat the same as 89, so the rings line up.
        // If webCirclePoints does not divide 360, the step is truncated; for example, 7 gives 51.
        int angle = (position * (360 / webCirclePoints)) - 1;

        Vector3 point;
        // Using sin for x and cos for y puts angle 0 at the top, with angles increasing clockwise.
        point.x = center.x + radius * Mathf.Sin(angle * Mathf.Deg2Rad);
        point.y = center.y + radius * Mathf.Cos(angle * Mathf.Deg2Rad);
        point.z = center.z;

        return point;
    }
    

    void attachJoints()
    {
        // Each hinge joins point i to point i + 1 in index order, so the chain runs across ring
        // boundaries.
        for(int i = 0; i < points.Count - 1; i++) {

            points[i].AddComponent<Rigidbody>();
            points[i].rigidbody.useGravity = false;
            points[i].rigidbody.isKinematic = true;
            SphereCollider sC = points[i].AddComponent<SphereCollider>();
            sC.radius = 0.5f;
            sC.center = Vector3.zero;

            points[i].rigidbody.collider.isTrigger = true;

            HingeJoint hJ = points[i].AddComponent<HingeJoint>();
            hJ.connectedBody = points[i+1].rigidbody;
            
        }


    }

}
