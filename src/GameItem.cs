/*
 * Parses a model's parameter lines into number arrays keyed by name. loadParams must run after
 * paramLines is set, and the getters return P_ERR or vErr for a missing name or index.
 */
using UnityEngine;
using System.Collections;

// a model and its params: each line "name n1 n2 ...", "//" starts a comment
public class GameItem
{
	public const float P_ERR=-1e9f;
	public static Vector3 vErr=new Vector3(P_ERR,P_ERR,P_ERR);
	
	public string productIdentifier;
	public string[] paramLines;
	private Hashtable paramTable=new Hashtable();
	
	public void loadParams(){
		paramTable.Clear();
		if(paramLines==null){
			return;
		}
		foreach(string line in paramLines){
			string s=line.Trim();
			int i=s.IndexOf(" ");
			// Lines without a space are skipped, and a repeated name keeps its last line.
			if(i<=0||s.StartsWith("//")){
				continue;
			}
			float[] f=WindCurve.loadNumbers(s.Substring(i));
			if(f!=null){
				paramTable[s.Substring(0,i)]=f;
			}
		}
	}
	
	public float getParamNum(string name,int i){
		float[] f=(float[])paramTable[name];
		if(f==null||i<0||i>=f.Length){
			return P_ERR;
		}
		return f[i];
	}
	
	// the i-th group of three numbers
	public Vector3 getParamVect(string name,int i){
		float[] f=(float[])paramTable[name];
		// For example, i=1 needs at least six numbers.
		if(f==null||i<0||i*3+2>=f.Length){
			return vErr;
		}
		return new Vector3(f[i*3],f[i*3+1],f[i*3+2]);
	}
}
