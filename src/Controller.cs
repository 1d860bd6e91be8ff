using System.Collections.Generic;

// the transmitter's channels, set as a pilot would
public class Controller
{
	private Dictionary<int,float> axes=new Dictionary<int,float>();
	
	public float getAxis(int channel){
		float f;
		axes.TryGetValue(channel,out f);
		return f;
	}
	
	public void setAxis(int channel,float value){
		axes[channel]=value;
	}
}
