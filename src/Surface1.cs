/*
 * Each physics step, works out aerodynamic lift and drag for a surface from how its mesh centre
 * moved since the previous step, with the context's wind vector subtracted, and pushes both forces
 * into the shared rigidbody held by Context. Start measures the mesh once to find its centre and
 * its X-by-Z area. FixedUpdate waits until Context has its model and controls, looks up the named
 * propeller again, and calls updateForces. When washCoef is positive, it also calls
 * updatePropForces, which adds lift from the propeller's wash. Both force paths fold the airflow
 * direction into an angle of attack between -180 and 180 degrees and read coefficients from
 * piecewise-linear tables.
 */
using UnityEngine;
using System;

public class Surface1 : MonoBehaviour {
	
	public string propObjectName="propeller1";
	/// <summary>
	/// Looked up by propObjectName in Start and again in every FixedUpdate, so a propeller created
	/// later is still picked up.
	/// </summary>
	private GameObject propObject;
	private Propeller1 prop;
//thrust
	public float washCoef = 0;
	
/// surface
	
	private float wingSize = 1;
	/// <summary>
	/// Multiplies the mesh-derived area once in Start, after getMeshInfo has replaced wingSize with
	/// the measured area.
	/// </summary>
	public float wingSizeCoef = 1;
	
	private Vector3 pt;
	/// <summary>
	/// An x of 999 marks that no earlier position has been stored yet, so the first step computes
	/// no speed.
	/// </summary>
	private Vector3 ptOld = new Vector3(999,0,0);
	private Context  ctx;
	private int i;
	private Vector3 worldSpeedVect;
	private Vector3 localSpeedVect;
	private Vector3 localSpeedVectNorml;
	
	private Vector3 localLiftVect=new Vector3(0,1,0);
	private Vector3 worldLiftVect;
	private Vector3 localDragVect;
	private Vector3 worldDragVect;
	private Vector3 vect1;
	
	
	/// <summary>
	/// When set to 1, the matching lift-position scale stays at 1 instead of shrinking as the angle
	/// approaches 90 degrees.
	/// </summary>
	private float liftPosXLocked = 0;
	private float liftPosZLocked = 0;

	private float liftCoef = 1;
	private float dragCoef = 1;
	private float inducedDragCoef = 1;
	private float liftPosXCoef = 0.25F;
	private float liftPosZCoef = 0.25F;
	
	private Vector3 localLiftPos; //move
	private Vector3 worldLiftPos;
	
	private float mySpeedMs;
	private float lift;
	private float drag;

	private float alfaDeg;
	private float alfa90;
	private float s1;
	private float attackAngle;
	
	private int k;
	private float oneDeg = (float)Math.PI/180;
	
	private Vector3 thrustVect;
	


	/// <summary>
	/// Ring buffer of the last vnum vectors: vind is the next slot to write, and vcnt counts every
	/// write ever made.
	/// </summary>
	Vector3[] vects;
	int vind = 0;
	int vcnt = 0;
	int vnum = 100;
	

	
	float[] lInd=null;
	float[] lData=null;
	
	
// tab v0
	float[] customLiftIndex180Pos ={0,5,10,16,20,25,30,45,50,60,80,90,100,120,130,135,150,155,160,164,170,175,180}; 
	float[] customLiftData180Pos={0,0.49F,0.8F,0.7F,0.75F,0.85F,1,1.1F,1.05F,0.9F,0.35F,0,0.35F,0.9F,1.05F,1.1F,1,0.85F,0.75F,0.7F,0.8F,0.49F,0};
	
	float[] customDragIndex180Pos={0,10,11,20,25,30,50,60,70,80,90,100,110,120,130,150,155,160,169,170,180}; 
	float[] customDragData180Pos={0,0.02F,0.11F,0.3F,0.4F,0.6F,1.3F,1.5F,1.7F,1.8F,1.81F,1.8F,1.7F,1.5F,1.3F,0.6F,0.4F,0.3F,0.11F,0.02F,0}; 
	
	float[] customLiftIndex180Neg ={0,5,10,16,20,25,30,45,50,60,80,90,100,120,130,135,150,155,160,164,170,175,180}; 
	float[] customLiftData180Neg={0,0.49F,0.8F,0.7F,0.75F,0.85F,1,1.1F,1.05F,0.9F,0.35F,0,0.35F,0.9F,1.05F,1.1F,1,0.85F,0.75F,0.7F,0.8F,0.49F,0};
	
	float[] customDragIndex180Neg={0,10,11,20,25,30,50,60,70,80,90,100,110,120,130,150,155,160,169,170,180}; 
	float[] customDragData180Neg={0,0.02F,0.11F,0.3F,0.4F,0.6F,1.3F,1.5F,1.7F,1.8F,1.81F,1.8F,1.7F,1.5F,1.3F,0.6F,0.4F,0.3F,0.11F,0.02F,0}; 

		/// <summary>
		/// These start beyond any expected vertex coordinate so the first vertex read replaces
		/// them. After getMeshInfo they hold extents measured from the mesh centre.
		/// </summary>
		float lX = 9999f;
		float hX = -9999f;
		float lZ = 9999f;
		float hZ = -9999f;
		float lY = 9999f;
		float hY = -9999f;

		
	Vector3 windVect = new Vector3();
	
		/// <summary>
		/// Mesh bounding-box centre in local space, used as the point whose world motion gives the
		/// airspeed.
		/// </summary>
		Vector3 centerMove = new Vector3();
		
	
	void Start      ()
	{
		getMeshInfo();
	/// surface
		wingSize = wingSize*wingSizeCoef;
		
		propObject = GameObject.Find(propObjectName);
		if(propObject!=null)
		{
			prop = propObject.GetComponent<Propeller1>();
		}
	}
	
		void FixedUpdate()
		{
			ctx = Context.getContext ();
			if(ctx.mctx==null)
			{
				return;
			}
			if(ctx.ctl==null)
			{
				return;
			}
			
			i++;
			
			propObject = GameObject.Find(propObjectName);
			if(propObject!=null)
			{
				prop = propObject.GetComponent<Propeller1>();
			}
			if(prop==null)
			{
				Debug.Log("name "+gameObject.name+" prop is null !!!"+i);
			}
			updateForces();
			if(washCoef>0)
			{
				updatePropForces();
			}
		}
	
	
	void addVect(Vector3 v)
	{

		if(vects==null)
		{
			// The buffer is allocated lazily on the first write. Once vind passes the last slot it
			// wraps to 0, overwriting the oldest entry.
			vects = new Vector3[vnum];
		}
		
		
		vects[vind] = v;
		vind++; 
		vcnt++;
		if(vind>vnum-1)
		{
			vind = 0;
		}
	}
	
	
	Vector3 getVect(int j)
	{
		
		// Returns the j-th most recent vector, with j clamped to 1..vnum. If fewer than j vectors
		// were stored, the newest one is returned instead. Example: vnum 100, vind 3, j 5 gives
		// npos -2, which reads vects[98].
		if(j<1)
		{
			j = 1;
		}
		if(j>vnum)
		{
			j = vnum;
		}
		
		int npos = 0;
		
		if(j>vcnt)
		{
			j = 1;
		}
		
		npos = vind - j;
		if(npos>=0) 
		{
			
			return vects[npos];
		}
		
		return vects[vnum + npos];
	}
	
	private void updatePropForces()
	{
		
		
		// Wash lift applies only while the propeller exists and its thrust is not negative. This
		// path adds lift but no drag.
		if(prop==null)
		{
			return;
		}
		if(prop.thrust<0)
		{
			return;
		}
		// The wash airflow is the propeller's world lift vector, reversed and scaled by both wash
		// coefficients. Its length becomes the airspeed below.
		thrustVect = -prop.propWashCoef*washCoef*prop.worldLiftVect;
		
		
		
		localSpeedVect = transform.InverseTransformDirection(thrustVect);
		localSpeedVectNorml = localSpeedVect;
		localSpeedVectNorml.Normalize();
		
		alfaDeg = -(float)Math.Asin(localSpeedVectNorml.y)/oneDeg;
		
		float z = localSpeedVect.z;
		if(Math.Abs(localSpeedVect.x)>Math.Abs(localSpeedVect.z))
		{
			z = localSpeedVect.x;
		}
		
		if(Math.Sign(z)<0)
		{
			
			if(alfaDeg>0)
			{
				alfaDeg = 90 + (90-alfaDeg);
			}
			else
			{
				alfaDeg = -(180 + alfaDeg);
			}
		} 
		
		attackAngle = -alfaDeg;
		
		alfa90 = attackAngle;
		
		
		if(attackAngle>90)
		{
			alfa90 = -180 + attackAngle;
		}
		else if(attackAngle<-90)
		{
			alfa90 = 180 + attackAngle;
		}
		
		if(Math.Abs(attackAngle)<(90-0.1F) || Math.Abs(attackAngle)>(90+0.1F)) 
		{
			vect1 = Vector3.Cross(localSpeedVectNorml,Vector3.up);
			localLiftVect = Vector3.Cross(localSpeedVectNorml,vect1);
			localLiftVect = -localLiftVect;
		}
		
		
		
		
		localDragVect = localSpeedVect;
		
		float liftPosXScale = 1-Math.Abs(alfa90)/90F;
		
		float liftPosZScale = liftPosXScale;
		
		if(liftPosXLocked==1)
		{
			liftPosXScale = 1;
		}
		if(liftPosZLocked==1)
		{
			liftPosZScale = 1;
		}
		
		localLiftPos = new Vector3(localSpeedVectNorml.x,0,localSpeedVectNorml.z);
		localLiftPos.Normalize();
		localLiftPos.x = -localLiftPos.x*lX*liftPosXScale*liftPosXCoef + centerMove.x;
		localLiftPos.y = 0;
		localLiftPos.z = -localLiftPos.z*lZ*liftPosZScale*liftPosZCoef + centerMove.z;
		

		
		
		
		float liftCoef1 = getLiftCoefV4(attackAngle);
		
		mySpeedMs = localSpeedVect.magnitude;
		
		float liftScale = liftCoef*0.3F*ctx.mctx.liftCoef;
		
		
		lift = (wingSize*mySpeedMs*mySpeedMs*liftScale*liftCoef1);
		
		localLiftVect.Normalize();
		localDragVect.Normalize();
		
		localLiftVect = localLiftVect*lift;
		
		
		
		
		
		localLiftPos = localLiftPos*0;
		
		
		worldLiftPos = transform.TransformPoint(localLiftPos);
		worldLiftVect = transform.TransformDirection(localLiftVect);
		
		ctx.mctx.body.AddForceAtPosition(worldLiftVect,worldLiftPos);
		
	}
	
	/// <summary>
	/// Uses ctx and ctx.mctx, so it relies on FixedUpdate having already confirmed that ctx.mctx is
	/// set.
	/// </summary>
	private void updateForces()
	{
		
		pt = centerMove;
		pt = transform.TransformPoint(pt);
		
		if(ctx.wind!=null)
		{
			// Refreshes the shared wind vector at this surface's centre. If no wind object exists,
			// the last stored windVect is kept.
			ctx.windVect = ctx.wind.getWindVect(pt);
		}
		
		
		
		float dtime = Time.deltaTime;
		// Clamping the step time to at least 0.01 s keeps a tiny deltaTime from inflating the
		// finite-difference speed.
		if(dtime<0.01F){
			dtime = 0.01F;
		}
		
		
		if(ptOld.x!=999)
		{
			
			// The airflow is the negated displacement of the centre per second, minus the wind. On
			// the very first step this is skipped and worldSpeedVect keeps its default of zero.
			worldSpeedVect = -(pt-ptOld)/dtime;
			
			worldSpeedVect = worldSpeedVect-ctx.windVect;

			ctx.groundSpeed =  ctx.mctx.body.velocity.magnitude;
			ctx.airSpeed = worldSpeedVect.magnitude;
		}
		else
		{
			ptOld = pt;
		}
		
		ptOld = pt;
		
		localSpeedVect = transform.InverseTransformDirection(worldSpeedVect);
		localSpeedVectNorml = localSpeedVect;
		localSpeedVectNorml.Normalize();
		
		// Asin of the vertical component gives -90..90 degrees. The sign of the larger horizontal
		// component then decides whether the flow comes from behind. In that case the angle is
		// folded into 90..180 or -180..-90. Example: normalized flow (0, -0.5, -0.866) gives 30,
		// then 150 because z is negative, so attackAngle is -150 and alfa90 is 30.
		alfaDeg = -(float)Math.Asin(localSpeedVectNorml.y)/oneDeg;
		
		float z = localSpeedVect.z;
		if(Math.Abs(localSpeedVect.x)>Math.Abs(localSpeedVect.z))
		{
			z = localSpeedVect.x;
		}
			
		if(Math.Sign(z)<0)
		{
			
			if(alfaDeg>0)
			{
				alfaDeg = 90 + (90-alfaDeg);
			}
			else
			{
				alfaDeg = -(180 + alfaDeg);
			}
		}
		
		attackAngle = -alfaDeg;
		
		alfa90 = attackAngle;
		
		
		if(attackAngle>90)
		{
			alfa90 = -180 + attackAngle;
		}
		else if(attackAngle<-90)
		{
			alfa90 = 180 + attackAngle;
		}
		

		// Within 0.1 degrees of ±90 the flow is nearly parallel to up, and the cross product
		// degenerates. The lift direction from the previous step is therefore kept.
		if(Math.Abs(attackAngle)<(90-0.1F) || Math.Abs(attackAngle)>(90+0.1F)) 
		{
			vect1 = Vector3.Cross(localSpeedVectNorml,Vector3.up);
			localLiftVect = Vector3.Cross(localSpeedVectNorml,vect1);
			localLiftVect = -localLiftVect;
		} 
		
		localDragVect = localSpeedVect;
		
		float liftPosXScale = 1-Math.Abs(alfa90)/90F;
		
		float liftPosZScale = liftPosXScale;
		
		if(liftPosXLocked==1)
		{
			liftPosXScale = 1;
		}
		if(liftPosZLocked==1)
		{
			liftPosZScale = 1;
		}
		
		localLiftPos = new Vector3(localSpeedVectNorml.x,0,localSpeedVectNorml.z);
		localLiftPos.Normalize();
		localLiftPos.x = -localLiftPos.x*lX*liftPosXScale*liftPosXCoef + centerMove.x;
		localLiftPos.y = 0;
		localLiftPos.z = -localLiftPos.z*lZ*liftPosZScale*liftPosZCoef + centerMove.z;
		
		
	
						
		
		
		// Lift keeps the sign of the attack angle. Drag uses only its magnitude, because both drag
		// tables are identical.
		float liftCoef1 = getLiftCoefV4(attackAngle);
		float dragCoef1 = getDragCoefV4(attackAngle);
		
		mySpeedMs = localSpeedVect.magnitude;
		
		float liftScale = liftCoef*0.3F*ctx.mctx.liftCoef;
		float dragScale = dragCoef*0.3F*ctx.mctx.dragCoef;
		float inducedDragScale = inducedDragCoef*0.3F*ctx.mctx.inducedDragCoef;

		lift = (wingSize*mySpeedMs*mySpeedMs*liftScale*liftCoef1);
		// Force grows with wingSize times speed squared. Drag adds a fixed induced term of 0.04
		// times its scale to the table value. Example: wingSize 1, speed 10, all coefficients 1,
		// table drag 0.2 gives 100 × (0.3 × 0.2 + 0.3 × 0.04) = 7.2.
		drag = (wingSize*mySpeedMs*mySpeedMs*(dragScale*dragCoef1+ inducedDragScale*0.04F));
		
		localLiftVect.Normalize();
		localDragVect.Normalize();
		
		localLiftVect = localLiftVect*lift;
		localDragVect = localDragVect*drag;
		
		
		
		localLiftPos = localLiftPos*0;
		
		
		worldLiftPos = transform.TransformPoint(localLiftPos);
		worldLiftVect = transform.TransformDirection(localLiftVect);
		worldDragVect = transform.TransformDirection(localDragVect);
		
		ctx.mctx.body.AddForceAtPosition(worldLiftVect,worldLiftPos);
		
		
		ctx.mctx.body.AddForceAtPosition(worldDragVect,worldLiftPos);
		
	}

	/// <summary>
	/// Requires a MeshFilter with a shared mesh on this object.
	/// </summary>
	private void getMeshInfo()
	{
		
		MeshFilter mf = GetComponent<MeshFilter>();
		Mesh mesh = mf.sharedMesh;
		
		Vector3[] vertices = mesh.vertices;
		int maxVertices =  mesh.vertexCount;
		
		for (int c = 0; c < maxVertices; c++) 
		{
			
			if(vertices[c].x<lX){lX = vertices[c].x;}
			if(vertices[c].x>hX){hX = vertices[c].x;}
			if(vertices[c].y<lY){lY = vertices[c].y;}
			if(vertices[c].y>hY){hY = vertices[c].y;}
			if(vertices[c].z<lZ){lZ = vertices[c].z;}
			if(vertices[c].z>hZ){hZ = vertices[c].z;}
		}
		
		lY = hY;
		// The Y range is forced to zero, so the centre sits in the local y = 0 plane and height
		// never affects the area.
		lY = 0;
		hY = 0;
		centerMove.x = (lX+hX)/2;
		centerMove.y = (lY+hY)/2;
		centerMove.z = (lZ+hZ)/2;
		
		lX = lX-centerMove.x;
		hX = hX-centerMove.x;
		
		lY = lY-centerMove.y;
		hY = hY-centerMove.y;

		lZ = lZ-centerMove.z;
		hZ = hZ-centerMove.z;
		
		// The area is the X extent times the Z extent. Example: a mesh spanning x from -1 to 1 and
		// z from -0.25 to 0.25 gives 2 × 0.5 = 1.
		wingSize = (hX-lX)*(hZ-lZ);
		
	}
	
	
	private float getLiftCoefV4(float angle)
	{
		
		lInd = customLiftIndex180Pos;
		lData = customLiftData180Pos;
		float k = 1;
		
		// Negative angles read the Neg table by their absolute value, and the result is negated
		// through k.
		if(angle<0)
		{
			k = -1;
			angle = -angle;
			lInd = customLiftIndex180Neg;
			lData = customLiftData180Neg;
		}
		
		if(angle<0)
		{
			angle = 0;
		}
		if(angle>180)		
		{
			angle = 180;
		}				
		
		float liftCoefA = 0;
		
		// Finds the first index above the angle and interpolates linearly from the entry before
		// it. Example: angle 12 falls between 10 (0.8) and 16 (0.7), giving 0.8 + 2 × (−0.1/6) ≈
		// 0.767. Exactly 180 matches no entry and returns 0.
		for(int i=0;i<lInd.Length;i++)
		{
			if(angle<lInd[i])
			{
				
				float z = (lData[i]-lData[i-1])/(lInd[i]-lInd[i-1]);
				liftCoefA = lData[i-1]+(angle-lInd[i-1])*z;
				return liftCoefA*k;
			}
		}
		
		return liftCoefA*k;
	}
	
	private float getDragCoefV4(float angle)
	{
		lInd = customDragIndex180Pos;
		lData = customDragData180Pos;
		
		if(angle<0)
		{
			angle = -angle;
			lInd = customDragIndex180Neg;
			lData = customDragData180Neg;
			if(angle<0)
			{
				angle = 0;
			}
			if(angle>180)		
			{
				angle = 180;
			}
		}				
		
		
		float dragCoefA = 0;
		
		
		for(int i=0;i<lInd.Length;i++)
		{
			if(angle<lInd[i])
			{
				// Same interpolation as the lift lookup. Example: angle 15 falls between 11 (0.11)
				// and 20 (0.3), giving 0.11 + 4 × 0.19/9 ≈ 0.194.
				float z = (lData[i]-lData[i-1])/(lInd[i]-lInd[i-1]);
				dragCoefA = lData[i-1]+(angle-lInd[i-1])*z;
				return dragCoefA;
			}
		}
		return dragCoefA;
	}
	
	
	}
