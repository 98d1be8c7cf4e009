/*
 * Resizes a texture by bilinear sampling as a coroutine, spreading the work over frames. The
 * result is handed back in rv["texture"], which is set only after the final Apply, so callers
 * drive it with StartCoroutine and read rv once it ends.
 */
using System.Collections;
using UnityEngine;

public static class TextureUtil {
	
	public static IEnumerator resizeTexture(Texture2D tex,int width,int height, Hashtable rv)
	{
		Texture2D resizedImage = new Texture2D(width, height);
		
		Texture2D bTemp = tex;
		Color c1 = new Color();
		Color c2 = new Color();
		Color c3 = new Color();
		Color c4 = new Color();
		
		
		// This is the number of source pixels per target pixel. E.g. 64 wide to 128 gives 0.5, so
		// x=3 samples 1.5, and columns 1 and 2 are blended half and half.
		float nXFactor = (float)bTemp.width/(float)width;
		float nYFactor = (float)bTemp.height/(float)height;
		
		for (int x = 0; x < width; x++)
		{
			for (int y = 0; y < height; y++) {
				int floor_x = (int)Mathf.Floor(x*nXFactor);
				int floor_y = (int)Mathf.Floor(y*nYFactor);
				int ceil_x = floor_x + 1;
				// At the last row or column the neighbour is clamped to the same pixel.
				if (ceil_x >= bTemp.width) ceil_x = floor_x;
				int ceil_y = floor_y + 1;
				if (ceil_y >= bTemp.height) ceil_y = floor_y;
				
				float fraction_x = x*nXFactor - floor_x;
				float fraction_y = y*nYFactor - floor_y;
				float one_minus_x = 1f - fraction_x;
				float one_minus_y = 1f - fraction_y;
				
				c1 = bTemp.GetPixel(floor_x,floor_y);
				c2 = bTemp.GetPixel(ceil_x, floor_y);
				c3 = bTemp.GetPixel(floor_x, ceil_y);
				c4 = bTemp.GetPixel(ceil_x, ceil_y);
				
				float b1 = one_minus_x * c1.b + fraction_x * c2.b;
                float b2 = one_minus_x * c3.b + fraction_x * c4.b;
				float blue = one_minus_y * b1 + fraction_y * b2;
				
				b1 =one_minus_x * c1.g + fraction_x * c2.g;
				b2 = one_minus_x * c3.g + fraction_x * c4.g;
				float green = one_minus_y * b1 + fraction_y * b2;
				
				b1 = one_minus_x * c1.r + fraction_x * c2.r;
				b2 = one_minus_x * c3.r + fraction_x * c4.r;
				float red = one_minus_y * b1 + fraction_y * b2;
				// Alpha is not sampled; new Color(r,g,b) sets it to 1.
				resizedImage.SetPixel(x, y, new Color(red,green,blue));
				
			}
			if (x % 10 == 0)
			{
				yield return 0;
			}
		}
		
		yield return 0;
		
		resizedImage.Apply();
		
		rv["texture"] = resizedImage;
	}
}
