/*
 * Sets up a model's rigidbody from loaded parameters and registers itself in the shared Context as
 * ctx.mctx, which other scripts read for body and rpm. Awake runs setParams and then applies mass,
 * centre of mass and inertia, so parameter values replace the inspector defaults. After a crash is
 * flagged, collision checks stop.
 */
using UnityEngine;
using System;

public class ModelContext:MonoBehaviour
{
	Context ctx;
	public float crashFlag;
	Transform transform;
	
	public Rigidbody body;
	public float rpm;
	
	int i=0;
	int k=0;
	public System.Collections.Hashtable wheels=new System.Collections.Hashtable();
	public Vector3 CG=new Vector3(-0.1f,0,0);
	
	public Vector3 inertiaTensor=new Vector3(0.1f,0.1f,0.1f);
	
	public float mass=1f;
	
	
	public float liftCoef=1.0f;
	public float dragCoef=1.0f;
	public float inducedDragCoef=1.0f;
	//===========================================
	void Awake()
	{
		ctx=Context.getContext();
		transform=gameObject.transform;
		
		// Registered in Awake, so a Start method elsewhere can already reach ctx.mctx.
		ctx.mctx=this;
		ctx.crashFlag=0;
		ctx.modelObject=this.gameObject;
		

		ctx.curItem=ctx.getModelGameItem(ctx.curModel);
		if(ctx.forceLoadParams){
			if(ctx.resourceTable[ctx.curItem.productIdentifier]!=null){
				ctx.curItem.paramLines=ctx.readResourceText((string)ctx.resourceTable[ctx.curItem.productIdentifier]+"params");
			}
			else{
				ctx.curItem.paramLines=ctx.getFile(ctx.webAddress, ctx.appID, ctx.curItem.productIdentifier, "params.txt");
			}
			ctx.curItem.loadParams();
		}
		setParams(ctx.curItem);
		body=gameObject.GetComponent<Rigidbody>();
		
		ctx.mobj=GameObject.Find("fmodel");
		gameObject.rigidbody.centerOfMass=CG;
		gameObject.rigidbody.mass=mass;
		gameObject.rigidbody.inertiaTensor=inertiaTensor;
		gameObject.rigidbody.inertiaTensorRotation=new Quaternion(0,0,0,1);
		// hideGO sets renderer.enabled to its bool, so passing false turns the fmodel renderers
		// off. Update repeats this once on its first frame.
		hideGO(false,GameObject.Find("fmodel"));
	}
	
	/// <summary>
	/// Mass, CG and inertiaTensor come from row ctx.curSkill-1, and each keeps its field value when
	/// the parameter returns P_ERR or less, or vErr.
	/// </summary>
	public void setParams(GameItem gi){
		if(gi==null){
			return;
		}
		float f=0;
		f=gi.getParamNum("mass",ctx.curSkill-1);
		if(f>GameItem.P_ERR){
			mass=f;
		}
		
		Vector3 v;
		v=gi.getParamVect("CG",ctx.curSkill-1);
		if(v!=GameItem.vErr){
			CG=v;
		}
		
		v=gi.getParamVect("inertiaTensor",ctx.curSkill-1);
		if(v!=GameItem.vErr){
			inertiaTensor=v;
		}
	}
	// Use this for initialization
	void Start ()
	{
		// Starts the model moving upward at 1 unit per second. ctx.mctx.body is this object's
		// rigidbody, which Awake set.
		ctx.mctx.body.velocity=new Vector3(0,1,0);
		Debug.Log("model context start");
	}
	
	// Update is called once per frame
	void  Update ()
	{
		ctx=Context.getContext();
		if(ctx==null){
			return;
		}
		if(ctx.ctl==null){
			return;
		}


		i++;
		if(i==1){
			hideGO(false,GameObject.Find("fmodel"));
		}
	}
	public void hideFModel(bool hide){
		for(int i=0;i<gameObject.transform.childCount;i++){
			if(gameObject.transform.GetChild(i).name=="fmodel"){
					hideGO(hide,gameObject.transform.GetChild(i).gameObject);
			}
		}
	}
	
	/// <summary>
	/// Recursive, so every renderer in the subtree of go gets the same enabled value.
	/// </summary>
	public void hideGO(bool hide,GameObject go){
		if(go==null){
			return;
		}
		if(go.GetComponent<Renderer>()!=null){
			go.GetComponent<Renderer>().enabled=hide;
		}
		for(int j=0;j<go.transform.childCount;j++){
			hideGO(hide,go.transform.GetChild(j).gameObject);
		}
		

	}	
	//================================
	void OnCollisionStay(Collision collision)
	{
		if(collision==null){
			return;
		}
		if(collision.contacts==null){
			return;
		}
		if(collision.contacts.Length==0){
			return;
		}
		if(ctx.crashFlag!=0){
			return;
		}
		k++;
		for(int i=0;i<collision.contacts.Length;i++){
			ContactPoint contact=collision.contacts[i];
			// A contact that involves a collider named prop1 on either side sets crashFlag, and
			// later contacts are ignored.
			if(contact.thisCollider.name.Equals("prop1")||contact.otherCollider.name.Equals("prop1")){
				if(ctx.crashFlag==0){
				ctx.crashFlag = 1;
				}
			}
		}
	}
}
