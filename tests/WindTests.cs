using System.Globalization;
using UnityEngine;
using Xunit;

public class WindTests : World
{
	[Fact]
	public void windField(){
		Wind wind=ctx.wind;
		// Until a script is loaded there is no wind anywhere.
		Assert.Equal(new Vector3(),wind.getWindVect(new Vector3(1,2,3)));
		wind.loadFlag=1;
		// The first calcWind with loadFlag 1 loads SummerDay3.
		wind.calcWind(0.02f);
		// SummerDay3: breeze at 3 m/s along x times gusts, which is 1 for its first 6 s
		Assert.Equal(new Vector3(3,0,0),wind.getWindVect(new Vector3(1,2,3)));
		// at 7 s the gust is at its top: 1 + 0.5 x gustShape(0.5) = 1.5, so 4.5 m/s
		wind.calcWind(6.98f);
		Vector3 w=wind.getWindVect(new Vector3(1,2,3));
		Assert.Equal(4.5f,w.x,3);
		// windDir 90 turns it about y, from x to -z
		wind.windDir=90;
		w=wind.getWindVect(new Vector3(1,2,3));
		Assert.Equal(0f,w.x,3);
		Assert.Equal(-4.5f,w.z,3);
	}
	
	[Fact]
	public void windFiles(){
		WindScript ws=WindCurve.loadScript("wind","script1");
		WindDef wd=ws.winDef[0];
		Assert.Equal("breeze",wd.name);
		Assert.Equal(2f,wd.winGenSpeed);
		// The script's 90 degrees is kept in radians.
		Assert.Equal(Mathf.PI/2,wd.windRotVec.y,4);
		Assert.Equal(WindCurve.COMPOUND_CURVE,wd.winGen[0].type);
		Assert.Equal(8f,wd.winGen[0].duration);
		new WindCurve().loadTest();
		Assert.Equal("Summer day 3",WindCurve.getScriptName("wind","SummerDay3"));
		Assert.Equal(new string[]{"A steady breeze with gusts"},WindCurve.getScriptDesc("wind","SummerDay3"));
	}
	
	[Fact]
	public void curveRules(){
		// base: 1 + 2t + 2 x bump(t), t = x / 4
		WindCurve c=WindCurve.load("wind","gustShape",0,2,4,1,3);
		Assert.Equal(2.5f,c.getValue(1));
		// The curve repeats every 4, so 5 reads as 1.
		Assert.Equal(2.5f,c.getValue(5));
		c.noRepeat=1;
		// With noRepeat, x below 0 gives the start value 1 and past 4 the end value 3.
		Assert.Equal(1f,c.getValue(-1));
		Assert.Equal(3f,c.getValue(5));
		
		c=WindCurve.load("wind","gusts",0,1,-1,0,0);
		Assert.Equal(1f,c.getValue(3));
		Assert.Equal(1.25f,c.getValue(6.5f));
		Assert.Equal(1.5f,c.getValue(7));
		// levels 0 to 2 over the 8 s: half way at 4 s, on the steady 1
		c=WindCurve.load("wind","gusts",0,1,-1,0,2);
		Assert.Equal(2f,c.getValue(4));
		
		// a machine whose decimal separator is a comma reads the files the same
		CultureInfo culture=CultureInfo.CurrentCulture;
		CultureInfo comma=(CultureInfo)CultureInfo.InvariantCulture.Clone();
		comma.NumberFormat.NumberDecimalSeparator=",";
		comma.NumberFormat.NumberGroupSeparator=".";
		CultureInfo.CurrentCulture=comma;
		c=WindCurve.load("wind","gusts",0,1,-1,0,0);
		// Restored before asserting, so a failing assert does not leave the comma culture to later
		// tests.
		CultureInfo.CurrentCulture=culture;
		Assert.Equal(1.25f,c.getValue(7.5f));
		
		// A script that does not exist gives null.
		Assert.Null(WindCurve.loadScript("wind","noname"));
	}
}
