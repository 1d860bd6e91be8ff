using UnityEngine;
using System;

// The start: Unity can't run here, so this plays the engine's part. It sets the Context as the game's
// menus would, builds the model in code, calls the scripts as the engine does and prints the flight.
// dotnet run --project example -- heli, or -- plane http://127.0.0.1:8000 with the content server stand-in
public class Example
{
	public static void Main(string[] args){
		string model=args.Length>0?args[0]:"heli";
		if(model=="heli"){
			Heli.setContext();
			run(Heli.build(),Heli.pilot,Heli.report);
		}
		else if(model=="plane"){
			Plane.setContext(args.Length>1?args[1]:null);
			run(Plane.build(),Plane.pilot,Plane.report);
		}
		else{
			Console.WriteLine("usage: dotnet run --project example -- heli | plane ADDRESS");
		}
	}
	
	// a new object at its parent's place
	public static GameObject child(GameObject parent,string name){
		GameObject go=new GameObject(name);
		go.transform.parent=parent.transform;
		go.transform.localPosition=new Vector3();
		go.transform.localRotation=Quaternion.identity;
		return go;
	}
	
	// Awake and Start on every object
	public static void start(GameObject root){
		root.BroadcastMessage("Awake");
		root.BroadcastMessage("Start");
	}
	
	// one fixed step of the engine
	public static void step(GameObject root){
		Context.getContext().wind.calcWind(Time.deltaTime);
		root.BroadcastMessage("FixedUpdate");
		Physics.Simulate(Time.deltaTime);
		root.BroadcastMessage("Update");
	}
	
	// about 8 s of flight, a line for each simulated second
	private static void run(GameObject root,Action<float> pilot,Action<float> report){
		start(root);
		Context ctx=Context.getContext();
		if(ctx.curItem!=null&&ctx.curItem.paramLines==null){
			Console.WriteLine(ctx.curModel+": no params from "+ctx.webAddress+", the defaults are kept");
		}
		for(int i=1;i<=400;i++){
			pilot(i*Time.deltaTime);
			step(root);
			if(i%50==0){
				report(i*Time.deltaTime);
			}
		}
	}
}
