using UnityEngine;

public class LineGrid : MonoBehaviour
{
    public string name;
    public Camera cam;
    public cGlLine cgLine;
    public int count;
    public int thickness = 1;
    public float lenght;
    public float offset;
    public Color col;
    public int depth;
    public CustomDataType.AxisDirection axis;

    void Start()
    {
        buildLineData();
    }


    public void buildLineData()
    {
        // One line per count; each starts at pos and pos then steps by offset across the line
        // direction. With count 3, offset 2 and lenght 5 on Horizontal, lines start at x 0, 2 and 4
        // and run 5 along z.
        cGlLine.lineData[] lines = new cGlLine.lineData[this.count];

        Vector3 pos = this.gameObject.transform.position;
        for (int i = 0; i < this.count; i++)
        {
            cGlLine.lineData lineDataObj = new cGlLine.lineData();
            lineDataObj.thickness = this.thickness;
            lineDataObj.color = this.col;
            lineDataObj.depth = this.depth;

            Vector3 fromPos = pos;
            Vector3 toPos = pos;
            // Screen positions are fixed here, so a moved camera or object needs another
            // buildLineData call.
            lineDataObj.from = hlpManager.vector.getWorldToScreen(fromPos, cam);

            if (axis == CustomDataType.AxisDirection.Horizontal)
            {
                toPos.z = fromPos.z + lenght;
                pos.x += this.offset;
            }
            else
            {
                toPos.x = fromPos.x + lenght;
                pos.z += this.offset;
            }
            lineDataObj.to = hlpManager.vector.getWorldToScreen(toPos, cam);

            lines[i] = lineDataObj;
        }
        cgLine.setLineData(lines);
    }
}
