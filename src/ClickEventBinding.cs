/*
 * Turns a key release, Escape by default, into a click on this object's Button, also in edit mode.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
[ExecuteInEditMode]
public class ClickEventBinding : MonoBehaviour
{
	[SerializeField] private Button keyButton;
	[SerializeField] private KeyCode keyCode = KeyCode.Escape;

	void Awake()
	{
		keyButton = GetComponent<Button>();
	}

	// Update is called once per frame
	void Update()
	{
		// Does nothing while the button is missing or not interactable.
		if (Input.GetKeyUp(keyCode) && keyButton && keyButton.interactable)
		{
			keyButton.onClick.Invoke();
		}
	}
}
