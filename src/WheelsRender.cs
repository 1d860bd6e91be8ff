/*
 * Each frame moves and spins a visual wheel to follow the WheelCollider registered under this
 * object's name plus "Col". A downward raycast from the collider measures the distance to the
 * ground. The parent is lowered from its first recorded local position by that distance minus the
 * radius, or by the full suspension distance when nothing is hit. The spin angle accumulates from
 * the collider's rpm.
 */
using UnityEngine;

public class WheelsRender : MonoBehaviour {
	
	private WheelCollider col;
	public float rotCoef = 1;
	public float movCoef = 1;
	
	public float radius = 0.03f;
	
	Context  ctx;
	string colname = string.Empty;
	int i;
	WheelHit hit;
	bool floorcontact;
	Vector3 lp;
	float suspensionDistance;
	Vector3 startPos= new Vector3(999,999,999);
	float wrot;	
	RaycastHit hit1;
	public float adjCoef = 0;
		
	void Start()
	{
		
		ctx = Context.getContext();
		
		colname = gameObject.name+"Col";
		
		rotCoef = 1;
		float k = 0;
		k = ctx.curItem.getParamNum(name+".rotCoef",0);
		if(k>GameItem.P_ERR)
		{
			rotCoef = k;
		}
		
		k = ctx.curItem.getParamNum(name+".movCoef",0);
		if(k>GameItem.P_ERR)
		{
			movCoef = k;
		}
		
		k = ctx.curItem.getParamNum(name+".adjCoef",0);
		if(k>GameItem.P_ERR)
		{
			adjCoef = k;
		}
		
	}
	
	// Update is called once per frame
	void Update () {

		i++;
		if(ctx==null)
		{
			return;
		}
		if(ctx.ctl==null)
		{
			return;
		}
		if(ctx.mctx==null)
		{
			return;
		}
		

		
		col =(WheelCollider)ctx.mctx.wheels[colname];
		
		if(col==null)
		{
			return;
		}
		
		
		// A y of 999 marks that the rest position is not captured yet. It is captured only once,
		// on the first frame that finds the collider.
		if(startPos.y==999)
		{
			startPos = transform.parent.localPosition;
		}
		
		
		
		
		float v = 0;
		float zL = 0;
		
		
		
		if (Physics.Raycast(col.transform.position, -col.transform.up, out hit1, col.suspensionDistance + col.radius))
		{
			floorcontact = true;
			v = (hit1.point-col.transform.position).magnitude- col.radius;
			zL = (hit1.point-col.transform.position).magnitude;
		}
		else
		{
			floorcontact = false;
			v = col.suspensionDistance; 
			zL = col.suspensionDistance;
		}
		
		lp = startPos;
		lp.y = lp.y - v + adjCoef;
		

		transform.parent.localPosition = lp;
		

		// Multiplying rpm by 360/60 converts it to degrees per second. For example, 60 rpm turns
		// 360 degrees each second, and Repeat keeps the angle within 0..360.
		wrot = Mathf.Repeat(wrot+Time.deltaTime*col.rpm*rotCoef*360.0f/60.0f, 360f);
		transform.localRotation = Quaternion.Euler(0f, col.steerAngle, wrot);

	}
}
