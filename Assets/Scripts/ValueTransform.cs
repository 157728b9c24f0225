/*
 * Drives a progress from 0 to 1 by frame time, either through addDeltaTime or automatically in
 * Update after startAutoUpdate, and turns it into output by mapping to startValue..endValue, by
 * sampling the curve, or both.
 */
using UnityEngine;

public class ValueTransform : MonoBehaviour {

	public string name;
	public float duration = 1.0f;
	public AnimationCurve curve;
	public float startValue = 0.0f;
	public float endValue = 0.0f;
	private bool autoUpdate = false;
	private int addDirection = 1;
	private int addDirectionBase;

	private float _progress=0.0f;
	private float progress{
		get{
			return _progress;
		}
		set{
			_progress=value;
			// Clamping keeps progress in 0..1, which Update relies on to stop auto-updating at
			// either end.
			_progress =Mathf.Clamp01(progress);
		}
	}

	// Use this for initialization
	void Start () {
		this.addDirectionBase=addDirection;
	}
	
	// Update is called once per frame
	void Update () {
		if(autoUpdate){
			this.addDeltaTime();
			if(progress<=0.0f||progress>=1.0f){
				this.autoUpdate=false;
			}
		}
	}

	public void startAutoUpdate(int direction){
		this.autoUpdate=true;
		this.addDirection=direction;
	}

	public bool isAutoUpdating(){
		return this.autoUpdate;
	}

	public void addDeltaTime(){
		// With duration 2 and deltaTime 0.02, progress moves 0.01 per frame, so a full run takes
		// 100 frames; a negative direction runs it backwards.
		this.progress+=Time.deltaTime*(1.0f/this.duration)*this.addDirection;
	}
	
	public void reset(){
		this.autoUpdate=false;
		this.addDirection=this.addDirectionBase;
		this.progress=0.0f;
	}

	public float getProgress(){
		return this.progress;
	}

	public float getLinearValue(){
		return hlpManager.valueMapper.rangeMapper(this.progress, 0.0f,1.0f,this.startValue,this.endValue);
	}

	public float getValueFromCurve(){
		return this.curve.Evaluate(this.progress);
	}

	public float getMappedValueFromCurve(){
		float value = this.curve.Evaluate(this.progress);
		return hlpManager.valueMapper.rangeMapper(value, 0.0f,1.0f,this.startValue,this.endValue);
	}
}
