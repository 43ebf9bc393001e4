/*
 * Drives a two-layer background. Start gives the child plane bgPlano1 material1 with
 * texturaMultiply, and bgPlano2 material2 with texturaAnimada. Each frame, Update scrolls and
 * tiles bgPlano2's texture by elapsed time.
 */
using UnityEngine;

public class bg_scrolling : MonoBehaviour {

	public Texture2D texturaAnimada;
	public Texture2D texturaMultiply;
	
	public Material material1;
	public Material material2;
	
	public float x;
	public float y;
	public float tileX = 1.0f;
	public float tileY = 1.0f;
	
	// Use this for initialization
	void Start () 
	{
		transform.FindChild("bgPlano1").gameObject.renderer.material = material1;
		transform.FindChild("bgPlano1").gameObject.renderer.material.mainTexture = texturaMultiply;
		
		transform.FindChild("bgPlano2").gameObject.renderer.material = material2;
		transform.FindChild("bgPlano2").gameObject.renderer.material.mainTexture = texturaAnimada;
	}
	
	void Update() 
	{
		float t = Time.time * x;
		float u = Time.time * y;
		
		// The offset grows with time scaled by x and y, plus a Perlin noise wobble. With x=0.4 at
		// 10 s, t is 4 and the horizontal base offset is 1.
		transform.FindChild("bgPlano2").gameObject.renderer.material.mainTextureOffset = new Vector2(t/4 + Mathf.PerlinNoise(t, u), u + Mathf.PerlinNoise(t,u)/2);
		transform.FindChild("bgPlano2").gameObject.renderer.material.mainTextureScale = new Vector2(tileX, tileY);
		
		if (t > 1.0f)
			t--;
		if (u > 1.0f)
			u--;
	}
}
