using UnityEngine;
using UnityEngine.UI;

public class BagHighLight : MonoBehaviour {
	public bool isHighLight;
	private Image _image;

	// Use this for initialization
	void Start () {
		_image = GetComponent<Image>();
		_image.color = new Color(1, 1, 1, 0);
	}
	
	// Update is called once per frame
	void Update () {
		// Polled every frame, so other scripts only need to set isHighLight.
		if (isHighLight)
		{
			_image.color = new Color(1, 1, 1, 0.3f);
		}
		else
		{
			_image.color = new Color(1, 1, 1, 0);
		}
	}
}
