/*
 * Interpolates between two points over time, with the duration given directly or derived from a
 * speed; Move must be called for DoneMoving to see the latest position.
 */
using UnityEngine;

public class LinearMover {
	
	private MoveType moveType;
	
	public Vector3 startPos;
	public Vector3 endPos;
	
	private float startTime;
	private float moveTime;
	
	private Vector3 lastPos;
	
	public LinearMover (Vector3 startPosIn, Vector3 endPosIn, float moveTimeOrSpeedIn, MoveType moveTypeIn, float startTimeIn) {

		startPos = startPosIn;
		endPos = endPosIn;

		startTime = startTimeIn;
		moveType = moveTypeIn;
		moveTime = moveTimeOrSpeedIn;
		
		if((moveTypeIn == MoveType.LINEARSPEED) || (moveTypeIn == MoveType.SMOOTHSPEED)
			|| (moveTypeIn == MoveType.FIREWORKSPEED)) {
			float moveDistance = (endPos-startPos).magnitude;
			// Speed types turn speed into a duration, so 10 units at speed 5 gives 2 seconds; the
			// 0.0001 floor keeps a zero-length move from dividing by zero in getMovePercent.
			moveTime = moveDistance/moveTimeOrSpeedIn;
			
			if(moveTypeIn == MoveType.LINEARSPEED) {
				moveType = MoveType.LINEAR;
			}
			else if(moveTypeIn == MoveType.SMOOTHSPEED) {
				moveType = MoveType.SMOOTHSTEP;
			}
			
			if(Mathf.Abs(moveTime) < 0.0001f) {
				moveTime = 0.0001f;
			}
		}
	}
	
	public float getMovePercent(float currentTime) {
		float moveRatio = Mathf.Clamp01((currentTime-startTime)/moveTime);
		
		float moveRatioSmooth = moveRatio;
		if(moveType == MoveType.SMOOTHSTEP){
			moveRatioSmooth = Mathf.SmoothStep(0, 1, moveRatio);
		}
		if(moveType == MoveType.FIREWORKSPEED){
			// Log curve that rises fast at first; since Vector3.Lerp clamps its factor, the
			// position reaches endPos once this value hits 1, near 40% of moveTime.
			moveRatioSmooth = Mathf.Log(1+moveRatioSmooth*10/(Mathf.Log(10)));
		}
		
		return moveRatioSmooth;
	}
	
	public Vector3 Move (float currentTime) { 
		
		lastPos = RawLerpWithPct(getMovePercent(currentTime));
		return lastPos;
	}
	
	public Vector3 RawLerpWithPct(float pct) {
		return Vector3.Lerp(startPos, endPos, pct);
	}
	
	public bool DoneMoving(float currentTime) {
		
		// Needs the time to be over and the last Move result within 0.001 of endPos on each axis.
		return (currentTime > startTime+moveTime) && Mathf.Abs(lastPos.x-endPos.x) < 0.001 
			&& Mathf.Abs(lastPos.y-endPos.y) < 0.001 && Mathf.Abs(lastPos.z-endPos.z) < 0.001;
	}
}
