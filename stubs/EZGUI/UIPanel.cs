// Stand-in for EZ GUI's UIPanel (AnBSoft): BringIn shows the panel's object, Dismiss hides it (no transition).
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public void BringIn()
	{
		gameObject.SetActive(true);
	}

	public void Dismiss()
	{
		gameObject.SetActive(false);
	}
}
