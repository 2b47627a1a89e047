/*
 * Lets a UI element be panned and zoomed. Each frame Update passes touch input to setPhone or,
 * when isUnity is set, mouse-wheel input to setUnity. One finger drags the element and two fingers
 * pinch its scale. The position is clamped to bounds that grow with the current scale.
 */
using UnityEngine;

public class ChangeBigandSmall : MonoBehaviour
{
	/// <summary>
	/// Both touches are saved when the second finger lands and again on every pinch frame, so each
	/// frame's scale change is measured from the previous frame.
	/// </summary>
	private Touch oldTouch1;//第一只手指的坐标  
	private Touch oldTouch2;//第二只手指的坐标  

	private bool isUnity = false;

	void Start ()
	{
	}

	void Update ()
	{
		if (isUnity) {
			setUnity ();
		} else {
			setPhone ();
		}
	}

	public void setPhone ()
	{
		if (Input.touchCount <= 0) {
			return;
		}
		Vector3 pos = transform.localPosition;


		if (Input.touchCount == 1) {
			//拿到触摸点  
			Touch touch = Input.GetTouch (0);  
			//进行位置的修改
			Vector2 deltaPos = touch.deltaPosition; 
			pos = transform.localPosition + new Vector3 (deltaPos.x, deltaPos.y, 0);
		}
		float scale = transform.localScale.x;
		// Clamping runs on every touch frame, even during a pinch, and uses the scale from before
		// this frame's pinch. With a sizeDelta of 1440 x 2560 at scale 1, x stays within ±360 and
		// y within -840..640, which gives the bottom 200 extra.
		double xMax = this.GetComponent<RectTransform> ().sizeDelta.x * scale * 0.5 - 360;
		double yMax = this.GetComponent<RectTransform> ().sizeDelta.y * scale * 0.5 - 640;


		if (pos.x > xMax) {
			pos.x = (float)xMax;
		}
		if (pos.x < xMax * -1) {
			pos.x = (float)xMax * -1;
		}
		if (pos.y > yMax) {
			pos.y = (float)yMax;
		}
		if (pos.y < yMax * -1 - 200) {
			pos.y = (float)yMax * -1 - 200;
		}
		transform.localPosition = pos;
		//多点触屏  
		if (Input.touchCount > 1) {
			//拿到触摸点  
			Touch touch0 = Input.GetTouch (0);  
			Touch touch1 = Input.GetTouch (1);  
			
			
			if (touch1.phase == TouchPhase.Began) {
				oldTouch2 = touch1;
				oldTouch1 = touch0;
				return;
			}
			
			//计算旧得两点间的距离  
			var lenO = Vector2.Distance (oldTouch1.position, oldTouch2.position);  
			//计算新的两点间的距离  
			var lenN = Vector2.Distance (touch0.position, touch1.position);  
			//计算缩放比例  
			var scale1 = lenN - lenO;  
			// The change in finger distance divided by 100 is added to every axis. For example,
			// fingers moving from 300 to 350 px apart add 0.5.
			var scale2 = scale1 / 100;   
			Vector3 scale3 = transform.localScale;  
			Vector3 scale4 = new Vector3 (scale3.x + scale2, scale3.y + scale2, scale3.z + scale2);          
			oldTouch1 = touch0;  
			oldTouch2 = touch1;  
			// Scale is held between 0.5 and 2, but only when all three axes cross a limit
			// together.
			if (scale4.x < 0.5 && scale4.y < 0.5 && scale4.z < 0.5) {
				transform.localScale = new Vector3 (0.5f, 0.5f, 0.5f);
				return;
			}
			if (scale4.x > 2 && scale4.y > 2 && scale4.z > 2) {
				transform.localScale = new Vector3 (2f, 2f, 2f);
				return;
			}
			transform.localScale = scale4;
		}
	}

	public void setUnity ()
	{
		float sb = Input.GetAxis ("Mouse ScrollWheel");
		if (sb == 0) {
			return;
		}
		Vector3 scale1 = transform.localScale;  
		Vector3 scale2 = new Vector3 (scale1.x + sb, scale1.y + sb, scale1.z + sb);
		// Wheel input is added unscaled, with a floor of 0.33 and no upper limit.
		if (scale2.x > 0.33f && scale2.y > 0.33f && scale2.z > 0.33f) {
			transform.localScale = scale2;
		} else {
			transform.localScale = new Vector3 (0.33f, 0.33f, 0.33f);
		}
	}
}
