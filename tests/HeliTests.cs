/*
 * Builds a helicopter and drives it with the engine's messages to check how it responds: each
 * control channel lifts, sinks, tilts or turns it, fixed pitch leaves it still below a collective
 * threshold, the rocket channel launches one clone per press, Fire1 fires once per frame, and the
 * context decides which contacts count as a crash. The constructor sets the context, then builds
 * and starts one heli for the single-message tests, while fly builds a fresh heli for each flight.
 */
using UnityEngine;
using Xunit;

public class HeliTests : World
{
	private GameObject heli;
	
	public HeliTests(){
		Heli.setContext();
		heli=Heli.build();
		Example.start(heli);
	}
	
	// a new heli, flown from rest with one channel set, collective near hover
	private GameObject fly(int axis,float value,int steps){
		GameObject heli=Heli.build();
		Example.start(heli);
		// A new Controller drops the channels set by the previous fly call, since getAxis gives 0
		// for a channel never set, so only collective 0.48 and the chosen channel act.
		ctx.ctl=new Controller();
		ctx.ctl.setAxis(3,0.48f);
		ctx.ctl.setAxis(axis,value);
		for(int i=0;i<steps;i++){
			Example.step(heli);
		}
		return heli;
	}
	
	[Fact]
	public void flight(){
		Assert.True(fly(3,1,10).rigidbody.velocity.y>0);
		// the steps load and move SummerDay3, whose wind the heli reads
		Assert.Equal(new Vector3(3,0,0),ctx.windVect);
		// 10 steps of 0.02 s under gravity alone reach -1.962 m/s, so asking for twice that proves
		// low collective pushes the heli down and does not just stop lifting it.
		Assert.True(fly(3,-1,10).rigidbody.velocity.y<-2*9.81f*0.2f);
		// Channels 2, 1 and 4 each get 20 steps and must tip the rotor axis toward +x, tip it
		// toward -z, and swing the body's x axis toward -z, each by more than 0.05.
		Assert.True(fly(2,1,20).transform.up.x>0.05f);
		Assert.True(fly(1,1,20).transform.up.z<-0.05f);
		Assert.True(fly(4,1,20).transform.TransformDirection(1,0,0).z<-0.05f);
		Assert.True(Heli.bladeAlpha(fly(3,1,1))<Heli.bladeAlpha(fly(3,0,1)));
	}
	
	[Fact]
	public void fixedPitch(){
		heli.GetComponent<HeliController>().fixedPithFlag=1;
		// The velocity is still zero after Start, so with the flag set a collective of -0.9 must
		// move nothing, while -0.7 lifts the heli: the threshold lies between them.
		ctx.ctl.setAxis(3,-0.9f);
		heli.SendMessage("FixedUpdate");
		Assert.Equal(new Vector3(),heli.rigidbody.velocity);
		ctx.ctl.setAxis(3,-0.7f);
		heli.SendMessage("FixedUpdate");
		Assert.True(heli.rigidbody.velocity.y>0);
	}
	
	[Fact]
	public void rocket(){
		// A tilted and turned heli makes the launch check depend on the heli's own axes rather
		// than the world's.
		heli.transform.rotation=Quaternion.Euler(0,30,10);
		// Find returns the newest object of that name, and objects from earlier tests stay in the
		// static list, so only a different object proves a launch.
		GameObject before=GameObject.Find("rocket(Clone)");
		ctx.ctl.setAxis(5,1);
		heli.SendMessage("FixedUpdate");
		GameObject rocket=GameObject.Find("rocket(Clone)");
		Assert.NotNull(rocket);
		Assert.NotSame(before,rocket);
		Assert.Equal(0f,ctx.ctl.getAxis(5));
		Assert.Equal(heli.transform.position,rocket.transform.position);
		Assert.Equal(heli.transform.TransformDirection(15,2,0),rocket.rigidbody.velocity);
		// Channel 5 was set back to 0 by the launch, so this step must not launch again.
		heli.SendMessage("FixedUpdate");
		Assert.Same(rocket,GameObject.Find("rocket(Clone)"));
		
		// Fire1 down in a frame of two fixed steps fires once, at the next fixed step
		heli.GetComponent<HeliController>().rocket.tag="shot";
		// The rocket object was retagged just above, and Instantiate copies the tag, so only
		// rockets launched from here on are counted as shot.
		Input.buttonDown="Fire1";
		heli.SendMessage("FixedUpdate");
		heli.SendMessage("FixedUpdate");
		heli.SendMessage("Update");
		Input.buttonDown=null;
		Assert.Single(GameObject.FindGameObjectsWithTag("shot"));
		heli.SendMessage("FixedUpdate");
		Assert.Equal(2,GameObject.FindGameObjectsWithTag("shot").Length);
	}
	
	/// <summary>
	/// Builds the contact that the stub physics never produces: this side is the heli's collider at
	/// thisName, the other side is a new object called otherName.
	/// </summary>
	private void touch(string thisName,string otherName){
		Collider c=heli.transform.Find(thisName).gameObject.collider;
		Collider other=new GameObject(otherName).AddComponent<Collider>();
		heli.SendMessage("OnCollisionStay",new Collision(other.gameObject,new ContactPoint(c,other)));
	}
	
	[Fact]
	public void crash(){
		Example.child(heli.transform.Find("body").gameObject,"skid").AddComponent<Collider>();
		// With crashTest off, neither the skid on the floor nor the main rotor on a tree sets
		// crashFlag. With crashTest on, the same tree contact counts, and the rotor on the floor
		// counts even with it off.
		touch("body/skid","FloorCube");
		touch("body/rotorBlades_mov/mainrotor","tree");
		Assert.Equal(0,ctx.crashFlag);
		ctx.crashTest=true;
		touch("body/rotorBlades_mov/mainrotor","tree");
		Assert.Equal(1,ctx.crashFlag);
		
		ctx.crashFlag=0;
		ctx.crashTest=false;
		touch("body/rotorBlades_mov/mainrotor","FloorCube");
		Assert.Equal(1,ctx.crashFlag);
		// After the crash, full collective moves nothing and the sound stays muted.
		ctx.ctl.setAxis(3,1);
		heli.SendMessage("FixedUpdate");
		Assert.Equal(new Vector3(),heli.rigidbody.velocity);
		Assert.True(heli.audio.mute);
	}
}
