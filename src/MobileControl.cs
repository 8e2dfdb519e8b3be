/*
 * Shows or hides the horn button according to the saved Controller setting: values 0 and 1 show
 * it, 2 hides it, and any other value leaves it as the scene set it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MobileControl : MonoBehaviour
{	
	public GameObject hornButton;
	void Start()
	{
		if (PlayerPrefs.GetInt("Controller") == 0)
		{
			hornButton.gameObject.SetActive(true);
		}
		if (PlayerPrefs.GetInt("Controller") == 1)
		{
			hornButton.gameObject.SetActive(true);
		}
		if (PlayerPrefs.GetInt("Controller") == 2)
		{
			hornButton.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Saves and applies only indices 0 to 2; any other index changes neither the saved value nor
	/// the button.
	/// </summary>
	public void ChangeController(int index)
	{
		switch(index)

		{
			case 0:
				PlayerPrefs.SetInt("Controller", index);
				hornButton.gameObject.SetActive(true);
				break;
			case 1:
				PlayerPrefs.SetInt("Controller", index);
				hornButton.gameObject.SetActive(true);
				break;
			case 2:
				PlayerPrefs.SetInt("Controller", index);
				hornButton.gameObject.SetActive(false);
				break;
			default:
				break;
		}
	}
}
