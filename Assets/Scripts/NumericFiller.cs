/*
 * Counts UILabel numbers up from a start value to an end value, adding a fixed step each frame.
 * Init copies the inspector entries into a dictionary keyed by each label's GameObject name and
 * shows every start value. fillValue starts a count, and Update advances active counts and sends
 * host "numericFillerFinished" with the label name when one ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NumericFiller : MonoBehaviour {

	public GameObject host;
	
	public NummericObject[] enterObjects;
	
	private Dictionary<string, NummericObject> nummericObjects = new Dictionary<string, NummericObject>();
	
	void Awake()
	{
		Init();
	}
	
	public void Init()
	{
		nummericObjects.Clear();
		
		foreach (NummericObject n in enterObjects)
		{

			// Entries are copies, so adaptive mode can overwrite steps while the inspector array
			// keeps the original count; duplicate label names make Add throw.
			nummericObjects.Add(n.label.gameObject.name, new NummericObject(n.label, n.startValue, n.endValue, n.adaptiveStepsize, n.steps, n.delimitValue, n.delimitChar));
			
			// Logged after the entry has already been added.
			if (n.steps == 0)
			{
				Debug.LogError("Steps cant be Zero");
			}
		}
		
		SetStartValules();
	}

	
	public void SetStartValules()
	{
		foreach (NummericObject nummericObj in nummericObjects.Values)
		{
			nummericObj.nowValue = nummericObj.startValue;
		}
	}
	
	/// <summary>
	/// Sets the current value and its label, not the startValue field.
	/// </summary>
	public void setStartValue(string id, float value)
	{
		nummericObjects[id].nowValue = value;
	}
	
	public void setValue(string id, float valueSet)
	{
		nummericObjects[id].act = false;
		nummericObjects[id].nowValue = valueSet;
	}
	
	public void setEndValue(string id, float valueSet)
	{
		nummericObjects[id].endValue = valueSet;
	}
	
	public void fillValue(string id, float countTo)
	{
		nummericObjects[id].act = true;
	
		// Passing -1 keeps the current end value.
		if (countTo != -1) { nummericObjects[id].endValue = countTo; }
		
		// Adaptive mode reads the inspector's steps as a count and sets steps to the per-frame
		// increment. Example: start 0, end 100, steps 20 gives 5 per frame.
		if(nummericObjects[id].adaptiveStepsize)
		{
			float count = Array.Find(enterObjects, n => n.label.gameObject.name == id).steps;
			// When the count is at least the range, the label jumps straight to the end value.
			if(count >= nummericObjects[id].endValue - nummericObjects[id].startValue)
			{
				nummericObjects[id].act = false;
				nummericObjects[id].nowValue = nummericObjects[id].endValue;
			}
			
			nummericObjects[id].steps = Mathf.Round((nummericObjects[id].endValue - nummericObjects[id].startValue) / count);
		}
	}


	public void finCount()
	{
		foreach (NummericObject nummericObj in nummericObjects.Values)
		{
			nummericObj.act = false;
			nummericObj.nowValue = nummericObj.endValue;
		}
	}
	
	// Update is called once per frame
	void Update () {
		foreach (NummericObject nummericObj in nummericObjects.Values)
		{
			if (nummericObj.act)
			{
				// Steps can overshoot for one frame: start 0, end 10 and steps 4 show 4, 8, 12,
				// then 10 with the finished message.
				if (nummericObj.nowValue >= nummericObj.endValue)
				{
					nummericObj.act = false;
					nummericObj.nowValue = nummericObj.endValue;
					if (host)
					{
						host.SendMessage("numericFillerFinished", nummericObj.label.gameObject.name, SendMessageOptions.DontRequireReceiver);
					}

				}
				else
				{
					nummericObj.nowValue = nummericObj.nowValue + nummericObj.steps;
				}
			}
		}
	}
	
	[Serializable]
	public class NummericObject
	{
		public UILabel label;
	
		/// <summary>
		/// Set only at runtime, by fillValue, setValue, finCount and Update.
		/// </summary>
		[HideInInspector]
		public bool act;
		
		private float _nowValue;
		
		public float startValue;
		
		public float endValue;
		
		public bool adaptiveStepsize;
		
		public float steps;
		
		public bool delimitValue;
		
		public string delimitChar;
		
		public NummericObject(UILabel label, float startValue, float endValue, bool adaptiveStepsize, float steps, bool delimitValue, string delimitChar)
		{
			this.label = label;
			this.startValue = startValue;
			this.endValue = endValue;
			this.adaptiveStepsize = adaptiveStepsize;
			this.steps = steps;
			this.delimitValue = delimitValue;
			this.delimitChar = delimitChar;
		}


		[HideInInspector]
		public float nowValue
		{
			get{ return _nowValue; }
			set
			{
				_nowValue = value;
				
				// The label shows the value truncated to int, so 12.9 shows 12, passed through the
				// delimiter helper when delimitValue is set; an empty delimitChar uses its
				// one-argument form.
				if (delimitValue)
				{
					
					if (StringExtension.isNullOrEmpty(delimitChar))
					{
						
						label.text = hlpManager.nummeric.delimiter( (int)_nowValue+"");
						
					}
					else
					{
						
						label.text = hlpManager.nummeric.delimiter((int)_nowValue+"", delimitChar);
						
					}
					
				}
				else
				{
					
					label.text = (int)_nowValue+"";
					
				}
			}
		}
	}
}
