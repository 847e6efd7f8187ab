/*
 * On-screen joystick that listens to press, drag and release on a clickable image. A press glides
 * the knob to the touch point and fades it in. Dragging moves the knob within Radius of that point
 * and reports the offset through Moved and Angle. A release reports zero, glides the knob home and
 * fades it out. Each event stops running coroutines first so glides never overlap.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIJoystick : UnityEngine.MonoBehaviour {

	/// <summary>
	/// World-space anchor for each drag; the drag offset is measured from here.
	/// </summary>
	private Vector3 positionAtFirstClick = Vector3.zero;
	/// <summary>
	/// Captured lazily on first use, so the home position is wherever the knob sits at that moment.
	/// </summary>
	private Vector3? originalPosition;
	private RectTransform thisTransform;
	private Image thisImage;
	/// <summary>
	/// Cached on first use, so later changes to Radius move the clamp length but not this
	/// threshold.
	/// </summary>
	private float? radius2;

	public float Radius = 1.5f;
	public float IdleAlpha = 0.25f;
	public float ClickAlpha = 0.75f;
	public float SmoothMultiplier = 14;
	public bool ReportPosition;

	public Image ClickableImage;
	/// <summary>
	/// Starts as a no-op so it can be invoked without a null check.
	/// </summary>
	public Action<Vector3> Moved = vector3 => { };

	RectTransform ThisTransform {
		get {
			return thisTransform ?? (thisTransform = GetComponent<RectTransform>());
		}
	}

	Image ThisImage {
		get {
			return thisImage ?? (thisImage = GetComponent<Image>());
		}
	}

	Vector3 OriginalPosition {
		get {
			if (!originalPosition.HasValue) {
				originalPosition = ThisTransform.position;
			}
			return originalPosition.Value;
		}
	}

	float Radius2 {
		get {
			if (!radius2.HasValue) {
				radius2 = Radius*Radius;
			}
			return radius2.Value;
		}
	}

	/// <summary>
	/// Offset from the press point: its full value while inside the radius, and a unit vector once
	/// clamped.
	/// </summary>
	public Vector3 Angle { get; private set; }

	protected void Start() {
		var color = ThisImage.color;
		color.a = IdleAlpha;
		ThisImage.color = color;

		ClickableImage.AddListener(EventTriggerType.Drag, OnDrag);
		ClickableImage.AddListener(EventTriggerType.PointerDown, OnPress);
		ClickableImage.AddListener(EventTriggerType.PointerUp, OnRelease);
	}

	void OnDrag(PointerEventData pointerEventData) {
		// Stops a running press glide so the knob follows the finger right away.
		StopAllCoroutines();

		// On release may be set to false, but we can still drag it
		// and then press it again.
		if (isActiveAndEnabled) {
			TweakControl(pointerEventData.position);
		}
	}

	void OnPress(PointerEventData pointerEventData) {
		StopAllCoroutines();

		if (isActiveAndEnabled) {
			positionAtFirstClick = Camera.main.ScreenToWorldPoint(pointerEventData.position);
			positionAtFirstClick.z = OriginalPosition.z;

			StartCoroutine(SmoothMoveTo(SmoothMultiplier, positionAtFirstClick));
			StartCoroutine(SmoothFadeTo(SmoothMultiplier, ClickAlpha));
		}
	}


	void OnRelease(PointerEventData eventData) {
		StopAllCoroutines();

		// Zero is reported even when the component is disabled, so listeners never keep a stale
		// direction.
		Angle = Vector3.zero;
		Moved(Angle);

		if (isActiveAndEnabled) {
			// Half speed, so the return glide is slower than the press glide.
			StartCoroutine(SmoothMoveTo(SmoothMultiplier*0.5f, OriginalPosition));
			StartCoroutine(SmoothFadeTo(SmoothMultiplier*0.5f, IdleAlpha));
		}
	}


	IEnumerator SmoothMoveTo(float speed, Vector3 moveTo) {
		moveTo.z = OriginalPosition.z;

		while (Vector3.Distance(ThisTransform.position, moveTo) > 0.01f) {
			// Each frame covers a fraction speed*dt of the remaining gap; at 14 and 60 fps that is
			// about 23%.
			ThisTransform.position = Vector3.Lerp(ThisTransform.position, moveTo, speed*Time.smoothDeltaTime);
			yield return new WaitForEndOfFrame();
		}

		ThisTransform.position = moveTo;
	}

	IEnumerator SmoothFadeTo(float speed, float fadeTo) {
		var color = ThisImage.color;
		// Lerp stalls a float step short of the target, so the loop ends close to it and the
		// alpha is then set exactly.
		while (Mathf.Abs(color.a - fadeTo) > 0.01f) {
			color.a = Mathf.Lerp(color.a, fadeTo, speed * Time.smoothDeltaTime);
			ThisImage.color = color;
			yield return new WaitForEndOfFrame();
		}

		color.a = fadeTo;
		ThisImage.color = color;
	}

	protected void TweakControl(Vector2 touchPosition) {
		var worldPos = Camera.main.ScreenToWorldPoint(touchPosition);
		
		worldPos.z = OriginalPosition.z;

		var relativePosition = worldPos - positionAtFirstClick;

		// Compares squared lengths, so no square root is needed. With Radius 1.5 an offset of
		// (3,0) exceeds 2.25 and becomes (1,0), placing the knob 1.5 units out.
		if (relativePosition.sqrMagnitude > Radius2) {
			relativePosition.Normalize();
			ThisTransform.position = positionAtFirstClick + relativePosition*Radius;
		} else {
			ThisTransform.position = worldPos;
		}

		Angle = relativePosition;
		Moved(Angle);
	}

}
