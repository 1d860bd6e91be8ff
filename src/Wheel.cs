/*
 * Sets up a WheelCollider from per-wheel parameters in the current GameItem, with lookups keyed by
 * this object's name, and registers it in the model's wheel table under that name. Each physics
 * step it then applies steering from a control channel, suspension and friction settings, and a
 * damper and brake torque that change with the body's speed. Start fills ctx and col, which
 * FixedUpdate requires before doing anything.
 */
using UnityEngine;

public class Wheel : MonoBehaviour {

	public int reverse=0;
	public float maxAngle=0;
	
	Context  ctx;
	
	WheelFrictionCurve ffc; // Forward Friction
	WheelFrictionCurve sfc; // side Lateral Friction

	
	private float f=0;
	WheelCollider col;	
	private int i;
	
	// wheel tuning
	private float steerAngle;
	
	public float damper = 0f;
	JointSpring js;
	public float spring = 60;
	public float targetPosition = 0.04F;
	public float travel = 0.1f;
	
	public int channel = 4;
	

	
	public float radius = 0.03f;
	
	public float loBrake = 0.002f;
	public float hiBrake = 0.006f;
	
	void Start()
	{
		 ctx = Context.getContext();
		col = (WheelCollider)gameObject.GetComponent(typeof(WheelCollider));
		ctx.mctx.wheels[gameObject.name] = col;

		setParams(ctx.curItem);

	}
	
	/// <summary>
	/// Each value is overwritten only when getParamNum returns more than GameItem.P_ERR; otherwise
	/// the default assigned just before stays. Entries 0–4 under the bare wheel name set the
	/// forward friction curve, and entries 5–9 set the sideways curve.
	/// </summary>
	public void setParams(GameItem gi)
	{
		if(gi==null)
		{
			return;
		}
		
		
		
		
		
		float  k = 0;
		
		string name = gameObject.name;
	
		
		maxAngle = 0;
		k = gi.getParamNum(name+".maxAngle",0);
		if(k>GameItem.P_ERR)
		{
			maxAngle = k;
		}
		
		ffc = new WheelFrictionCurve();

		ffc.extremumSlip = 1;
		ffc.extremumValue = 20000;
		ffc.asymptoteSlip = 2;
		ffc.asymptoteValue = 10000;
		ffc.stiffness =  1;
		
		
		
		sfc = new WheelFrictionCurve();

		sfc.extremumSlip = 1;
		sfc.extremumValue = 20000;
		sfc.asymptoteSlip = 2;
		sfc.asymptoteValue = 10000;
		sfc.stiffness =  1;
	
		k = ctx.curItem.getParamNum(name,0);
		if(k>GameItem.P_ERR)
		{
			ffc.extremumSlip = k;
		}
		
		k = ctx.curItem.getParamNum(name ,1);
		if(k>GameItem.P_ERR)
		{
			ffc.extremumValue = k;
		}
		
		k = ctx.curItem.getParamNum(name,2);
		if(k>GameItem.P_ERR)
		{
			ffc.asymptoteSlip = k;
		}
		
		k = ctx.curItem.getParamNum(name,3);
		if(k>GameItem.P_ERR)
		{
			ffc.asymptoteValue = k;
		}
		
		k = ctx.curItem.getParamNum(name,4);
		if(k>GameItem.P_ERR)
		{
			ffc.stiffness = k;
		}
		
		
		Debug.Log("getFC "+name+" "+ffc.extremumSlip+" "+ ffc.extremumValue+" "+ffc.asymptoteSlip+" "+ffc.asymptoteValue+" "+ffc.stiffness);
		
		
		
		k = ctx.curItem.getParamNum(name,5);
		if(k>GameItem.P_ERR)
		{
			sfc.extremumSlip = k;
		}
		
		k = ctx.curItem.getParamNum(name,6);
		if(k>GameItem.P_ERR)
		{
			sfc.extremumValue = k;
		}
		
		k = ctx.curItem.getParamNum(name,7);
		if(k>GameItem.P_ERR)
		{
			sfc.asymptoteSlip = k;
		}
		
		k = ctx.curItem.getParamNum(name,8);
		if(k>GameItem.P_ERR)
		{
			sfc.asymptoteValue = k;
		}
		
		k = ctx.curItem.getParamNum(name,9);
		if(k>GameItem.P_ERR)
		{
			sfc.stiffness = k;
		}
		
		Debug.Log("getFC "+name+" "+sfc.extremumSlip+" "+ sfc.extremumValue+" "+sfc.asymptoteSlip+" "+sfc.asymptoteValue+" "+sfc.stiffness);
	
		js = new JointSpring();
		js.damper = 1000F;
		js.spring = 60;
		js.targetPosition = 0.04F;
		
		k = gi.getParamNum(name+".damper",0);
		if(k>GameItem.P_ERR)
		{
			damper = k;
		}
		
		
		k = gi.getParamNum(name+".spring",1);
		if(k>GameItem.P_ERR)
		{
			js.spring = k;
		}
		k = gi.getParamNum(name+".targetPosition",0);
		if(k>GameItem.P_ERR)
		{
			js.targetPosition = k;
		}
		travel = 0.1f;
		k = gi.getParamNum(name+".travel",0);
		if(k>GameItem.P_ERR)
		{
			travel = k;
		}
		
		channel = 4;
		k = gi.getParamNum(name+".channel",0);
		if(k>GameItem.P_ERR)
		{
			channel = (int)k;
		}
		
		reverse = 0;
		k = gi.getParamNum(name+".reverse",0);
		if(k>GameItem.P_ERR)
		{
			reverse  = (int)k;
		}
		
		radius = 0.03f;
		k = gi.getParamNum(name+".radius",0);
		if(k>GameItem.P_ERR)
		{
			radius = k;
		}
		
		loBrake = 0.002f;
		k = gi.getParamNum(name+".loBrake",0);
		if(k>GameItem.P_ERR)
		{
			loBrake = k;
		}
		
		hiBrake = 0.006f;
		k = gi.getParamNum(name+".hiBrake",0);
		if(k>GameItem.P_ERR)
		{
			hiBrake = k;
		}
		
		Debug.Log(name+" spring "+js.spring+" "+js.targetPosition+" "+js.damper);
		Debug.Log(name+" travel="+travel+" ch="+channel+" r="+radius+" damper="+damper+" rad="+radius);
		
	}

	void FixedUpdate () 
	{
		
		Vector3 velocity;
		
		
		
		if(col==null)
		{
			return;
		}
		if(ctx==null)
		{
			return;
		}
		if(ctx.ctl==null)
		{
			return;
		}
		ctx.mctx.wheels[gameObject.name] = col;
		
		i++;
		
		f = ctx.ctl.getAxis(channel);
		
		if(reverse ==1)
		{
			f = -f;
		}
		// maxAngle scales the channel's axis, so an axis value of 0.5 with a maxAngle of 30 steers
		// 15 degrees. A reverse value of 1 flips the direction first.
		steerAngle = f*maxAngle;
		
		col.steerAngle = steerAngle;
		
		col.radius = radius;
		col.suspensionDistance = travel;
		col.motorTorque = 0;
		col.enabled = true;
		col.sidewaysFriction = sfc;
		col.forwardFriction = ffc;
		col.suspensionSpring = js;
		// JointSpring is a struct, so col.suspensionSpring holds a copy. The damper values written
		// to js from here on take effect at the next step's assignment.
		js.damper = damper;
		
		
		velocity = ctx.mctx.body.velocity;
		velocity.y = 0;
		
		float lev = 0.5F;
		float v = velocity.magnitude;
		
		
	
		if(v<0.3F)
		{
			// A tiny motor torque is applied only below 0.3 m/s and while axis 3 is above zero.
			if(ctx.ctl.getAxis(3)>-0F)
			{
				col.motorTorque = 0.01f;
			}
			else
			{
				col.motorTorque = 0;
			}
		}
		else
		{
			col.motorTorque = 0;
		}
		

		if(v>lev)
		{
			v = lev;
		}
		// With axis 3 above -0.5 the damper is the configured value. Otherwise it blends from 100
		// at rest to the configured value at 0.5 m/s horizontal speed. Example: 0.25 m/s with
		// damper 0 gives 50. Below 0.05 m/s the damper is 1000.
		if(ctx.ctl.getAxis(3)>-0.5F)
		{
			v = lev;
		}
		
		js.damper = 100*(1-v/lev) + damper*v/lev;
		if(v<0.05F)
		{
			js.damper = 1000;
		}
		float lev1 = 5;
		v = velocity.magnitude;
		
		if(v>lev1)
		{
			v = lev1;
		}
	
		// Brake torque blends linearly from loBrake at rest to hiBrake at 5 m/s and above.
		// Example: with the defaults, 2.5 m/s gives 0.004.
		col.brakeTorque = loBrake*(1-v/lev1) + hiBrake*v/lev1;
		
	}		
	}
