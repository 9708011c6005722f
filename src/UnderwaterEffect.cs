/*
 * Camera image effect that blits the frame through mat when enableEffect is set and copies it
 * unchanged otherwise, in the editor as well. SingleLevel toggles the flag.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UnderwaterEffect : MonoBehaviour {

	public bool enableEffect;

	[SerializeField]
	Material mat;

	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		if (!enableEffect)
		{
			Graphics.Blit(source, destination);
		}
		else
		{
			Graphics.Blit(source, destination, mat);
		}
	}
}
