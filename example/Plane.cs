/*
 * Builds and flies the fixed-wing example. setContext points the shared Context at the content
 * server. build makes the plane 50 units above the floor at y = 0, with wings, a servo-driven tail
 * and rudder, two engines and three wheels. report reads parts back by the names and paths build
 * gives them, so renaming a part here breaks report.
 */
using UnityEngine;
using System;

// the plane, built in code as a scene would hold it; forward is +x, up is +y
public class Plane
{
	// as the game's menus set it: the downloaded plane at skill 2, from the content server at address
	public static void setContext(string address){
		Context ctx=Context.getContext();
		ctx.curModel="plane";
		ctx.curSkill=2;
		ctx.appID="rcsim";
		ctx.webAddress=address;
		ctx.wind.windScriptName="SummerDay3";
		ctx.wind.loadFlag=1;
	}
	
	public static GameObject build(){
		GameObject plane=new GameObject("plane");
		plane.transform.position=new Vector3(0,50,0);
		plane.AddComponent<Rigidbody>();
		plane.AddComponent<AudioSource>();
		plane.AddComponent<ModelContext>();
		// the flight model, which ModelContext hides
		GameObject fmodel=Example.child(plane,"fmodel");
		// Each wing half sits 0.4 to one side, with a 0.25 chord and a 0.7 span, and is turned 4
		// degrees about z so that its +x leading edge rises.
		surface<Surface>(fmodel,"wingL",new Vector3(0,0,0.4f),0.25f,0.7f).transform.localRotation=Quaternion.Euler(0,0,4);
		surface<Surface>(fmodel,"wingR",new Vector3(0,0,-0.4f),0.25f,0.7f).transform.localRotation=Quaternion.Euler(0,0,4);
		// Channel 2 is the one pilot moves for elevator, and the tail is a child of the servo, so
		// turning the servo turns the tail.
		Servo elevator=servo(fmodel,"elevatorServo",new Vector3(-0.8f,0,0),2);
		Surface1 tail=surface<Surface1>(elevator.gameObject,"tail",new Vector3(),0.15f,0.4f);
		tail.washCoef=0.5f;
		// This must match the name given to the first engine below.
		tail.propObjectName="propeller1";
		Servo rudder=servo(fmodel,"rudderServo",new Vector3(-0.8f,0.1f,0),4);
		rudder.rotAxis=new Vector3(0,1,0);
		// Turning the flat x–z rectangle 90 degrees about x stands it in the x–y plane, so the fin
		// is vertical.
		surface<Surface>(rudder.gameObject,"fin",new Vector3(),0.15f,0.2f).transform.localRotation=Quaternion.Euler(90,0,0);
		// the engines push along their own y, turned to +x
		Propeller1 prop=engine<Propeller1>(fmodel,"propeller1");
		prop.propDampCoef=1;
		prop.xRotDampCoef=1;
		prop.yRotDampCoef=1;
		prop.zRotDampCoef=1;
		GameObject propMesh=Example.child(prop.gameObject,"propMesh");
		propMesh.AddComponent<MeshFilter>();
		propMesh.AddComponent<Renderer>();
		propMesh.AddComponent<PropRender>().type=1;
		engine<Propeller>(fmodel,"engine2");
		GameObject prop1=Example.child(fmodel,"prop1");
		// At 0.55 along x, this collider sits just ahead of both engines, which are at 0.5.
		prop1.transform.localPosition=new Vector3(0.55f,0,0);
		prop1.AddComponent<Collider>();
		prop1.AddComponent<PropColider>();
		wheel(plane,"nose",new Vector3(0.4f,-0.15f,0));
		wheel(plane,"left",new Vector3(-0.05f,-0.15f,0.2f));
		wheel(plane,"right",new Vector3(-0.05f,-0.15f,-0.2f));
		return plane;
	}
	
	// a WheelCollider with Wheel, and the visual wheel under a holder that WheelsRender moves
	private static void wheel(GameObject plane,string name,Vector3 pos){
		GameObject col=Example.child(plane,name+"Col");
		col.transform.localPosition=pos;
		col.AddComponent<WheelCollider>();
		col.AddComponent<Wheel>();
		GameObject holder=Example.child(plane,name+"Holder");
		holder.transform.localPosition=pos;
		GameObject visual=Example.child(holder,name);
		visual.AddComponent<MeshFilter>();
		visual.AddComponent<Renderer>();
		visual.AddComponent<WheelsRender>();
	}
	
	// a flat rectangle in its own x (chord) and z (span)
	private static T surface<T>(GameObject parent,string name,Vector3 pos,float chord,float span) where T:Component,new(){
		GameObject go=Example.child(parent,name);
		go.transform.localPosition=pos;
		Mesh mesh=new Mesh();
		// The corners are centred on the object's origin; for example, chord 0.25 and span 0.7
		// give x from -0.125 to 0.125 and z from -0.35 to 0.35.
		mesh.vertices=new Vector3[]{new Vector3(-chord/2,0,-span/2),new Vector3(chord/2,0,-span/2),new Vector3(chord/2,0,span/2),new Vector3(-chord/2,0,span/2)};
		go.AddComponent<MeshFilter>().sharedMesh=mesh;
		go.AddComponent<Renderer>();
		return go.AddComponent<T>();
	}
	
	private static Servo servo(GameObject parent,string name,Vector3 pos,int channel){
		GameObject go=Example.child(parent,name);
		go.transform.localPosition=pos;
		Servo s=go.AddComponent<Servo>();
		s.channel=channel;
		return s;
	}
	
	private static T engine<T>(GameObject parent,string name) where T:Component,new(){
		GameObject go=Example.child(parent,name);
		go.transform.localPosition=new Vector3(0.5f,0,0);
		go.transform.localRotation=Quaternion.Euler(0,0,-90);
		return go.AddComponent<T>();
	}
	
	public static Transform part(GameObject plane,string path){
		// Paths are relative to fmodel, such as "propeller1/propMesh", and a wrong path gives
		// null.
		return plane.transform.Find("fmodel/"+path);
	}
	
	// throttle up, then some elevator and some rudder
	public static void pilot(float t){
		Controller ctl=Context.getContext().ctl;
		// Channel 3 is held at -0.3 the whole time, while channels 2 and 4 match the elevator and
		// rudder servos.
		ctl.setAxis(3,-0.3f);
		ctl.setAxis(2,t>3&&t<=4?0.2f:0);
		ctl.setAxis(4,t>5&&t<=6?0.3f:0);
	}
	
	public static void report(float t){
		Context ctx=Context.getContext();
		GameObject plane=ctx.modelObject;
		WheelCollider nose=plane.transform.Find("noseCol").GetComponent<WheelCollider>();
		// This is the elevator's chord direction as the servo has turned it, and atan2 of it gives
		// the deflection; for example, a chord of (cos 5°, sin 5°) prints 5.0.
		Vector3 chord=part(plane,"elevatorServo").localRotation*new Vector3(1,0,0);
		Console.WriteLine("t="+t.ToString("F0")+" s  pos="+plane.transform.position+" vel="+plane.rigidbody.velocity
			+" airSpeed="+ctx.airSpeed.ToString("F2")+" groundSpeed="+ctx.groundSpeed.ToString("F2")+" rpm="+ctx.mctx.rpm.ToString("F2")
			+" elevator="+(Math.Atan2(chord.y,chord.x)*180/Math.PI).ToString("F1")+" deg propAlpha="+part(plane,"propeller1/propMesh").gameObject.renderer.material.color.a.ToString("F2")
			+" noseSteer="+nose.steerAngle.ToString("F1")+" noseBrake="+nose.brakeTorque.ToString("F4")+" noseHeight="+plane.transform.Find("noseHolder").localPosition.y.ToString("F3"));
	}
}
