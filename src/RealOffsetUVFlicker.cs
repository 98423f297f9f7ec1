/*
 * Runs two effects each frame. The color of rend's material ping-pongs between colorStart and
 * colorEnd over duration seconds, and every FramesPerUpdate frames the chosen texture offset on
 * RendererToUse changes. Without UseShared the per-renderer material gets a fresh random offset
 * between -1 and 1 on both axes; with it the shared material is scrolled by Speed times the frame
 * time and wrapped as in a plain scroll.
 */
using UnityEngine;

public class RealOffsetUVFlicker : MonoBehaviour
{
    public Renderer RendererToUse;
    public Vector2 Speed;
    public int TextureIndex;
    public string PropertyName;
	public bool UseShared;
	
	int counter =0;

	public int FramesPerUpdate;


	void Update()
	{
		// PingPong between 0 and 1
		float t = Mathf.PingPong (Time.time, duration) / duration;
		if (rend != null)
			rend.material.color = Color.Lerp (colorStart, colorEnd, t);

		// With FramesPerUpdate 3 the offset changes on frames 0, 3, 6 and so on; it must be
		// positive, since zero throws on the modulo.
		if (counter % FramesPerUpdate == 0)
		{
	    if (!UseShared) 
		{
			Vector2 offset = RendererToUse.materials[TextureIndex].GetTextureOffset(PropertyName);
			
			offset.x = UnityEngine.Random.Range(-1f, 1f);
			offset.y = UnityEngine.Random.Range(-1f, 1f);
			
			if (offset.x > 1)
				offset.x -= 1;
			else if (offset.x < -1)
				offset.x += 1;
			
			if (offset.y > 1)
				offset.y -= 1;
			else if (offset.y < -1)
				offset.y += 1;
			
			RendererToUse.materials[TextureIndex].SetTextureOffset(PropertyName, offset);
		} 
		else 
		{	
			Vector2 offset = RendererToUse.sharedMaterials[TextureIndex].GetTextureOffset(PropertyName);
			
			offset.x += Speed.x * Time.deltaTime;
			offset.y += Speed.y * Time.deltaTime;
			
			if (offset.x > 1)
				offset.x -= 1;
			else if (offset.x < -1)
				offset.x += 1;
			
			if (offset.y > 1)
				offset.y -= 1;
			
			else if (offset.y < -1)
				offset.y += 1;
			
			RendererToUse.sharedMaterials[TextureIndex].SetTextureOffset(PropertyName, offset);
		}
		}
		counter++;
	}
	
	public Color colorStart = Color.red;
	public Color colorEnd = Color.green;
	public float duration = 1.0F;
	public Renderer rend;

}
