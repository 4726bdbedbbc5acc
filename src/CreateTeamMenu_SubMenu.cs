/*
 * Abstract base for create-team sub-menus, giving them one shared init, enable, activation,
 * validity and input-mode interface.
 */
using UnityEngine;

public abstract class CreateTeamMenu_SubMenu : MonoBehaviour
{
	protected CreateTeamMenu createTeamMenu;

	public abstract void Init (CreateTeamMenu createTeamMenu);

	public virtual void SetMenuEnabled (bool isEnabled)
	{
	}

	public abstract void SetSubMenuActive (bool isActive);

	public abstract bool IsDataValid { get; }

	public abstract void OnInputMethodChange (InputMode inputMethod);
}
