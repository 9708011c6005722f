using UnityEngine;

public class Parallaxing : MonoBehaviour {
	public Transform[] backgrounds;					//Array of all backgrounds
	private float[] parallaxScales;					//Propirtional scale that Backgrounds will try to move/Lerp to

	public float smoothing = 1f;					//How smoothly/efficently the background will move/Lerp 
	private Transform cam;						//Referances the Main Camera trnasfrom
	private Vector3 previousCamPos;					//Position of the camera in the previous frame

	void Awake()
	{
		cam = Camera.main.transform;
	}
	// Use this for initialization
	void Start () {

		previousCamPos = cam.position;
		parallaxScales = new float[backgrounds.Length];
		for (int i = 0; i < backgrounds.Length; i++) {
			// The factor is the negated depth, so z -2 gives 2, z 0 never moves and positive z
			// follows the camera.
			parallaxScales [i] = backgrounds [i].position.z * -1;	
		}

	}

	// Update is called once per frame
	void Update () {
		// The factors are recomputed every frame, so depth changes made at runtime take effect.
		parallaxScales = new float[backgrounds.Length];
		for (int i = 0; i < backgrounds.Length; i++)
		{
			parallaxScales[i] = backgrounds[i].position.z*-1;
		}
		for (int i = 0; i < backgrounds.Length; i++) {

			// For example, a camera moving +0.5 with factor 2 gives a -1 target offset.
			float parallax = (previousCamPos.x - cam.position.x) * parallaxScales [i];
			float backgroundTargetPosX = backgrounds [i].position.x + parallax;

			Vector3 backgroundTargetPos = new Vector3 (backgroundTargetPosX , backgrounds[i].position.y, backgrounds[i].position.z);

			// Lerping by smoothing*deltaTime applies only part of the offset per frame.
			backgrounds [i].position = Vector3.Lerp (backgrounds [i].position, backgroundTargetPos, smoothing * Time.deltaTime);
		}

		// Stored after moving, so the next frame sees only new camera motion.
		previousCamPos = cam.position;
	}
}
