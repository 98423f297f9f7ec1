/*
 * Scrolls one texture property of one material on RendererToUse each frame by Speed times the
 * frame time. It works on the per-renderer material copies, or with UseShared on the shared
 * materials seen by every renderer that holds them.
 */
using UnityEngine;

public class RealOffsetUV : MonoBehaviour
{
    public Renderer RendererToUse;
    public Vector2 Speed;
    public int TextureIndex;
    public string PropertyName;
	public bool UseShared;
	// Update is called once per frame
    void Update()
    {
		if (!UseShared) 
		{
			Vector2 offset = RendererToUse.materials[TextureIndex].GetTextureOffset(PropertyName);
			
			offset.x += Speed.x * Time.deltaTime;
			offset.y += Speed.y * Time.deltaTime;
			
			// An offset of 1.02 drops to 0.02 and -1.05 rises to -0.05, keeping values small over
			// long play.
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
}
