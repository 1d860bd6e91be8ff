/*
 * Marks a crash in the shared Context when a new collision has a contact on a collider named
 * prop1, on either side. It logs the collided object and each contact's collider names. Context is
 * fetched again on each collision, and crashFlag is set only while it is still 0.
 */
using UnityEngine;
using System;

public class PropColider:MonoBehaviour
{
    Context ctx;
	int k=0;
	
	// Use this for initialization
	void Start ()
	{
		ctx=Context.getContext();
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	
	void OnCollisionEnter( Collision collision ){
		Debug.Log("Collided with "+collision.gameObject.name );
		
		Debug.Log("col len=" +collision.contacts.Length);
		if(collision.contacts.Length==0){
			return;
		}
		ctx=Context.getContext();
		k++;
		for(int i=0;i<collision.contacts.Length;i++){
			ContactPoint contact=collision.contacts[i];
			Debug.Log("22222222"+k+" len="+collision.contacts.Length+" contact.thisCollider.name= "+contact.thisCollider.name+" contact.otherCollider.name= "+contact.otherCollider.name+" "+i);
			if(contact.thisCollider.name.Equals("prop1")||contact.otherCollider.name.Equals("prop1")){
				if(ctx.crashFlag==0){
				ctx.crashFlag = 1;
				}
				Debug.Log("222 contact.thisCollider.name= "+contact.thisCollider.name+" contact.otherCollider.name= "+contact.otherCollider.name+" "+i);
			}
		}
	}
}
