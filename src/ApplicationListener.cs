/*
 * Sets a flag when Unity sends the application-quit message, so subclasses can check whether the
 * app is shutting down.
 */
using UnityEngine;

public class ApplicationListener : MonoBehaviour, iApplicationListener
{
	protected bool mIsQuit;

	public void OnApplicationQuit()
	{
		mIsQuit = true;
	}
}
