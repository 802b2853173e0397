/*
 * Finds where the line of castRay meets the plane through planeCenterRay's origin with its
 * direction as normal, by dividing the origin's signed plane distance by the direction's normal
 * component.
 */
using UnityEngine;

internal class MathHelpers {
	
	public static Vector3 RayPlaneIntersection(Ray castRay, Ray planeCenterRay) {
	
		Vector3 planeNormal = planeCenterRay.direction.normalized;
		float dn = Vector3.Dot(castRay.origin - planeCenterRay.origin, planeCenterRay.direction.normalized);
 
		float vn = Vector3.Dot(-castRay.direction.normalized,planeNormal);
 
		float t =  dn / vn;
 
		Vector3 intersection = castRay.origin + castRay.direction.normalized * t;
		
		return intersection;
	}
}
