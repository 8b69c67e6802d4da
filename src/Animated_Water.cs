/*
 * Cycles the projector material's texture through the frames array at fps frames per second, and
 * wraps back to the first frame after the last.
 */
using UnityEngine;

public class Animated_Water : MonoBehaviour
{
	
	public Texture2D[] frames;
	public float fps = 30.0f;
	private int indexedFrame = 0;
	private Projector projector;
	// Use this for initialization
	
	void Start ()
	{
		projector = GetComponent<Projector> ();
		NextFrame ();
		InvokeRepeating ("NextFrame", 1 / fps, 1 / fps);
	}

	private void NextFrame ()
	{
		projector.material.SetTexture ("_ShadowTex", frames [indexedFrame]);
		indexedFrame = (indexedFrame + 1) % frames.Length;
	}
	
}
