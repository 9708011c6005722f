/*
 * Sizes the level-selection entries by their horizontal distance from a center marker, every
 * frame. The entry nearest the center is the only one left interactable.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectionSizeScroller : MonoBehaviour
{
	//Outlets
	public RectTransform _scrollingPanel;
	public RectTransform _center;

	//Properties
	private float[] distReposition;
	private float[] distance;

	public GameObject[] _arrayOfElements;
	private int minElementsNum;
	private int elementLength;

	private string result;



	void Start()
	{
		// The arrays are sized once here, so any entries added to _arrayOfElements later are not
		// scaled.
		elementLength = _arrayOfElements.Length;
		distReposition = new float[elementLength];
		distance = new float[elementLength];
	}



	void Update()
	{
		if (_arrayOfElements.Length < 1)
			return;
		else {

			for (int i = 0; i < elementLength; i++)
			{
				distReposition[i] = _center.position.x - _arrayOfElements[i].transform.position.x;
				distance[i] = Mathf.Abs(distReposition[i]);

				// Scale falls off with distance and stops at 0.7. At d=50 the scale is
				// 1/(1+0.25)=0.8. At d=200 it would be 0.5, so it is clamped to 0.7. The clamp
				// takes over from about d=86.
				float scale = Mathf.Max(0.7f, 1 / (1 + distance[i] / 200));
				_arrayOfElements[i].transform.localScale = new Vector3(scale, scale, 1f);

			}

			float minDistance = Mathf.Min(distance);

			for (int i = 0; i < elementLength; i++)
			{
				CanvasGroup elementCanvasGrp = _arrayOfElements[i].GetComponent<CanvasGroup>();

				if (elementCanvasGrp)
					elementCanvasGrp.interactable = false;

				// On an exact tie, every tied entry becomes interactable and minElementsNum keeps
				// the last one.
				if (minDistance == distance[i])
				{
					minElementsNum = i;
					if (elementCanvasGrp)
						elementCanvasGrp.interactable = true;
				}
			}

		}
	}
		

	void ScrollingElements(float position)
	{
		float newX = Mathf.Lerp(_scrollingPanel.anchoredPosition.x, position, Time.deltaTime * 1f);

		Vector2 newPosition = new Vector2(newX, _scrollingPanel.anchoredPosition.y);

		_scrollingPanel.anchoredPosition = newPosition;

	}

}
