/*
 * Draws coloured 2D line segments over this camera's image with immediate-mode GL after each
 * render. setLineData turns the drawing on and clear turns it off again.
 */
using UnityEngine;

public class cGlLine : MonoBehaviour {
	public Material mat;
	public class lineData{
		public Color color;
		public float depth;
		public Vector3 from;
		public Vector3 to;
		public int thickness = 1;
	}
	lineData[] data;
	bool isSet;
	
	public void setLineData(lineData[] inputData){
		data = new lineData[inputData.Length];
		data = inputData;
		// The array is kept by reference, so edits to its entries appear on the next frame. An
		// empty array leaves the flag as it was.
		if(data.Length>0)
			isSet = true;
	}
	public void clear(){
		DebugManager.cBug(this,"CLEAR");
		isSet = false;
	}
	void OnPostRender () {
		if(isSet){
			GL.PushMatrix ();
			mat.SetPass (0);
			GL.LoadOrtho (); // setup some simple 2D drawing
			
			
			GL.Begin (GL.LINES);
			
			foreach(lineData line  in data){
				GL.Color (line.color);
				
				// Sets z on the stored entries themselves, not on copies.
				line.from.z = line.depth;
				line.to.z = line.depth;
				
				
				GL.Vertex( line.from );
				GL.Vertex (line.to);
				
				
				// Only exactly vertical or horizontal lines get extra strokes, each one pixel
				// further along x or y. With thickness 3, the extra strokes sit at 1/Screen.width
				// and 2/Screen.width. Diagonal lines stay one pixel wide.
				if(line.thickness!=0 && line.thickness!=1){
					if(line.from.x==line.to.x){
						for(int i = 0;i<line.thickness-1;i++){
							GL.Vertex( new Vector3(line.from.x+((i+1)*1f/Screen.width),line.from.y,line.depth));
							GL.Vertex( new Vector3(line.to.x+((i+1)*1f/Screen.width),line.to.y,line.depth));
						}
					}
					
					if(line.from.y==line.to.y){
						for(int i = 0;i<line.thickness-1;i++){
							GL.Vertex( new Vector3(line.from.x,line.from.y+((i+1)*1f/Screen.height),line.depth));
							GL.Vertex( new Vector3(line.to.x,line.to.y+((i+1)*1f/Screen.height),line.depth));
						}
					}
						
				}
				
				
				
			}
			GL.End ();
			GL.PopMatrix();
		}
	}
}
