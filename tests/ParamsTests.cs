using System.Linq;
using UnityEngine;
using Xunit;

public class ParamsTests : World, IClassFixture<ContentServer>
{
	private ContentServer server;
	
	public ParamsTests(ContentServer server){
		this.server=server;
	}
	
	private HeliController startHeli(){
		GameObject heli=Heli.build();
		heli.SendMessage("Start");
		return heli.GetComponent<HeliController>();
	}
	
	[Fact]
	public void bundledModelParams(){
		Heli.setContext();
		HeliController hc=startHeli();
		Assert.Equal(new float[]{1.1f,5.5f,0.8f,2.1f,1.9f,11},new float[]{hc.cyclicCoef,hc.tailCoef,hc.coningCoef,hc.thrustCoef,hc.pitchCoefThrust,hc.pitchThrustSpd});
		
		GameItem gi=ctx.getModelGameItem("heli");
		gi.paramLines=gi.paramLines.Where(l=>!l.StartsWith("tailCoef")).ToArray();
		gi.loadParams();
		ctx.forceLoadParams=false;
		hc=startHeli();
		Assert.Equal(1.1f,hc.cyclicCoef);
		Assert.Equal(6f,hc.tailCoef);
	}
	
	private Rigidbody awakePlane(string address){
		ctx.curModel="plane";
		ctx.curSkill=2;
		ctx.appID="rcsim";
		ctx.webAddress=address;
		GameObject plane=new GameObject("plane");
		Rigidbody body=plane.AddComponent<Rigidbody>();
		plane.AddComponent<ModelContext>();
		plane.SendMessage("Awake");
		return body;
	}
	
	[Fact]
	public void downloadedModelParams(){
		Rigidbody body=awakePlane(server.address);
		Assert.Equal(1.0f,body.mass);
		Assert.Equal(new Vector3(-0.04f,0,0),body.centerOfMass);
		Assert.Equal(new Vector3(0.15f,0.25f,0.15f),body.inertiaTensor);
		
		body=awakePlane("http://127.0.0.1:"+freePort());
		Assert.Null(ctx.getFile(ctx.webAddress,"rcsim","plane","params.txt"));
		Assert.Equal(1f,body.mass);
		Assert.Equal(new Vector3(-0.1f,0,0),body.centerOfMass);
	}
	
	[Fact]
	public void gameItemRules(){
		GameItem gi=new GameItem();
		gi.paramLines=new string[]{"// mass 5","thrustCoef 2 3 // 4","CG 1 2 3 4 5"};
		gi.loadParams();
		Assert.Equal(3f,gi.getParamNum("thrustCoef",1));
		Assert.Equal(GameItem.P_ERR,gi.getParamNum("thrustCoef",2));
		Assert.Equal(GameItem.P_ERR,gi.getParamNum("mass",0));
		Assert.Equal(new Vector3(1,2,3),gi.getParamVect("CG",0));
		Assert.Equal(GameItem.vErr,gi.getParamVect("CG",1));
	}
}
