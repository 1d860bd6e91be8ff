/*
 * Flies a rigidbody helicopter each physics step from controller axes and tells other scripts its
 * speeds and crash state through the shared Context. Start caches the rotor transforms, resets the
 * inertia settings and loads tuning values through setParams. FixedUpdate then works out velocity
 * from the change in position, applies drag, and keeps two direction vectors across frames,
 * mainDir for the cyclic and tailDir for the tail. From these and the collective it gets a thrust
 * force and roll, pitch and yaw torques, then spins the rotor meshes and fades them. Update only
 * sets ctx.fire, and the next FixedUpdate reads it and launches a rocket. OnCollisionStay sets
 * ctx.crashFlag, which stops the forces and mutes the audio.
 */
using UnityEngine;
using System;

public class HeliController : MonoBehaviour
{
    //physical parameters
	private Context ctx;
    private Controller ctl;
    private GameObject heliObj; 
	private Rigidbody heliBody;
	private Vector3 heliPos;
	public float cyclicCoef=1.0f;
    public float tailCoef = 6.0f;
    public float thrustCoef = 2.0f;

	public float pitchCoefAudio = 1.0f;
	public float pitchCoefThrust = 2.1f;
	public float pitchThrustSpd = 10f;
	
	private float pTemp1=1.0f;
	private float pTemp2=1.0f;
	public float cyclicMix = 0.2f;
	
	public float transLiftCoef=2.2f;
	public float transLiftSpeed=5.0f;
	public float flybarTiltAngle=30f;
	
	public float coningCoef = 1.0f;
	
	public float cyclicDampCoef=10.0f;
	public float tailDampCoef = 6.0f;
	
    //variables
	private Vector3 oldPos=new Vector3(999,0,0);
	private Vector3 speedVect;
	private Vector3 vForce;
	private Vector3 fForce;
	private Vector3 hForce;
	private Vector3 rForce;
	private Vector3 movedUp=new Vector3(0,-1,0);
	private Vector3 mainDir=new Vector3(0,1,0);
	private Vector3 tailDir=new Vector3(1,0,0);
	/// <summary>
	/// Local reference axes: the rotor disc rests along local up and the tail rotor along local x,
	/// and both tilt limits are measured from these.
	/// </summary>
	private Vector3 mainDirParam=new Vector3(0,1,0);
	private Vector3 tailDirParam=new Vector3(1,0,0);
	
	private Vector3 speedVectHor=new Vector3(0,0,0);

	private Transform transMainRot1,transMainRot2,transTailRot1;
	private Transform rotorBlades1,rotorDisk1,rotorHead1,tailDisk1,tailBlades1;
	private Transform rotorBlades2,rotorDisk2,rotorHead2,tailDisk2,tailBlades2;

	public float fixedPithFlag;
	
	//===================================================================================
	private float mix;
	private float speed;
	private float transLift;
	private float thrust;
	private float rot;
	public GameObject rocket;
	private int k;
	private Vector3 worldSpeedVect;
	
	private float airSpeed;
	private float groundSpeed;
	private Vector3 worldDragVect;
	private Vector3 worldDragPos=new Vector3(0,0,0);
	private Vector3 localDragPos=new Vector3(0,0,0);
	private float dragCoef = 1.0f;
	//===================================================================================
    //default initializator:
    void Start()
    {
		// The Context values set here are read by other scripts, and crashFlag starts at 0 so the
		// forces in FixedUpdate run.
		ctx=Context.getContext();
		ctx.modelObject = this.gameObject;
		ctx.mobj=this.transform.GetChild(0).gameObject;
		ctl=ctx.ctl;
		ctx.crashFlag=0;
		heliObj = this.gameObject;
        heliBody = heliObj.GetComponent<Rigidbody>();
        
        transMainRot1=this.transform.Find("body/Rotor1A/Rotor1B");
        transMainRot2=this.transform.Find("body/Rotor2A/Rotor2B");
        transTailRot1=this.transform.Find("body/Rotor3A/Rotor3B");

		// Each rotor part is looked up only if the field is still null, and parts missing from the
		// model stay null and are skipped by the null checks in FixedUpdate.
		if(rotorBlades1==null){
			rotorBlades1=this.transform.Find("body/rotorBlades_mov/rotorBlades_rot");
		}
		if(rotorHead1==null){
			rotorHead1=this.transform.Find("body/rotorHead_mov/rotorHead_rot");
		}
		if(rotorDisk1==null){
			rotorDisk1=this.transform.Find("body/rotorDisk_mov/rotorDisk_rot");
		}
		if(tailBlades1==null){
			tailBlades1=this.transform.Find("body/tailBlades_mov/tailBlades_rot");
		}
		if(tailDisk1==null){
			tailDisk1=this.transform.Find("body/tailDisk_mov/tailDisk_rot");
		}

		if(rotorBlades2==null){
			rotorBlades2=this.transform.Find("body/rotorBlades1_mov/rotorBlades1_rot");
		}
		if(rotorHead2==null){
			rotorHead2=this.transform.Find("body/rotorHead1_mov/rotorHead1_rot");
		}
		if(rotorDisk2==null){
			rotorDisk2=this.transform.Find("body/rotorDisk1_mov/rotorDisk1_rot");
		}
		if(tailBlades2==null){
			tailBlades2=this.transform.Find("body/tailBlades1_mov/tailBlades1_rot");
		}
		if(tailDisk2==null){
			tailDisk2=this.transform.Find("body/tailDisk1_mov/tailDisk1_rot");
		}
		
		heliPos=heliObj.transform.localPosition;
		oldPos=heliPos;
		
		// A small uniform inertia with its centre of mass at the origin keeps the torques in
		// FixedUpdate acting evenly about the body origin.
		heliBody.inertiaTensor=new Vector3(0.05f,0.05f,0.05f);
		heliBody.inertiaTensorRotation=new Quaternion(0,0,0,1);
        heliBody.centerOfMass=new Vector3(0,0,0);

		// mainDir and tailDir are kept in world space between steps, so they start as the model's
		// current local up and local x.
		mainDir=heliObj.transform.TransformDirection(mainDirParam);
		tailDir=heliObj.transform.TransformDirection(tailDirParam);
		
		// setParams never reads cyclicMix or transLiftCoef, so these two values replace any
		// inspector setting for the whole run.
		cyclicMix=-0.1f;
		transLiftCoef=0.3f;
		
		GameObject fmodel;
		GameItem gi=ctx.getModelGameItem(ctx.curModel);
		// With forceLoadParams, the parameter text is read again, from the bundled resource when
		// resourceTable has an entry for the product and otherwise through getFile, before it is
		// applied.
		if(ctx.forceLoadParams){
			if(ctx.resourceTable[gi.productIdentifier]!=null){
				gi.paramLines=ctx.readResourceText((string)ctx.resourceTable[gi.productIdentifier]+"params");
			}
			else{
				gi.paramLines=ctx.getFile(ctx.webAddress, ctx.appID, gi.productIdentifier, "params.txt");
			}
			gi.loadParams();
		}
		setParams(gi);
	}
	
	/// <summary>
	/// Copies each tuning value from the item's parameter table, read for the row ctx.curSkill-1,
	/// and keeps the current value when getParamNum returns P_ERR or less. dragCenter and dragCoef
	/// always use row 0, and a missing dragCenter becomes (0,0.02,0).
	/// </summary>
	public void setParams(GameItem gi){
		if(gi==null){
			return;
		}
		float f=0;
		f=gi.getParamNum("cyclicCoef",ctx.curSkill-1);
		if(f>GameItem.P_ERR){
			cyclicCoef=f;
		}
		f=gi.getParamNum("tailCoef",ctx.curSkill-1);
		if(f>GameItem.P_ERR){
			tailCoef=f;
		}
		f=gi.getParamNum("coningCoef",ctx.curSkill-1);
		if(f>GameItem.P_ERR){
			coningCoef=f;
		}
		f=gi.getParamNum("thrustCoef",ctx.curSkill-1);
		if(f>GameItem.P_ERR){
			thrustCoef=f;
		}
		f=gi.getParamNum("pitchCoefThrust",ctx.curSkill-1);
		if(f>GameItem.P_ERR){
			pitchCoefThrust=f;
		}
		f=gi.getParamNum("pitchThrustSpd",ctx.curSkill-1);
		if(f>GameItem.P_ERR){
			pitchThrustSpd=f;
		}
		Vector3 v=gi.getParamVect("dragCenter",0);
		if(v==GameItem.vErr){
			localDragPos=new Vector3(0,0.02f,0);
		}
		else{
			localDragPos=v;
		}
		
		f=gi.getParamNum("dragCoef",0);
		if(f>GameItem.P_ERR){
			dragCoef=f;
		}
		Debug.Log("---setParams-------->cyclicCoef="+cyclicCoef);
	}
    //main loop:
    void FixedUpdate()
    {
		ctl=ctx.ctl;
		if(ctx==null){
			return;
		}
		if(heliObj==null){
			return;
		}
		if(ctl==null){
			return;
		}
		
        float collective = ctl.getAxis(3);
		float fireFlag = 1;
		if(ctx.crashFlag>0){
			if(this.gameObject.audio!=null){
				this.gameObject.audio.mute=true;
			}
			collective = -1;
			fireFlag = 0;
		}
		
		heliPos=heliObj.transform.localPosition;
		
		if(oldPos.x==999){
			oldPos=heliPos;
		}
		float timeStep = 0.016f;
		
		timeStep = Time.deltaTime;
		if(timeStep==0) timeStep=0.016f;
		
		// Old minus current position, so the vector points against the direction of travel, and
		// the drag force built from it below pushes back against the motion.
		speedVect.x=(oldPos.x-heliPos.x)/timeStep;
		speedVect.y=(oldPos.y-heliPos.y)/timeStep;
		speedVect.z=(oldPos.z-heliPos.z)/timeStep;
		
		groundSpeed = speedVect.magnitude;
		
		ctx.groundSpeed = groundSpeed;
		
		if(ctx.wind!=null){
			ctx.windVect = ctx.wind.getWindVect(heliPos);
			// Drag is applied only when a wind source exists. It scales with air speed, so at an
			// air speed of 10 and dragCoef 1 the force is 1, applied at localDragPos turned into
			// world space.
			speedVect = speedVect - ctx.windVect;
			
			airSpeed = speedVect.magnitude;
			ctx.airSpeed = airSpeed;
			//==============================================
			worldDragVect=speedVect;
			worldDragVect.Normalize();
			worldDragVect=worldDragVect*airSpeed*0.1f*dragCoef;
			worldDragPos=heliObj.transform.TransformPoint(localDragPos);
			heliBody.AddForceAtPosition(worldDragVect,worldDragPos);
			//===============================================
		}
		
		oldPos=heliPos;

		// From here speedVect is in the body frame, so its y part is the speed along the rotor
		// axis.
		speedVect=heliObj.transform.InverseTransformDirection(speedVect);
		speed=speedVect.magnitude;
		
		speedVectHor=speedVect;
		speedVectHor.y=0;
		// Horizontal speed is capped at transLiftSpeed and scaled into 0..transLiftCoef. With a
		// speed of 8, a cap of 5 and a coefficient of 0.3, this gives 5/5*0.3 = 0.3.
		transLift=speedVectHor.magnitude;
		if(transLift>transLiftSpeed){
			transLift=transLiftSpeed;
		}
		transLift=(transLift/transLiftSpeed)*transLiftCoef;
		
		// Speed along the rotor axis is capped at ±pitchThrustSpd, then scaled by pitchCoefThrust.
		// With y = 4, a cap of 10 and a coefficient of 2.1, pTemp1 = 0.4*2.1 = 0.84.
		pTemp1=speedVect.y;
		if(pTemp1>0&&pTemp1>pitchThrustSpd){
			pTemp1=pitchThrustSpd;
		}
		if(pTemp1<0&&pTemp1<-pitchThrustSpd){
			pTemp1=-pitchThrustSpd;
		}
		pTemp1=pTemp1/pitchThrustSpd;
		pTemp1=pTemp1*pitchCoefThrust;
		
		//coning
		Vector3 vTemp=heliObj.transform.InverseTransformDirection(Vector3.up);
		float coningX=-vTemp.x*1*coningCoef;
		float coningZ=vTemp.z*1*coningCoef;
		//=============cyclic=======================
		
		Vector3 vTemp1=heliObj.transform.InverseTransformDirection(mainDir);
		float mainDirX_axis=vTemp1.x;
		float mainDirZ_axis=vTemp1.z;
		//----damp----
		vTemp1.x=vTemp1.x*1-vTemp1.x*cyclicDampCoef*Time.deltaTime;
		vTemp1.z=vTemp1.z*1-vTemp1.z*cyclicDampCoef*Time.deltaTime;
		//------------
		vTemp1.x=vTemp1.x+ctl.getAxis(2)*3*cyclicCoef*Time.deltaTime;
		vTemp1.z=vTemp1.z-ctl.getAxis(1)*3*cyclicCoef*Time.deltaTime;
		
		// The tilt is limited to flybarTiltAngle by a Lerp toward local up. At 40° with a limit of
		// 30°, t = 10/40 = 0.25.
		vTemp1.Normalize();
		float delta=Vector3.Angle(vTemp1,mainDirParam);
		if(delta>flybarTiltAngle){
			vTemp1=Vector3.Lerp(vTemp1,mainDirParam,(delta-flybarTiltAngle)/delta);
		}
		float mainDirX=vTemp1.x;
		float mainDirZ=vTemp1.z;
		
		mainDir=heliObj.transform.TransformDirection(vTemp1);
		
		//=============tail=======================
		vTemp1=heliObj.transform.InverseTransformDirection(tailDir);
		// The same damp-and-add scheme is used for the tail with a fixed input gain of 6. tailDirZ
		// is read before the 20° limit, so the yaw torque uses the value before limiting.
		float tailDirZ_axis=vTemp1.z;
		//----damp----
		vTemp1.z=vTemp1.z*1-vTemp1.z*tailDampCoef*Time.deltaTime;
		//------------
		vTemp1.z=vTemp1.z-ctl.getAxis(4)*6*Time.deltaTime;
		vTemp1.Normalize();
		float tailDirZ=vTemp1.z;
		delta=Vector3.Angle(vTemp1,tailDirParam);
		if(delta>20){
			vTemp1=Vector3.Lerp(vTemp1,tailDirParam,(delta-20)/delta);
		}
		
		tailDir=heliObj.transform.TransformDirection(vTemp1);
		
		Vector3 movedUpLocal=heliObj.transform.InverseTransformDirection(movedUp);
		// Any cyclic stick input scales thrust by (1 + mix), and cyclicMix is set to -0.1 in
		// Start, so full input on both axes lowers thrust by 20%.
		mix=(Math.Abs(ctl.getAxis(1))+Math.Abs(ctl.getAxis(2)))*cyclicMix;
		float zTemp=1;
		if(fixedPithFlag==0){
			// Collective pitch: thrust runs from negative to positive with the stick. At
			// collective 0.5, thrustCoef 2 and no mix, the first term is 9.81.
			thrust=9.81f*collective*(thrustCoef+thrustCoef*mix);
			thrust=thrust+9.81f*pTemp1;
			thrust=thrust+Math.Sign(thrust)*9.81f*transLift;
			heliObj.audio.pitch=1+collective*thrustCoef*0.1f*pitchCoefAudio;;
		}
		else{
			// Fixed pitch: with fixedPithFlag 1 the stick range -1..1 becomes 0..1, and values
			// under 0.1 are set to 0. Collective -0.9 gives 0.05, which becomes 0.
			zTemp=(collective+1*fixedPithFlag)/2;
			if(zTemp<0.1f){
				zTemp=0;
			}
			thrust=9.81f*zTemp*(thrustCoef+thrustCoef*mix);
			thrust=thrust+9.81f*pTemp1*zTemp;
			thrust=thrust+Math.Sign(thrust)*9.81f*transLift*zTemp;
			heliObj.audio.pitch=1+collective*thrustCoef*0.1f*pitchCoefAudio;;
		}
		
		thrust=thrust*fireFlag;
		
		// After a crash fireFlag is 0, so thrust is zero and none of the forces or torques below
		// are applied.
		vForce=new Vector3(0, thrust,0);
		if(fireFlag==1){
			heliBody.AddRelativeForce(vForce);
		}
		// Pitch and roll torques come from the limited disc tilt plus the coning terms, and yaw
		// comes from the tail tilt.
		hForce=new Vector3(mainDirZ*20+coningZ, 0,0);
		if(fireFlag==1){
			heliBody.AddRelativeTorque(hForce);
		}
		hForce=new Vector3(0, 0, -mainDirX*10+coningX);
		if(fireFlag==1){
			heliBody.AddRelativeTorque(hForce);
		}
		rForce=new Vector3(0, -tailDirZ*tailCoef*2,0);
		if(fireFlag==1){
			heliBody.AddRelativeTorque(rForce);
		}
		
		 //rotate rotor
		float speeds=23.0776f*Time.deltaTime;
		if(fixedPithFlag==1){
			speeds=speeds*(zTemp+0.1f)+speeds*0.5f;
		}
		speeds=fireFlag*speeds;
		if(transMainRot1!=null){
			transMainRot1.RotateAroundLocal(new Vector3(0,1,0), -speeds);
		}
		if(transMainRot2!=null){
			transMainRot2.RotateAroundLocal(new Vector3(0,1,0), speeds);
		}
		if(transTailRot1!=null){
			transTailRot1.RotateAroundLocal(new Vector3(0,1,0), speeds);
		}
		
		if(rotorBlades1!=null){
			rotorBlades1.RotateAroundLocal(new Vector3(0,1,0), speeds);
		}
		if(rotorHead1!=null){
			rotorHead1.RotateAroundLocal(new Vector3(0,1,0), speeds);
		}
		if(rotorDisk1!=null){
			rotorDisk1.RotateAroundLocal(new Vector3(0,1,0), speeds*0.7f);
		}
		if(tailBlades1!=null){
			tailBlades1.RotateAroundLocal(new Vector3(0,0,1), speeds);
		}
		if(tailDisk1!=null){
			tailDisk1.RotateAroundLocal(new Vector3(0,0,1), speeds);
		}
		
		if(rotorBlades2!=null){
			rotorBlades2.RotateAroundLocal(new Vector3(0,1,0), -speeds);
		}
		if(rotorHead2!=null){
			rotorHead2.RotateAroundLocal(new Vector3(0,1,0), -speeds);
		}
		if(rotorDisk2!=null){
			rotorDisk2.RotateAroundLocal(new Vector3(0,1,0), -speeds*0.7f);
		}
		if(tailBlades2!=null){
			tailBlades2.RotateAroundLocal(new Vector3(0,0,1), -speeds);
		}
		if(tailDisk2!=null){
			tailDisk2.RotateAroundLocal(new Vector3(0,0,1), -speeds);
		}
		
		// Alpha for the rotor meshes: 0.2 less 0.1 per unit of stick, or in fixed-pitch mode 0.2
		// less 0.05*(collective+1), then times 0.75. At full fixed-pitch stick this is 0.1*0.75 =
		// 0.075.
		float transpTemp=0.2f-Math.Abs(collective)*0.1f;
		if(fixedPithFlag==1.0f){
			transpTemp=0.2f-((collective+1)*0.05f);
		}
		transpTemp=transpTemp*0.75f;
		if(fixedPithFlag==1){
			// Near idle in fixed-pitch mode the blades and heads are drawn solid and the blur
			// discs hidden.
			if(collective+1>0.2f){
				setTransp(rotorBlades1,transpTemp*0.7f);
				setTransp(rotorHead1,transpTemp*1.6f);
				setTransp(rotorDisk1,transpTemp*1.0f);
				setTransp(tailDisk1,transpTemp*1.0f);
				setTransp(tailBlades1,transpTemp*0.4f);
				
				setTransp(rotorBlades2,transpTemp*0.7f);
				setTransp(rotorHead2,transpTemp*1.6f);
				setTransp(rotorDisk2,transpTemp*1.0f);
				setTransp(tailDisk2,transpTemp*1.0f);
				setTransp(tailBlades2,transpTemp*0.4f);
			}
			else{
				setTransp(rotorBlades1,1.0f);
				setTransp(rotorHead1,1.0f);
				setTransp(rotorDisk1,0);
				setTransp(tailDisk1,0);
				setTransp(tailBlades1,1.0f);
				
				setTransp(rotorBlades2,1.0f);
				setTransp(rotorHead2,1.0f);
				setTransp(rotorDisk2,0);
				setTransp(tailDisk2,0);
				setTransp(tailBlades2,1.0f);
			}
		}
		if(fixedPithFlag==0){
			setTransp(rotorBlades1,transpTemp*0.7f);
			setTransp(rotorHead1,transpTemp*1.6f);
			setTransp(rotorDisk1,transpTemp*1.0f);
			setTransp(tailDisk1,transpTemp*1.0f);
			setTransp(tailBlades1,transpTemp*0.4f);
			
			setTransp(rotorBlades2,transpTemp*0.7f);
			setTransp(rotorHead2,transpTemp*1.6f);
			setTransp(rotorDisk2,transpTemp*1.0f);
			setTransp(tailDisk2,transpTemp*1.0f);
			setTransp(tailBlades2,transpTemp*0.4f);
		}
		// Runs last so that after a crash the stopped-rotor look overrides the alpha set above.
		if(fireFlag==0){
			setTransp(rotorBlades1,1.0f);
			setTransp(rotorHead1,1.0f);
			setTransp(rotorDisk1,0);
			setTransp(tailDisk1,0);
			setTransp(tailBlades1,1.0f);
			
			setTransp(rotorBlades2,1.0f);
			setTransp(rotorHead2,1.0f);
			setTransp(rotorDisk2,0);
			setTransp(tailDisk2,0);
			setTransp(tailBlades2,1.0f);
		}	
		
		// The request stored by Update is cleared before fire() so one press gives one rocket.
		if(ctx.fire){
			ctx.fire=false;
			fire();	
		}
		//--------------------------------------
		if(ctx.ctl.getAxis(5)==1.0f){
			Debug.Log(ctx.ctl.getAxis(5));
			ctl.setAxis(5,0);
         	fire();	
		}
	}
	
	// a press lasts one frame, so it is read here and fired at the next fixed step
	void Update(){
		if (Input.GetButtonDown("Fire1")){
			Debug.Log("Bomb key pressed");
			ctx.fire=true;
		}
	}
	
	/// <summary>
	/// Sets the alpha of the material colour on each direct child of tr, each of which needs a
	/// MeshFilter with a renderer. Children further down are not changed.
	/// </summary>
	public void setTransp(Transform tr,float t){
		if(tr==null){
			return;
		}
		Transform cTr;
		for(int i=0;i<tr.childCount;i++){
			cTr=tr.GetChild(i);
			MeshFilter mf=cTr.gameObject.GetComponent<MeshFilter>();
			Color color1=mf.renderer.material.color;
			color1.a=t;
			mf.renderer.material.SetColor("_Color",color1);
		}
	}
	
	/// <summary>
	/// Spawns the rocket at the helicopter's pose and turns off its collisions with every object
	/// tagged tag1. It then sends it along local (15,2,0) turned into world space.
	/// </summary>
	public void fire(){
		Quaternion q = Quaternion.identity;
		Vector3 forward=new Vector3(0,-1,0);
		GameObject bullet =(GameObject)Instantiate(rocket,this.transform.position,this.transform.rotation);
		Debug.Log("==fire========");
		GameObject[] gos=GameObject.FindGameObjectsWithTag("tag1");
		foreach(GameObject go1 in gos) {
        Physics.IgnoreCollision(bullet.collider, go1.collider);
    }
		bullet.rigidbody.velocity=this.transform.TransformDirection(15,2,0);
	}
	
	void OnCollisionStay(Collision collision)
	{
		// Only the first contact is checked, and crash detection stops once crashFlag is set.
		if(ctx.crashFlag>0){
			return;
		}
		ContactPoint contact=collision.contacts[0];
		// Contact on a main rotor collider is a crash when crashTest is on or when the other
		// collider is FloorCube.
		if(contact.thisCollider.name.Equals("mainrotor")||contact.thisCollider.name.Equals("mainrotor1")){
			if(ctx.crashTest){
				ctx.crashFlag = 1;
			}
			if(contact.otherCollider.name.Equals("FloorCube")){
					ctx.crashFlag = 1;
			}
		}
	}
	//--------------------------------------------------------------
	private void printNodes(Transform t,string s){
		foreach(Transform c in t){
			Debug.Log(s+"Transform="+c.name+" object="+c.gameObject.name);
			printMeshes(c);
			printNodes(c.transform,s+"------>");
		}
	}
	private void printMeshes(Transform t){
		Component[] comps=t.GetComponents(typeof(MeshFilter));
		MeshFilter[] mfs;
		mfs=new MeshFilter[comps.Length];
		int k=0;
		foreach(Component comp1 in comps) {
			mfs[k]=(MeshFilter)comp1;
			Debug.Log("transform="+t.name+" mesh="+comp1.name+" "+k);
			k++;
    }
		
	}
	/// <summary>
	/// Looks up MeshFilter components on the object holding the rigidbody and logs each one's name,
	/// type and index.
	/// </summary>
	private void printComponents(GameObject go){
		Component[] comps=go.rigidbody.GetComponents(typeof(MeshFilter));
		MeshFilter[] mfs;
		mfs=new MeshFilter[comps.Length];
		int k=0;
		foreach(Component comp1 in comps) {
			Debug.Log("object="+go.name+" comp="+comp1.name+" comp type="+comp1.GetType().ToString()+" "+k);
			k++;
    }
		
	}
}
