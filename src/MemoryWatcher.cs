/*
 * Tallies register and unregister calls per key, using each object's ToString as the key,
 * alongside overall totals, and DumpGui logs the totals and the per-key table. Instance finds an
 * existing component in the scene, or else creates a GameObject named MemoryWatcher that carries
 * one.
 */
using UnityEngine;
using System.Collections.Generic;
/*
 * 
 * counts UIMenu event register/unregister calls...
 *  make it act as a singleton...
 * 
 * */

public sealed class MemoryWatcher : MonoBehaviour
{
	private int iRegisterEvents=0;
	private int iUnRegisterEvents=0;
	Dictionary<string,int> EventList = new Dictionary<string, int>();
	
	public MemoryWatcher()
	{
		
	}
	
	private static MemoryWatcher instance = null;
	public static MemoryWatcher Instance
	{
		get
		{
		
			// Unity's bool conversion treats a destroyed component as false, so a destroyed
			// instance is found or created again.
			if(!instance)
			{
				instance = (MemoryWatcher)FindObjectOfType(typeof(MemoryWatcher));
				if(!instance)
				    instance = new GameObject("MemoryWatcher").AddComponent<MemoryWatcher>();
			}
				
			return instance;
		}
	}
	
	public void RegEvent(object _event)
	{
		if(_event==null)
			return;
		if(!EventList.ContainsKey(_event.ToString()))
			EventList.Add(_event.ToString(),0);
		
		iRegisterEvents++;
		int iEventTest = iRegisterEvents-iUnRegisterEvents;
		
		
		EventList[_event.ToString()]++;
	}
	
	public void UnRegEvent(object _event)
	{
		if(_event==null)
			return;
		// A key first seen on unregister starts at 0 and goes to -1.
		if(!EventList.ContainsKey(_event.ToString()))
			EventList.Add(_event.ToString(),0);
		
		iUnRegisterEvents++;
		int iEventTest = iRegisterEvents-iUnRegisterEvents;
		EventList[_event.ToString()]--;
	}
	
	public void DumpGui()
	{
		// Ratio is the number of registrations still outstanding, e.g. 5 registers and 3
		// unregisters give 2.
		int iRatio = iRegisterEvents-iUnRegisterEvents;
		
		string strOut = "Dumping UIMenu Register/UnRegister calls\n";
		strOut +="Reg: "+iRegisterEvents+" Un:"+iUnRegisterEvents+" Ratio:"+iRatio+"\n";
		strOut +="Table:\n";
		
		int nIndex=0;
		foreach(KeyValuePair<string,int> KVP in EventList)
		{
			nIndex++;
			// The value shown is that key's registrations minus its unregistrations.
			strOut+=nIndex+":"+KVP.Key+" registers:"+KVP.Value+"\n";
		}
		
		Debug.Log(strOut);
	}
	
	
}
