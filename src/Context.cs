using UnityEngine;
using System;
using System.Collections;
using System.Net.Http;

// the one context of the program: the model in play, the pilot's controller, the wind and what the menus set
public class Context
{
	private static Context context;
	private static HttpClient http=new HttpClient(){Timeout=TimeSpan.FromSeconds(10)};
	
	public GameObject modelObject;
	public GameObject mobj;
	public Controller ctl;
	public ModelContext mctx;
	public GameItem curItem;
	public string curModel;
	public int curSkill=1;
	public int crashFlag;
	public bool crashTest;
	public bool fire;
	public bool forceLoadParams=true;
	// productIdentifier to the resource folder of a bundled model
	public Hashtable resourceTable=new Hashtable();
	// the content server and this app's id there
	public string webAddress;
	public string appID;
	public Wind wind;
	public Vector3 windVect;
	public float groundSpeed;
	public float airSpeed;
	private Hashtable gameItems=new Hashtable();
	
	private Context(){
		ctl=new Controller();
		wind=new Wind(this);
	}
	
	public static Context getContext(){
		if(context==null){
			context=new Context();
		}
		return context;
	}
	
	public GameItem getModelGameItem(string productIdentifier){
		GameItem gi=(GameItem)gameItems[productIdentifier];
		if(gi==null){
			gi=new GameItem();
			gi.productIdentifier=productIdentifier;
			gameItems[productIdentifier]=gi;
		}
		return gi;
	}
	
	public string[] readResourceText(string name){
		TextAsset txt=(TextAsset)Resources.Load(name,typeof(TextAsset));
		if(txt==null){
			return null;
		}
		return splitLines(txt.text);
	}
	
	// webAddress/appID/productIdentifier/fileName from the content server, null when nothing answers
	public string[] getFile(string webAddress,string appID,string productIdentifier,string fileName){
		try{
			HttpResponseMessage r=http.GetAsync(webAddress+"/"+appID+"/"+productIdentifier+"/"+fileName).Result;
			if(!r.IsSuccessStatusCode){
				return null;
			}
			return splitLines(r.Content.ReadAsStringAsync().Result);
		}
		catch(Exception){
			return null;
		}
	}
	
	private static string[] splitLines(string s){
		return s.Split(new char[]{'\r','\n'},StringSplitOptions.RemoveEmptyEntries);
	}
}
