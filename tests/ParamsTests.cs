/*
 * Checks how model parameters are read. A bundled heli takes its coefficients from its param
 * lines. GameItem reads the numbers after a name, ignores text after //, and gives P_ERR or vErr
 * for a name or index it lacks.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ParamsTests : World
{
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
		// The trimmed lines are reloaded and forceLoadParams is switched off before the next
		// Start, which then gives tailCoef 6 instead of 5.5 while cyclicCoef stays 1.1.
		ctx.forceLoadParams=false;
		hc=startHeli();
		Assert.Equal(1.1f,hc.cyclicCoef);
		Assert.Equal(6f,hc.tailCoef);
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
