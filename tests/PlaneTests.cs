/*
 * Tests the plane model against a local content server fixture: Awake and Start setup, the
 * fallback values when no server answers, and the flight scripts one message at a time. These
 * cover propeller thrust and damping, prop wash on the tail, wing lift and drag, the lift table of
 * both surface kinds, servo throws by skill, the fading of the spinning prop, propeller crash
 * contacts, and the nose wheel's settings and visuals. The constructor points the context at the
 * fixture and builds a new plane for each test. Most tests then send one message to one part and
 * read the rigidbody, since the stub applies forces to the velocities at once.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class PlaneTests : World, IClassFixture<ContentServer>
{
	private GameObject plane;
	private Rigidbody body;
	
	public PlaneTests(ContentServer server){
		Plane.setContext(server.address);
		plane=Plane.build();
		body=plane.rigidbody;
	}
	
	private GameObject part(string path){
		return Plane.part(plane,path).gameObject;
	}
	
	[Fact]
	public void modelSetup(){
		plane.SendMessage("Awake");
		Assert.Equal(1.0f,body.mass);
		Assert.Equal(new Vector3(-0.04f,0,0),body.centerOfMass);
		Assert.Equal(new Vector3(0.15f,0.25f,0.15f),body.inertiaTensor);
		Assert.False(part("wingL").renderer.enabled);
		Assert.False(part("propeller1/propMesh").renderer.enabled);
		plane.SendMessage("Start");
		// Awake gave a centre of mass of -0.04 and inertia of 0.15/0.25/0.15, not the -0.1 and 0.1
		// used when no server answers, which shows the server's params were applied.
		Assert.Equal(new Vector3(0,1,0),body.velocity);
		ctx.mctx.hideFModel(true);
		Assert.True(part("elevatorServo/tail").renderer.enabled);
	}
	
	[Fact]
	public void noContentServer(){
		// Nothing listens on a free port, so getFile's request fails and its catch turns the
		// failure into null.
		Plane.setContext("http://127.0.0.1:"+freePort());
		body=Plane.build().rigidbody;
		body.gameObject.SendMessage("Awake");
		Assert.Null(ctx.getFile(ctx.webAddress,"rcsim","plane","params.txt"));
		Assert.Equal(1f,body.mass);
		Assert.Equal(new Vector3(-0.1f,0,0),body.centerOfMass);
		Assert.Equal(new Vector3(0.1f,0.1f,0.1f),body.inertiaTensor);
	}
	
	[Fact]
	public void propellerThrust(){
		Example.start(plane);
		GameObject engine=part("engine2");
		ctx.ctl.setAxis(3,1);
		body.velocity=new Vector3();
		engine.SendMessage("FixedUpdate");
		Vector3 push=body.velocity;
		Assert.Equal(1f,ctx.mctx.rpm);
		Assert.True(push.x>0);
		Assert.Equal(0f,push.y,5);
		Assert.False(plane.audio.mute);
		
		// At 20 m/s the gain in speed must stay between 0.01 and 90% of the gain from rest, so
		// thrust has to fall with forward speed.
		body.velocity=new Vector3(20,0,0);
		engine.SendMessage("FixedUpdate");
		Assert.InRange(body.velocity.x-20,0.01f,push.x*0.9f);
		
		// With the crash flag set, the engine adds no velocity, rpm drops to 0 and the sound is
		// muted.
		ctx.crashFlag=1;
		body.velocity=new Vector3();
		engine.SendMessage("FixedUpdate");
		Assert.Equal(new Vector3(),body.velocity);
		Assert.Equal(0f,ctx.mctx.rpm);
		Assert.True(plane.audio.mute);
	}
	
	[Fact]
	public void propellerDamping(){
		Example.start(plane);
		Propeller1 prop=part("propeller1").GetComponent<Propeller1>();
		ctx.ctl.setAxis(3,1);
		body.angularVelocity=new Vector3(1,2,3);
		prop.gameObject.SendMessage("FixedUpdate");
		Vector3 w=body.angularVelocity;
		// In one step, each spin component must drop by between 0.01 and 0.5.
		Assert.InRange(w.x,0.5f,0.99f);
		Assert.InRange(w.y,1.5f,1.99f);
		Assert.InRange(w.z,2.5f,2.99f);
		Assert.Equal(prop.thrust,prop.worldLiftVect.x,5);
		Assert.True(prop.thrust>0);
		
		// With propDampCoef at 0, the spins about x and z stay exactly 1 and 3, so the drop above
		// came from that coefficient.
		prop.propDampCoef=0;
		body.angularVelocity=new Vector3(1,2,3);
		prop.gameObject.SendMessage("FixedUpdate");
		Assert.Equal(3f,body.angularVelocity.z,5);
		Assert.Equal(1f,body.angularVelocity.x,5);
	}
	
	[Fact]
	public void propWash(){
		Example.start(plane);
		ctx.ctl.setAxis(3,1);
		ctx.ctl.setAxis(2,1);
		part("elevatorServo").SendMessage("Update");
		part("propeller1").SendMessage("FixedUpdate");
		GameObject tail=part("elevatorServo/tail");
		// The body is at rest, so any push on the tail comes from the wash of the propeller step
		// just before, acting on the raised elevator.
		body.velocity=new Vector3();
		tail.SendMessage("FixedUpdate");
		Vector3 washed=body.velocity;
		Assert.True(washed.y>0.001f);
		
		// With washCoef at 0, the same still tail gives no force at all.
		tail.GetComponent<Surface1>().washCoef=0;
		body.velocity=new Vector3();
		tail.SendMessage("FixedUpdate");
		Assert.Equal(new Vector3(),body.velocity);
	}
	
	[Fact]
	public void wingLiftAndDrag(){
		Example.start(plane);
		GameObject wing=part("wingL");
		// This step records where the wing is. Moving the plane 0.2 m before the next 0.02 s step
		// gives the 10 m/s ground speed expected below.
		wing.SendMessage("FixedUpdate");
		// 10 m/s forward, the wing at 4 degrees to it
		plane.transform.position+=new Vector3(0.2f,0,0);
		body.velocity=new Vector3(10,0,0);
		wing.SendMessage("FixedUpdate");
		Assert.True(body.velocity.y>0.01f);
		Assert.InRange(body.velocity.x,9,9.999f);
		Assert.Equal(10f,ctx.airSpeed,3);
		Assert.Equal(10f,ctx.groundSpeed,3);
		
		// standing still in the wind of SummerDay3
		ctx.wind.calcWind(0.02f);
		// The plane keeps roughly 10 m/s of body velocity but has not moved since the last step,
		// and the airspeed reads the wind's 3 m/s alone, so the speeds come from the change of
		// place between steps.
		wing.SendMessage("FixedUpdate");
		Assert.Equal(3f,ctx.airSpeed,3);
	}
	
	[Fact]
	public void liftTable(){
		// Both surface kinds must give the same table, reached through the private method by
		// reflection: 0.098 per degree near zero (2.5 gives 0.245 and 5 gives 0.49), the sign
		// flips at -2.5, -0.7 at -16, 0.175 at 95 and -0.8 at -170.
		float[] angles={2.5f,-2.5f,5,-16,95,-170};
		float[] lift={0.245f,-0.245f,0.49f,-0.7f,0.175f,-0.8f};
		foreach(Component s in new Component[]{part("wingL").GetComponent<Surface>(),part("elevatorServo/tail").GetComponent<Surface1>()}){
			MethodInfo m=s.GetType().GetMethod("getLiftCoefV4",BindingFlags.NonPublic|BindingFlags.Instance);
			for(int i=0;i<angles.Length;i++){
				Assert.Equal(lift[i],(float)m.Invoke(s,new object[]{angles[i]}),4);
			}
		}
	}
	
	[Fact]
	public void servo(){
		Servo s=part("elevatorServo").GetComponent<Servo>();
		// by skill: visual, channel 1, another channel
		float[,] angles={{20,2,8},{30,6,14},{45,12,25}};
		for(int skill=1;skill<=3;skill++){
			ctx.curSkill=skill;
			for(int kind=0;kind<3;kind++){
				s.visual=kind==0;
				s.channel=kind==1?1:2;
				s.gameObject.SendMessage("Start");
				Assert.Equal(angles[skill-1,kind],s.angle);
			}
		}
		// The loop leaves skill 3, channel 2 and a servo that is not visual, whose angle is 25, so
		// a stick of 0.5 turns it 12.5 degrees about z, and reverse gives -12.5.
		ctx.ctl.setAxis(2,0.5f);
		s.gameObject.SendMessage("Update");
		Assert.Equal(Quaternion.Euler(0,0,12.5f),s.transform.localRotation);
		s.reverse=true;
		s.gameObject.SendMessage("Update");
		Assert.Equal(Quaternion.Euler(0,0,-12.5f),s.transform.localRotation);
	}
	
	[Fact]
	public void spinningProp(){
		Example.start(plane);
		GameObject mesh=part("propeller1/propMesh");
		// type 1: trim 0.3, alpha 1 below it, from 0.4 down to 0.1 above it
		ctx.mctx.rpm=0.2f;
		mesh.SendMessage("Update");
		Assert.Equal(1f,mesh.renderer.material.color.a);
		Quaternion r=mesh.transform.localRotation;
		ctx.mctx.rpm=0.65f;
		mesh.SendMessage("Update");
		// 0.65 is halfway from the trim of 0.3 to an rpm of 1, and 0.25 is halfway from 0.4 down
		// to 0.1.
		Assert.Equal(0.25f,mesh.renderer.material.color.a,4);
		Assert.NotEqual(r,mesh.transform.localRotation);
	}
	
	private void touch(GameObject to,string message,Collider a,Collider b){
		to.SendMessage(message,new Collision(b.gameObject,new ContactPoint(a,b)));
	}
	
	[Fact]
	public void propellerCrash(){
		Example.start(plane);
		Collider prop1=part("prop1").collider;
		Collider floor=new GameObject("FloorCube").AddComponent<Collider>();
		Collider gear=Example.child(plane,"gear").AddComponent<Collider>();
		// Gear-on-floor contacts, sent both to the plane and to prop1, leave crashFlag at 0. A
		// contact naming prop1 counts, both as the other collider sent to the plane and as this
		// collider sent to prop1.
		touch(plane,"OnCollisionStay",gear,floor);
		touch(prop1.gameObject,"OnCollisionEnter",gear,floor);
		Assert.Equal(0,ctx.crashFlag);
		touch(plane,"OnCollisionStay",floor,prop1);
		Assert.Equal(1,ctx.crashFlag);
		ctx.crashFlag=0;
		touch(prop1.gameObject,"OnCollisionEnter",prop1,floor);
		Assert.Equal(1,ctx.crashFlag);
	}
	
	[Fact]
	public void wheel(){
		Example.start(plane);
		GameObject nose=plane.transform.Find("noseCol").gameObject;
		WheelCollider c=nose.GetComponent<WheelCollider>();
		body.velocity=new Vector3();
		nose.SendMessage("FixedUpdate");
		WheelFrictionCurve fc=new WheelFrictionCurve(){extremumSlip=1,extremumValue=20000,asymptoteSlip=2,asymptoteValue=10000,stiffness=1};
		Assert.Equal(fc,c.forwardFriction);
		Assert.Equal(fc,c.sidewaysFriction);
		Assert.Equal(70f,c.suspensionSpring.spring);
		Assert.Equal(0.05f,c.suspensionSpring.targetPosition);
		Assert.Equal(0.08f,c.suspensionDistance);
		Assert.Equal(0.04f,c.radius);
		Assert.Equal(0.001f,c.brakeTorque,6);
		
		// A rudder of 0.5 steers the nose to -12.5 degrees, opposite in sign to the stick, and
		// with the body at 10 m/s the brake torque reads 0.004, against 0.001 at rest.
		ctx.ctl.setAxis(4,0.5f);
		body.velocity=new Vector3(10,0,0);
		nose.SendMessage("FixedUpdate");
		Assert.Equal(-12.5f,c.steerAngle);
		Assert.Equal(0.004f,c.brakeTorque,6);
	}
	
	[Fact]
	public void wheelVisual(){
		Example.start(plane);
		// The collider's FixedUpdate runs first, so its travel of 0.08 and radius of 0.04 are set
		// before the visual reads them.
		plane.transform.Find("noseCol").gameObject.SendMessage("FixedUpdate");
		Transform holder=plane.transform.Find("noseHolder");
		GameObject visual=holder.Find("nose").gameObject;
		// 50 m up: full travel 0.08, adjCoef 0.01
		visual.SendMessage("Update");
		Assert.Equal(-0.15f-0.08f+0.01f,holder.localPosition.y,4);
		// the collider 0.1 above the floor: down by 0.1 less the radius 0.04
		plane.transform.position=new Vector3(0,0.25f,0);
		visual.SendMessage("Update");
		Assert.Equal(-0.15f-0.06f+0.01f,holder.localPosition.y,4);
		// 60 rpm turns it by 7.2 degrees in a step
		plane.transform.Find("noseCol").GetComponent<WheelCollider>().rpm=60;
		// 60 rpm is one turn a second, so 360 degrees times the 0.02 s step gives 7.2 degrees.
		visual.SendMessage("Update");
		Vector3 d=visual.transform.localRotation*new Vector3(1,0,0);
		Assert.Equal(7.2f,(float)(Math.Atan2(d.y,d.x)*180/Math.PI),3);
	}
}
