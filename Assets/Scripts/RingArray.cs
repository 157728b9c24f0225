using UnityEngine;

public class RingArray {
	public Vector3[] elements;
	public int elementsAdded;

	public RingArray(int count){
		 elements = new Vector3[count];
	}
	
	public void clear(){
		this.elements = new Vector3[this.elements.Length];
		this.elementsAdded = 0;
	}
	
	public void addElement(Vector3 element){
		if(this.elementsAdded >= this.elements.Length){
			// The shift happens in place; ascending order reads each next slot before it is
			// overwritten.
			for(int i = 0; i < this.elements.Length-1; ++i){
				this.elements[i] = this.elements[i+1];
			}
			// Once full, the oldest element is dropped and the newest is always at the end.
			this.elements[this.elements.Length-1] = element;

		}else{
			this.elements[this.elementsAdded] = element;
			this.elementsAdded++;
		}
	}
}
