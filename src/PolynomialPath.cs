/*
 * Moves along a smooth curve through control points by Lagrange interpolation; each point gets an
 * evenly spaced parameter from 0 to 1, CurveFlyToTarget builds a three-point arc from start
 * through a randomly deflected midpoint to the target, and AnimateAlongPath maps scaled game time
 * since startTime onto that parameter.
 */
using UnityEngine;
using System.Collections;

public class PolynomialPath {
	
	// Array to store (x, y, z, t) vectors
	// Where t represents the time at which the particle
	// should be at x,y,z.
	private ArrayList points;
	private float startTime;
	private float moveTime;
	
	private DirectorScript director;
	
	public PolynomialPath (Vector3[] pointsIn, float moveTimeIn, float startTimeIn) {
		
		director = GameObject.Find("Director").GetComponent<DirectorScript>();
	
		points = new ArrayList();
		
		for(int i=0; i<pointsIn.Length; i++) {
			Vector3 p = pointsIn[i];
			// Spacing is i/(n-1), so with three points the parameters are 0, 0.5 and 1.
			Vector4 pointToAdd = new Vector4(p.x, p.y, p.z, ((i)/(pointsIn.Length-1.0f)) );
			points.Add (pointToAdd);
	    }
		
		moveTime = moveTimeIn;
		
		startTime = startTimeIn;
	}
	
	public Vector3 GetEndPos () {
		return new Vector3(((Vector4)points[points.Count-1]).x, 
			((Vector4)points[points.Count-1]).y, ((Vector4)points[points.Count-1]).z);
	}
	
	public Vector3 Eval(float time)
    {

        // our new point
        Vector3 vOut = Vector3.zero;

        // loop through all the points
        for (int i = 0; i < points.Count; ++i)
        {
            // our polynomial items
            float numerator = 1;
            float denominator = 1;

            // do the calculations
            for (int j = 0; j < points.Count; ++j)
            {
                if (i != j)
                {
                    // Lagrange basis for point i: it is 1 at that point's parameter and 0 at every
                    // other point's, so at time 0.5 with three points the result is exactly the
                    // middle point.
                    numerator *= time - ((Vector4)points[j]).w;
                    denominator *= ((Vector4)points[i]).w - ((Vector4)points[j]).w;
                }
            }

            // add the summed up point to our results
            vOut += new Vector3(((Vector4)points[i]).x, ((Vector4)points[i]).y, ((Vector4)points[i]).z) * (numerator / denominator);
        }

        return vOut;
    }
	
	public static Vector3 fitPointWithinViewport(Vector3 point) {
		
		
		return Vector3.one;
	}
	
	public static PolynomialPath  CurveFlyToTarget(Vector3 targetIn, Vector3 startPosIn, 
		float MoveSpeedIn, float startTimeIn, Camera popcornCamera, bool onlyDeflectDown = false)
    {
		Vector3 flyVector = targetIn-startPosIn;
		
		// Deflection is up to a fifth of the distance to either side; onlyDeflectDown limits it to
		// between a fifth and a tenth on the negative side.
		float randDeflect = Random.Range(-flyVector.magnitude/5, flyVector.magnitude/5);
		
		if(onlyDeflectDown) {
			randDeflect = Random.Range(-flyVector.magnitude/5, -flyVector.magnitude/10);
		}
		
		// The midpoint is pushed sideways along the fly direction rotated 90 degrees about z.
		Vector3 pBetween = startPosIn+(flyVector*(1.0f/2.0f)) + 
			Quaternion.Euler(new Vector3(0, 0, 90.0f))*flyVector.normalized*randDeflect;
		
		pBetween = popcornCamera.WorldToViewportPoint(pBetween);
		
		// Clamping in viewport space keeps the middle control point inside the inner 80% of the
		// screen; z is untouched, so depth is unchanged on the way back to world space.
		pBetween.x = Mathf.Clamp(pBetween.x, 0.1f, 0.9f);
		pBetween.y = Mathf.Clamp(pBetween.y, 0.1f, 0.9f);
		
		fitPointWithinViewport(pBetween);
		
		pBetween = popcornCamera.ViewportToWorldPoint(pBetween);
		
        Vector3[] controlPoints = new Vector3[] {
            startPosIn,
			pBetween,
            targetIn};

        float moveTimeToUse = flyVector.magnitude/MoveSpeedIn;
        return new PolynomialPath(controlPoints, moveTimeToUse, startTimeIn);
    }
	
	public Vector3 AnimateAlongPath(out bool isDoneAnimating) {
		isDoneAnimating = false;
		float elapsedTime = director.pausePanelScript.GetTime() - startTime;
		if(elapsedTime >= 0) {
			if(elapsedTime < moveTime) {
				float t = elapsedTime/moveTime;
				// Squaring the ratio starts the motion slowly and speeds it up: at half the move
				// time the curve parameter is only 0.25.
				t = Mathf.Pow (t, 2);
				return Eval(t);
			}
			else {
				
				isDoneAnimating = true;
				return Eval(1);
			}
		}
		else {	
			// Before startTime the zero vector is returned, not the start position.
			return Vector3.zero;
		}
	}
}
