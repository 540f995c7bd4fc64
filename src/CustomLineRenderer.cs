/*
 * Writes one hair strand into the shared vertex, color and UV arrays of a HairRenderer, starting
 * at indexOffset with two vertices per point. UpdateMesh widens the points into a quad strip, and
 * the remap methods resample the strand's colors for cutting or growth. The curl, shaved and
 * shadow methods pick atlas cells in 1/32-wide columns. Every writer marks the changed arrays
 * dirty on the HairRenderer. Awake must run first, because it sizes points from SharedGameState.
 */
using System;
using Unity.IL2CPP.CompilerServices;
using UnityEngine;


public class CustomLineRenderer : MonoBehaviour
{
  public int            columns               = 4;
  public int            rows                  = 8;
	public float          width;
  public float          widthMultiplier       = 1f;
  public float          length;
  /// <summary>
  /// While above zero, this swells the strip width with a travelling sine wave, and each UpdateMesh
  /// moves it toward 0 by Game.deltaTime.
  /// </summary>
  public float          animateSinusoidalGrowFactor;
  /// <summary>
  /// Point i uses entries indexOffset + 2i and indexOffset + 2i + 1 in the shared arrays.
  /// </summary>
  public int            indexOffset;
  public int            rootColorIndexOffset;
  public bool           flipped;
  private float         perHairSectionDy;
  public int            vertexCount;
  public bool           isInvisible;
  public float         randomWidthGrow01; 
 	public float          hairHighlightChannelFactor; 
 	private int           _uvHighlightRandom;
 	public float          stubbleTypeUVOffset;
 	public float          hairTypeVarietyUVOffset;

 	public HairRenderer   hairRenderer;

  Vector3            _faceNormal = new Vector3(0,0,1);
  
  public static Color32 black = new Color32(0,0,0,255);
  
  public CustomLineVertex[] points;
  public int materialIndex;

  int _index;
  
  void Awake()
	{
	  // The value is 0, 1 or 2 and shifts the highlight column in UpdateCurls.
	  _uvHighlightRandom = UnityEngine.Random.Range(0, 3);
	  randomWidthGrow01 = UnityEngine.Random.Range(0.5f, 1f);
	  
	  vertexCount = SharedGameState.numberOfPointsPerHair;
    
    points = new CustomLineVertex[vertexCount];
    for (var i = 0; i < vertexCount; i++)  // Size of vertices
    {
      points[i] = new CustomLineVertex();
    }

    _index = 0;
    
    // The strand covers one 0.125-high atlas row, so 9 points give 0.015625 per section.
    perHairSectionDy = 0.125f/(SharedGameState.numberOfPointsPerHair-1);
	}

  //Lets us hide (or show) each segment as it gets shaved.
  [Il2CppSetOption(Option.DivideByZeroChecks, false)]
  [Il2CppSetOption(Option.NullChecks, false)]
  [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
  public void HideVerts(float z)
  {
    for (int i = 0; i < vertexCount; i++)
    {
      // Only z changes, so both edge vertices of each point keep their x and y.
      hairRenderer.vertices[indexOffset + i * 2].z = z;
      hairRenderer.vertices[indexOffset + i * 2 + 1].z = z;
    }
    
    hairRenderer.SetDirtyVertices();
    hairRenderer.SetDirtyUvs();
  }        	

/*       Assumes vertices are in this order

           A          C          E          G
          (1,1)      (2.1)      (3,1)      (4,1)
            +----------+----------+----------+
            |  Quad 1  |  Quad 2  |  Quad 3  |  ...
            +----------+----------+----------+
          (1,2)      (2,2)      (3,2)      (4,2)
           B          D          F         H

*/

	//***************************************
	//This method is called whenever the length of a line changes.
	//we update the verts of an existent mesh.

	//http://wiki.unity3d.com/index.php?title=DrawTrail
	//http://answers.unity3d.com/questions/105399/draw-a-line-in-3d-px.html
  // Collapse the entire script down to modify the verts inline to
  // minimize function all calls from unity.
	[Il2CppSetOption(Option.DivideByZeroChecks, false)]
	[Il2CppSetOption(Option.NullChecks, false)]
	[Il2CppSetOption(Option.ArrayBoundsChecks, false)]
	public void UpdateMesh()
	{
	  Vector3 t = Vector3.zero;

	  Vector3 N = Vector3.up;

	  var P0 = t;
	  var dP = Vector3.zero;

	  int i;
	  // Each edge vertex sits dL from its point, so the strip is 2 × dL wide.
	  float dL = width * widthMultiplier;

	  float dLCap = dL;

	  for(i = 0; i < vertexCount-1; ++i)
	  {
	    if (i == 1)  // The first vert is the mat root, so null. Second vert is V0, where the hair shears away from the root
	      dLCap = dL;
	    var P1 = points[i].position;

	    N = points[i+1].position - P1;

	    // (N.y, -N.x) is the segment direction turned a quarter turn in the xy plane, then
	    // normalized.
	    P0.x = N.y;
	    P0.y = -N.x;

	    float mag = Mathf.Sqrt(P0.x* P0.x + P0.y*P0.y);
	    P0.x /= mag;
	    P0.y /= mag;

	    // Adding the previous perpendicular t averages the two sides of the joint. The first point
	    // has a zero t, so it uses P0 alone.
	    dP.x = t.x + P0.x;
	    dP.y = t.y + P0.y;

	    mag = Mathf.Sqrt (dP.x * dP.x + dP.y * dP.y);
	    // Scaling by dL / mag gives the offset length dL. For a straight strand, t = P0 = (1,0),
	    // so dP = (2,0), mag is 2 and the offset is dL.
	    float wscal =  dLCap / mag;
	    // 2 * width represents the width of the entire line

	    if (animateSinusoidalGrowFactor > 0)
	    {
	      // The phase depends on time, length and point index, so the wave runs along the strand.
	      // The factor stays within 0..1, so a grow factor of 0.5 scales the width between 0.8 and
	      // 1.3.
	      float sinusoidalGrowFactor = (1.0f + Mathf.Sin(Game.time * 12.0f + length* (randomWidthGrow01+1.0f) - i))*0.5f;
	      wscal *= (0.8f + sinusoidalGrowFactor * animateSinusoidalGrowFactor);
	    }

	    dP.x *= wscal;

	    dP.y *= wscal;
	    
	    hairRenderer.vertices[i*2+indexOffset] = P1 - dP;
	    hairRenderer.vertices[i*2+1+indexOffset] = P1 + dP;

	    t = P0;
	  }

	  // Animate down according to delta Time
	  animateSinusoidalGrowFactor = Mathf.MoveTowards(animateSinusoidalGrowFactor, 0.0f, Game.deltaTime);

	  i = vertexCount - 2;

	  // Approximation using the last 2 hairs for
	  // this hair's 2 remaining dPs'

	  // N is still valid from the prior V1-V0 calc
	  // since N is the direction vector, this will work for
	  // the last vert.

	  P0 = Vector3.Cross(N, _faceNormal).normalized * dL;

	  var tempVec = points[i+1].position;

	  hairRenderer.vertices[i*2 + 2 + indexOffset] = tempVec - P0;
	  hairRenderer.vertices[i*2 + 3 + indexOffset] = tempVec + P0;
	  
    hairRenderer.SetDirtyVertices();

    hairRenderer.SetDirtyUvs();
	}

  [Il2CppSetOption(Option.DivideByZeroChecks, false)]
  [Il2CppSetOption(Option.NullChecks, false)]
  [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
	public void SetRootColor(Color32 aColor)
	{
		// rootColors holds one entry per strand, picked by rootColorIndexOffset.
		hairRenderer.rootColors[rootColorIndexOffset] = aColor;
		hairRenderer.SetDirtyColors();
	}
  

	[Il2CppSetOption(Option.DivideByZeroChecks, false)]
	[Il2CppSetOption(Option.ArrayBoundsChecks, false)]
  [Il2CppSetOption(Option.NullChecks, false)]
	public void RemapColorDueToCutAtPercentage(float percentage)
	{
		var maxLowerIndex = vertexCount - 1;

		// Output point i samples the old colors at i × percentage, which stretches the lower part
		// over the whole strand. Walking from the tip down means that, for a percentage below 1,
		// each source point at or below i is read before it is overwritten. For example, 0.5 at i
		// = 5 blends points 2 and 3 equally.
		for(var i = vertexCount - 1; i >=0; i--)
		{
			var x = i * percentage;
			var lowerIndex = Mathf.Min(Mathf.FloorToInt(x), maxLowerIndex);
			var upperIndex = Mathf.Min(lowerIndex + 1, maxLowerIndex);

			var lerpValue = x - lowerIndex;

			lowerIndex = lowerIndex * 2 + indexOffset;

			upperIndex = upperIndex * 2 + indexOffset;

			var outputColorIndex = i * 2 + indexOffset;

			hairRenderer.colors[outputColorIndex] = Color32.LerpUnclamped(hairRenderer.colors[lowerIndex], hairRenderer.colors[upperIndex], lerpValue);

			hairRenderer.colors[outputColorIndex + 1] = hairRenderer.colors[outputColorIndex];
		}
		hairRenderer.SetDirtyColors();
	}



	[Il2CppSetOption(Option.DivideByZeroChecks, false)]
	[Il2CppSetOption(Option.NullChecks, false)]
  [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
	public void RemapColorGrowthAtPercentage(float percentage, Color32[] meshColors, float lerp = 1.0f)
	{
		var maxLowerIndex = vertexCount - 1;

		// meshColors is read without indexOffset, so the strand starts at entry 0 with a stride of
		// 2. Past the last point, lower and upper both clamp to it, so its color repeats. The lerp
		// argument blends the existing color toward the sample.
		percentage = Mathf.Min(percentage, 2.0f);

		for (var i = 0; i < vertexCount; ++i)
		{
			// Index is the desired Spline point, a percentage of vertLengthOrigin
			var x = i * percentage;
			var lowerIndex = Mathf.Min(Mathf.FloorToInt(x), maxLowerIndex);
			var upperIndex = Mathf.Min(lowerIndex + 1, maxLowerIndex);

			var lerpValue = x - lowerIndex;

			lowerIndex *= 2;
			upperIndex *= 2;

			var outputColorIndex = i * 2 + indexOffset;

			hairRenderer.colors[outputColorIndex] = Color32.Lerp(hairRenderer.colors[outputColorIndex], Color32.LerpUnclamped(meshColors[lowerIndex], meshColors[upperIndex], lerpValue), lerp);

			hairRenderer.colors[outputColorIndex + 1] = hairRenderer.colors[outputColorIndex];
		}

		hairRenderer.SetDirtyColors();
  }

  public void SetCurlFrame(int frame)
  {
	  _index = frame;
    // Negative frames are clamped to 0.
    if(_index < 0)
        _index = 0;
    UpdateCurls();
  }
  

  [Il2CppSetOption(Option.DivideByZeroChecks, false)]
  [Il2CppSetOption(Option.NullChecks, false)]
  [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
  public void SetShavedFrame(int frame)
  {
    if (isInvisible)
    {
      for (var i = 0; i < vertexCount; ++i)
      {
        // Invisible strands point every UV at the atlas origin.
        hairRenderer.uvs[i * 2 + indexOffset] = hairRenderer.uvs[i * 2 + indexOffset+1] = new Vector2(0.0f, 0.0f);
      }
    }
    else
    {
			// Uv padding scheme
			// 0.03125 = 1.0f-0.96875
			// Hairtype

		    float x = frame * 0.03125f + 0.03125f + stubbleTypeUVOffset;


		    // x varies directly with hair type
			float y = 0.0f;
		    for (var i = 0; i < vertexCount; ++i)
			    {
				    // v runs from 0 to just under 1/32 along the strand.
				    y = i * 0.03125f / vertexCount;

				    hairRenderer.uvs[i*2+indexOffset] = hairRenderer.uvs[i*2+indexOffset+1] = new Vector2(x, y);

				    if (flipped)
					    hairRenderer.uvs[i * 2 + indexOffset].x = x - 0.03125f;
				    else
					    hairRenderer.uvs[i * 2 + indexOffset + 1].x = x - 0.03125f;
			    }


	    }
		// Highlight channel (uvs2) x=0.0f display = ignore
			for (var i = 0; i < vertexCount; ++i)
			{
				// Only x is cleared, so the highlight channel's y, where UpdateShadow writes, is
				// kept.
				var uv = hairRenderer.uvs2[i * 2 + indexOffset];

				// Disable hightlight channel
				uv.x = 0.0f;

				hairRenderer.uvs2[i * 2 + indexOffset] = hairRenderer.uvs2[i * 2 + 1 + indexOffset] = uv;
			}

	  hairRenderer.SetDirtyUvs();
  }

	void UpdateCurls()
	{
		// The curl index selects a cell in a grid of 32 columns by 8 rows, counted from the top,
		// and tempY is the bottom of the row. For example, 130 gives column 2 (x = 0.0625) and row
		// 4 (tempY = 0.375).
		var tempX = (_index % 32) * 0.03125f;
		var tempY = 1.0f - (((_index/32) % 8) * 0.125f) - 0.125f;

		var isBraided = false;

		// Braids Start at index 128
		if (tempY > 0.25f && tempY < 0.5f)
		{
			// Time to start the braid
			tempX = hairTypeVarietyUVOffset;
			isBraided = true;
		}


		for (var i = 0; i < vertexCount; ++i)
		{
			var uv = new Vector2(tempX, tempY + (i * perHairSectionDy));
			var vertexIndex = i*2+indexOffset;
			var normalizedPosition = (float) i / (vertexCount - 1);


			if (isBraided)
			{
				// Braid rows remap v through the braidUVRemap curve over the point's 0..1 position
				// along the strand.
				uv.y = tempY + (AnimationCurveManager.Instance.braidUVRemap.Evaluate(normalizedPosition) * 0.125f);
			}
			hairRenderer.uvs[vertexIndex] = hairRenderer.uvs[vertexIndex+1] = uv;

			if (flipped)
				hairRenderer.uvs[vertexIndex+1].x = tempX + 0.03125f;
			else// non-flipped /interweaving twist
				hairRenderer.uvs[vertexIndex].x = tempX + 0.03125f;

			if (hairHighlightChannelFactor > 0)
			{
				var uv2 = hairRenderer.uvs2[vertexIndex];

				var highlightColumn = 9.0f;

				// The highlight column depends on the band the point's v falls in, plus the random
				// 0 to 2. The second vertex sits one column to the right.
				if (uv.y <= 0.25f)
					highlightColumn = 3.0f;
				else if (uv.y <= 0.5f)
					highlightColumn = 15.0f;
				else if (uv.y <= 0.75f)
					highlightColumn = 9.0f;
				else if (uv.y <= 0.875f)
					highlightColumn = 12.0f;
				else if (uv.y <= 1.0f)
					highlightColumn = 6.0f;

				highlightColumn += _uvHighlightRandom;

				uv2.x = highlightColumn * 0.03125f;

				if (isBraided)
					uv2.x += tempX;

				hairRenderer.uvs2[vertexIndex] = hairRenderer.uvs2[vertexIndex + 1] = uv2;
				hairRenderer.uvs2[vertexIndex + 1].x += 0.03125f;
			}
		}
		hairRenderer.SetDirtyUvs();
	}


	public void UpdateShadow(float shadowStrength)
  {
    for (int i = 0; i < vertexCount; ++i)
    {
	    var vertex_0_Index = i * 2 + indexOffset; 
	    var vertex_1_Index = vertex_0_Index + 1;

      // Mathf.Lerp clamps, so the offset is an integer from 3 to 13. For example, a strength of
      // 0.55 gives floor(5.5) + 3 = 8. The fractional part of v runs along the strand.
      float uvYoffset = 3 + Mathf.FloorToInt(Mathf.Lerp(0, 10, shadowStrength));
      var uvY = ((float) i/vertexCount + uvYoffset);

      hairRenderer.uvs2[vertex_0_Index].y = uvY;
      hairRenderer.uvs2[vertex_1_Index].y = uvY;
    }

    hairRenderer.SetDirtyUvs();
  }

  public void SetWidthMultiplier(float multiplier)
  {
    widthMultiplier = multiplier;
  }

  /// <summary>
  /// Returns the multiplier that keeps width × multiplier within the range without storing it. For
  /// example, width 0.02, multiplier 3 and max 0.05 give 0.06, so the result is 2.5.
  /// </summary>
  public float GetWidthMultiplierWithMinMaxWidthOf(float multiplier, float minWidth, float maxWidth)
  {
    float topMiddleBottomWidth = width * multiplier;
    float multiplierToUse;

    if (topMiddleBottomWidth > maxWidth)
    {
      multiplierToUse = maxWidth / width;
    }
    else if (topMiddleBottomWidth < minWidth)
    {
      multiplierToUse = minWidth / width;
    }
    else
    {
      multiplierToUse = multiplier;
    }

    return multiplierToUse;
  }
  
}

/// <summary>
/// In this file only position is read, from each point along the strand.
/// </summary>
public class CustomLineVertex
{
  public Vector3 position = Vector3.zero;
  public Color32 color = new Color32();
  public float width = 0.01f;
}
