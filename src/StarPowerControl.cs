/*
 * Drives a fill bar on a quad: SetCurrBarPercent sets a target, Update grows currScale toward it,
 * and setActualBarScale scales the transform on one axis while moving the far-edge UVs so the
 * texture is cropped rather than stretched. Start reads the mesh UVs and works out the values the
 * other methods rely on.
 */
using UnityEngine;
public class StarPowerControl : MonoBehaviour {

	public float currScale = 0.01f;
	public float targetScale = 0.01f;
	float fillSpeed = 0.3f;
	private MeshFilter myMeshFilter;

	private Vector2[] orguvs = new Vector2[4];
	private Vector2[] uvs = new Vector2[4];

	bool bTexHorizontal = true;
	float uvwidth;

	bool bUsweep = true;

	public bool bScaleHorizontal = true;

	void Start () {
		orguvs = GetComponent<MeshFilter>().mesh.uv;
        uvs = GetComponent<MeshFilter>().mesh.uv;
		myMeshFilter = GetComponent<MeshFilter>();

		// uvwidth is the UV span between corners 1 and 2 along whichever axis differs more; e.g.
		// uvs[1] at (1,1) and uvs[2] at (0,1) give a horizontal texture of width 1.
		float xvalue = Mathf.Abs(uvs[1].x - uvs[2].x);
		float yvalue = Mathf.Abs(uvs[1].y - uvs[2].y);
				
		if (Mathf.Abs(xvalue) > Mathf.Abs(yvalue)) {
			bTexHorizontal = true;
			uvwidth = xvalue;
		} else {
			bTexHorizontal = false;
			uvwidth = yvalue;
		}
				
		if (Mathf.Abs(uvs[1].x - uvs[0].x)>= Mathf.Abs(uvs[1].y - uvs[0].y)) {
			bUsweep = true;
		} else {
			bUsweep = false;	
		}
	}
	
	void Update () {
		// The bar only rises here. Each frame adds fillSpeed*deltaTime, capped at the remaining
		// gap, so 0.01 to 1.0 at 0.3 per second takes about 3.3 s. A target below currScale is not
		// applied.
		if (targetScale - currScale > 0.001f) {
			float tval = fillSpeed * Time.deltaTime;
			float realVal = Mathf.Min(tval, targetScale - currScale);
			currScale += realVal;
			setActualBarScale(currScale);
		}
		return;
		
	}
	
	public void SetCurrBarPercent(float scale) {
		targetScale = scale;
	}
		
	void setActualBarScale(float scale) {
		
		if (bTexHorizontal) {
			
				int[] updateTargetIndex = new int[2];					
				
				
				if (bUsweep) {
					updateTargetIndex[0] = 1;
					updateTargetIndex[1] = 3;
				} else {
					updateTargetIndex[0] = 2;
					updateTargetIndex[1] = 3;
				}
				
				uvs[updateTargetIndex[0]].x = uvs[updateTargetIndex[1]].x = uvs[0].x + (scale)* uvwidth;
				
			
		} else {
			
				int[] updateTargetIndex = new int[2];

				
				if (bUsweep) {
					updateTargetIndex[0] = 2;
					updateTargetIndex[1] = 3;
				} else {
					updateTargetIndex[0] = 1;
					updateTargetIndex[1] = 3;
				}
												
				uvs[updateTargetIndex[0]].y = uvs[updateTargetIndex[1]].y = uvs[0].y + (scale)*uvwidth;		
				
		}
         myMeshFilter.mesh.uv = uvs;
		
		if (bScaleHorizontal) {
			transform.localScale = new Vector3(scale, 1.0f, 1.0f );
		} else {
			transform.localScale = new Vector3(1.0f,scale,1.0f);
		}
		
		
	}
	
		
	public void ResetBarScale() {
		currScale = targetScale = 0.01f;
		setActualBarScale(currScale);
	}

}
