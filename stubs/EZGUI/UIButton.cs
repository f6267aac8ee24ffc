// Stand-in for EZ GUI's UIButton, IUIObject and EZValueChangedDelegate (AnBSoft).
// Press() is the host's tap: it runs every value-changed delegate with this button.
using UnityEngine;

public delegate void EZValueChangedDelegate(IUIObject obj);

public interface IUIObject
{
}

public class UIButton : MonoBehaviour, IUIObject
{
	protected EZValueChangedDelegate changeDelegate;

	// Each call adds one more handler, even the same one again.
	public void AddValueChangedDelegate(EZValueChangedDelegate del)
	{
		changeDelegate += del;
	}

	public void Press()
	{
		if (changeDelegate != null)
			changeDelegate(this);
	}
}
