/*
 * Makes this transform turn toward or follow a target transform each frame, in modes chosen by
 * inspector flags. Update runs at most one rotation mode, checked in this order: snap to look at
 * the target, copy the target's local rotation, or ease toward it within per-axis angle limits. It
 * also runs at most one position mode. GetTarget and ClearTarget set the target from outside. With
 * no target every mode does nothing, except the easing rotation modes, which can ease back to the
 * local rotation recorded in Awake.
 */
using UnityEngine;

public class ScrTransformConstrain : MonoBehaviour {
	
	private Transform tr;



	[System.Serializable]
	public struct Clamp{
		public bool isCalmp;
		public float min;
		public float max;
	}

[Header("Parameters")]
	public Transform target;
	public Transform root;

[Space(10)]
	public bool rotateConstrain;
	public bool lookAtRotation;
	public bool localRotation;
	public bool LerpRotation;
		public bool useRotationCurve;
		public AnimationCurve rotationCurve;
		public float rotateSpeed;

	
[Space(10)]
	public bool positionConstrain;
	public bool followTarget;
	public bool LerpPositoin;
		public bool usePositionCurve;
		public AnimationCurve positionCurve;
		public float velocitySpeed;
		public float minDistance;

[Header("Angle Constrain")]
	public bool resetForwardOnGetingTarget;
	public bool retunToZeroOnNoTarget;
	public float currnetAngleToTarget;
	public float currentAngle;
	public float MaxAngleX;
	public float MaxAngleY;
	public float MaxAngleZ;



[Header("Debug")]
	
	public Vector3 forward;
	public Quaternion lookQuat;
	public Quaternion targetQuat;

	public Vector3 targetEuler;
	public Vector3 defaultEuler;

	public Quaternion eulerLerp;
	public Quaternion clampMinToQuad;
	public Quaternion clampMaxToQuad;
	
	public Vector3 eulerAnglesToTarget;
	public Vector3 customeAnglesToTarget;

	public Clamp AngleClampX;
	public Clamp AngleClampY;
	public Clamp AngleClampZ;

	public float forwardAngleToWorld;

	public float rX;
	public float rY;
	public float rZ;
	public float rW;
	public bool setY;
	public bool setRotToDefault;
	private float time;

	void Awake() {
		tr = transform;
		// This starting local rotation is the rest pose that the easing modes return to when the
		// target is lost.
		defaultEuler = tr.localRotation.eulerAngles;
	}

	void Update() {

		if(rotateConstrain) {
			if(lookAtRotation) {
				LookAt();
			} else if(localRotation) {
				LocalRotation();
			} else if(LerpRotation) {
				if (useRotationCurve) {
					RotationConstrainCurve();
				} else {
					RotationConstrain();
				}
			}
		}

		if(positionConstrain){
			if(followTarget)
				FollowTarget();
			else if(LerpPositoin)
				LerpPosition();
		}

	}

	void RotationConstrain() {
		if(target) {


			// The reference direction is captured once, from the root's forward when a target is
			// first seen, and kept until it is reset to zero.
			if(forward == Vector3.zero) {
				forward = tr.root.forward;
			}

			// Clearing the flag lets the next loss of target ease back to the default rotation
			// again.
			setRotToDefault = false;

		} else if(!target) {
			if(resetForwardOnGetingTarget) {
				forward = Vector3.zero;
			}

			if (retunToZeroOnNoTarget) {
				eulerLerp = Quaternion.Euler (defaultEuler);
				// The return stops within 0.1 degrees of the default; setRotToDefault then stays
				// set, so no further easing runs until a target appears.
				if (Quaternion.Angle(tr.localRotation, eulerLerp) > .1f &&
				    !setRotToDefault) {
					tr.localRotation = Quaternion.Lerp (tr.localRotation, eulerLerp, rotateSpeed * Time.deltaTime);
				} else {
					setRotToDefault = true;
				}

			}
			return;
		}

		lookQuat = Quaternion.LookRotation(target.position - tr.position);
		eulerAnglesToTarget = lookQuat.eulerAngles;
		customeAnglesToTarget = tr.root.rotation.eulerAngles;

		// On a root object the reference is the stored forward; on a child it is root's forward if
		// root is assigned, otherwise this transform's forward.
		if (tr.root == tr) {
			currnetAngleToTarget = Vector3.Angle (forward, target.position - tr.position);
		} else {
			if (!root) {
				currnetAngleToTarget = Vector3.Angle (tr.forward, target.position - tr.position);
			} else {
				currnetAngleToTarget = Vector3.Angle (root.forward, target.position - tr.position);
			}
		}


		currentAngle = Vector3.Angle(tr.forward, forward);

		// Each axis turns toward the target only while the target is within that axis's limit;
		// otherwise it keeps its current world angle. For example, with the target 45 degrees off,
		// a Y limit of 60 lets yaw follow while an axis limited to 30 stays put.
		if(currnetAngleToTarget <= MaxAngleX) {
			rX = eulerAnglesToTarget.x;
		} else {
			rX = tr.rotation.eulerAngles.x;
		}

		if(currnetAngleToTarget <= MaxAngleY) {
			rY = eulerAnglesToTarget.y;
		} else {
			rY = tr.rotation.eulerAngles.y;
		}

		if(currnetAngleToTarget <= MaxAngleZ) {
			rZ = eulerAnglesToTarget.z;
		} else {
			rZ = tr.rotation.eulerAngles.z;
		}

		targetEuler = new Vector3(rX, rY, rZ);
		eulerLerp = Quaternion.Euler(targetEuler);
		// Lerp by rotateSpeed times deltaTime covers a fixed share of the remaining angle each
		// frame, so the turn slows near the target; a factor of 1 or more snaps.
		tr.rotation = Quaternion.Lerp(tr.rotation, eulerLerp, rotateSpeed * Time.deltaTime);
	}

	void RotationConstrainCurve() {
		if(target) {
			if(forward == Vector3.zero) {
				forward = tr.forward;
			}
		} else if(!target) {
			if(resetForwardOnGetingTarget) {
				forward = Vector3.zero;
			}
			if (retunToZeroOnNoTarget) {
				eulerLerp = Quaternion.Euler (defaultEuler);
				// With no target, time still holds the value from the last frame that had one, so
				// the speed of return depends on the angle reached then.
				tr.localRotation = Quaternion.Lerp (tr.localRotation, eulerLerp, rotationCurve.Evaluate (time));
			}

			return;
		}

		lookQuat = Quaternion.LookRotation(target.position - tr.position);
		eulerAnglesToTarget = lookQuat.eulerAngles;

		currnetAngleToTarget = Vector3.Angle(forward, target.position - tr.position);
		currentAngle = Vector3.Angle(tr.forward, forward);


		// time grows with how far the transform has turned from the reference forward; for example
		// 30 degrees, MaxAngleY 60 and rotateSpeed 2 give 1. The curve value at that time is the
		// lerp factor below.
		time = currentAngle / MaxAngleY * rotateSpeed;  

		// Unlike RotationConstrain, an axis outside its limit keeps its previous rX, rY or rZ, not
		// the current rotation.
		if(currnetAngleToTarget <= MaxAngleX) {
			rX = eulerAnglesToTarget.x;
		}

		if(currnetAngleToTarget <= MaxAngleY) {
			rY = eulerAnglesToTarget.y;
		}

		if(currnetAngleToTarget <= MaxAngleZ) {
			rZ = eulerAnglesToTarget.z;
		}

		targetEuler = new Vector3(rX, rY, rZ);
		eulerLerp = Quaternion.Euler(targetEuler);

		print (rotationCurve.Evaluate(time));


		tr.rotation = Quaternion.Lerp(tr.rotation, eulerLerp, rotationCurve.Evaluate(time));
	}

	public void LookAt() {
		if(!target)
			return;

		tr.rotation = Quaternion.LookRotation(target.position - tr.position);
	}

	public void LocalRotation() {
		if(!target)
			return;

		tr.localRotation = target.localRotation;
	}

	void AxisCalculate() {
		// half is the midpoint of the Y clamp range. When the target leaves the range, rY snaps
		// once to the bound on its side of the midpoint; with a range of 20 to 80, an rY of 70
		// snaps to 80. setY holds it there until the target returns inside.
		float half = (AngleClampY.min + AngleClampY.max) / 2;

		if (eulerAnglesToTarget.y < AngleClampY.max &&
			eulerAnglesToTarget.y > AngleClampY.min) {
			rY = eulerAnglesToTarget.y;
			setY = false;
		} else {
			if(!setY) {
				if (rY > half) {
					rY = AngleClampY.max;
					setY = true;
				} else if (rY < half) {
					rY = AngleClampY.min;
					setY = true;
				}
			}


		}

	}

	void FollowTarget() {
		if(!target)
			return;

		// Places this transform minDistance behind the target along its own forward axis, leaving
		// its rotation unchanged.
		tr.position = target.position + (-tr.forward * minDistance);
	}

	void LerpPosition() {
		if(!target)
			return;

		tr.position = Vector3.Lerp(tr.position, target.position, velocitySpeed * Time.deltaTime);
		// It moves part of the way to the target, then backs off along forward by the same factor
		// times minDistance, so it settles minDistance behind the target.
		tr.position -= (tr.forward * minDistance) * velocitySpeed * Time.deltaTime;
	}

	public void GetTarget(Transform target) {
		this.target = target;
	}

	public void ClearTarget() {
		this.target = null;
	}
}
