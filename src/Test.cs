/*
 * Logs the world positions of image and subImage once, when the component wakes.
 */
using UnityEngine;
using UnityEngine.UI;

public class Test : MonoBehaviour
{
    public Image image;
    public Image subImage;

	// Use this for initialization
	void Awake()
    {
        Debug.Log("image的位置是：" + image.transform.position);
        Debug.Log("subImage的位置是：" + subImage.transform.position);
	}
}
