/*
 * Fades this object's material toward transparent black a little each frame, then destroys the
 * object once alpha reaches zero.
 */
using UnityEngine;
using System.Collections;

public class disappear : MonoBehaviour 
{
	public Renderer render;

	void Start () 
	{
		StartCoroutine(makeItDissapear());
	}
	
	public IEnumerator makeItDissapear()
	{
		while (render.material.color.a > 0) 
		{	
			render.material.color = Color32.Lerp(render.material.color, new Color32(0, 0, 0, 0), 0.13f);
			yield return null;
		}
		Destroy(gameObject);
	}
}
