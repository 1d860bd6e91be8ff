/*
 * Sets up the helicopter run for the example start. setContext fills the shared Context first.
 * build then makes the object tree that HeliController works on. After that, the start calls pilot
 * before every step and report once every 50 steps.
 */
using UnityEngine;
using System;

// the helicopter, built in code as a scene would hold it
public class Heli
{
	// as the game's menus set it: the bundled heli at skill 2, and the wind
	public static void setContext(){
		Context ctx=Context.getContext();
		ctx.curModel="heli";
		ctx.curSkill=2;
		ctx.resourceTable["heli"]="models/heli/";
		ctx.wind.windScriptName="SummerDay3";
		ctx.wind.loadFlag=1;
	}
	
	public static GameObject build(){
		GameObject heli=new GameObject("heli");
		heli.transform.position=new Vector3(0,1,0);
		heli.AddComponent<Rigidbody>();
		heli.AddComponent<AudioSource>();
		HeliController hc=heli.AddComponent<HeliController>();
		hc.rocket=new GameObject("rocket");
		hc.rocket.AddComponent<Rigidbody>();
		hc.rocket.AddComponent<Collider>();
		GameObject body=Example.child(heli,"body");
		// These names must stay as they are, because bladeAlpha finds the blade by the path
		// body/rotorBlades_mov/rotorBlades_rot/blade and throws if any part of it is missing.
		GameObject rotor=Example.child(body,"rotorBlades_mov");
		rotorPart(Example.child(rotor,"rotorBlades_rot"));
		Example.child(rotor,"mainrotor").AddComponent<Collider>();
		rotorPart(Example.child(Example.child(body,"tailBlades_mov"),"tailBlades_rot"));
		return heli;
	}
	
	// a blade that HeliController spins and fades
	private static void rotorPart(GameObject part){
		GameObject blade=Example.child(part,"blade");
		blade.AddComponent<MeshFilter>();
		blade.AddComponent<Renderer>();
	}
	
	public static float bladeAlpha(GameObject heli){
		return heli.transform.Find("body/rotorBlades_mov/rotorBlades_rot/blade").gameObject.renderer.material.color.a;
	}
	
	// climb, hover, some cyclic, a rocket, some tail
	public static void pilot(float t){
		Controller ctl=Context.getContext().ctl;
		ctl.setAxis(3,t<2?0.8f:0.4f);
		ctl.setAxis(2,t>3&&t<=3.5f?0.3f:0);
		ctl.setAxis(4,t>5&&t<=5.5f?0.5f:0);
		// This uses a tolerance instead of t==4 because t is a step count times Time.deltaTime and
		// may not land on 4 exactly; channel 5 is not set back here, so it stays 1 afterwards.
		if(Math.Abs(t-4)<0.01f){
			ctl.setAxis(5,1);
		}
	}
	
	public static void report(float t){
		Context ctx=Context.getContext();
		GameObject heli=ctx.modelObject;
		Console.WriteLine("t="+t.ToString("F0")+" s  pos="+heli.transform.position+" vel="+heli.rigidbody.velocity
			+" up="+heli.transform.up+" airSpeed="+ctx.airSpeed.ToString("F2")+" wind="+ctx.windVect+" bladeAlpha="+bladeAlpha(heli).ToString("F3"));
		// GameObject.Find returns the newest object with that name, so if several clones exist
		// only the latest rocket is printed.
		GameObject rocket=GameObject.Find("rocket(Clone)");
		if(rocket!=null){
			Console.WriteLine("      rocket pos="+rocket.transform.position+" vel="+rocket.rigidbody.velocity);
		}
	}
}
