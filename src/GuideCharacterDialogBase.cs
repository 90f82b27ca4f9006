/*
 * Base for a guide character's dialog: subclasses supply the enter and exit animations, and the
 * shared methods set the label text, move the container, switch the object on or off and replay
 * the mouth sprite.
 */
using UnityEngine;

public abstract class GuideCharacterDialogBase : MonoBehaviour
{
	[SerializeField]
	private GameObject CharacterRoot;

	[SerializeField]
	private SequenceSprite CharacterMouthSequenceSprite;

	[SerializeField]
	private UILabel DialogUILabel;

	[SerializeField]
	private Transform Container;

	public abstract void PlayEnterAnimation();

	public abstract void PlayExitAnimation();

	public virtual void SetDialogText(string text)
	{
		// Any unassigned serialized reference is skipped, so calls do nothing.
		if (DialogUILabel != null)
		{
			DialogUILabel.text = text;
		}
	}

	public void SetContainerPos(Vector3 pos)
	{
		if (Container != null)
		{
			Container.position = pos;
		}
	}

	public void HideDialog()
	{
		// Deactivating also hides this object's children.
		base.gameObject.SetActive(value: false);
	}

	public void ShowDialog()
	{
		base.gameObject.SetActive(value: true);
	}

	public void PlayMouthAnim()
	{
		if (CharacterMouthSequenceSprite != null)
		{
			CharacterMouthSequenceSprite.RePlayOnce();
		}
	}
}
