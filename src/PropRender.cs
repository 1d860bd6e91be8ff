/*
 * Spins and fades one propeller mesh from ctx.mctx.rpm each frame. Start sets presets for type 1,
 * 2 or 3 over the inspector values. Spin is rpm*rotspd*deltaTime about rotVect.
 */
using UnityEngine;
using System;

public class PropRender:MonoBehaviour
{
	public float type;
	public float rotspd=666f;
	public float trim=0.2f;
	public float tr0=0f;
	public float tr1=0f;
	public float tr2=1.0f;
	public Vector3 rotVect=new Vector3(0,1,0);
	float t;
	float rot;
    Context ctx;
	int i;
	// Use this for initialization
	void  Start ()
	{
		ctx=Context.getContext();
		if(type==1){
			rotspd=666f;
			trim=0.3f;
			tr0=1f;
			tr1=0.4f;
			tr2=0.1f;
		}
		if(type==2){
			rotspd=666f;
			trim=0.2f;
			tr0=0f;
			tr1=0f;
			tr2=0f;
		}
		if(type==3){
			rotspd=21f;
			trim=0.1f;
			tr0=0f;
			tr1=0.1f;
			tr2=0.2f;
		}
	}
	
	// Update is called once per frame
	void  Update ()
	{
		rot=ctx.mctx.rpm*rotspd*Time.deltaTime;
		transform.RotateAroundLocal(rotVect, -rot);
		
		 // trim is kept within 0..0.99 so that the divisor 1-trim below is never zero.
		 if (trim < 0.0f) trim = 0.0f;
		 if (trim > 0.99f) trim = 0.99f;
		 
		 // Alpha is tr0 up to trim, then moves linearly from tr1 toward tr2. For type 1 (trim 0.3,
		 // tr1 0.4, tr2 0.1) at rpm 0.65, this gives 0.4-0.3*0.35/0.7 = 0.25.
		 if (ctx.mctx.rpm <= trim) {
		  t = tr0;
		 } else {
		  t = tr1+(tr2-tr1)*(ctx.mctx.rpm-trim)/(1-trim);
		 }
		setTransp(t);
	}
	
	/// <summary>
	/// Any exception, for example from a missing MeshFilter, is caught and ignored, so the alpha is
	/// left unchanged.
	/// </summary>
	public void setTransp(float t){
		try{
			MeshFilter mf=gameObject.GetComponent<MeshFilter>();
			Color color1=mf.renderer.material.color;
			color1.a=t;
			mf.renderer.material.SetColor("_Color",color1);
		}
		catch(Exception e){
		}
	}
}
