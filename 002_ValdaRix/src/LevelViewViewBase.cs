/*
 * Level view that requests its model from LevelController and forwards the level's integer
 * LevelNumber to an overridable handler.
 */
using UnityEngine;

public class LevelViewViewBase : LevelViewBase
{
	[HideInInspector]
	[UFToggleGroup("LevelNumber")]
	[UFRequireInstanceMethod("LevelNumberChanged")]
	public bool _BindLevelNumber = true;

	public override ViewModel CreateModel()
	{
		return RequestViewModel(GameManager.Container.Resolve<LevelController>());
	}

	public virtual void LevelNumberChanged(int value)
	{
	}

	public override void Bind()
	{
		base.Bind();
		if (_BindLevelNumber)
		{
			// Wired only while _BindLevelNumber stays true.
			ViewBindings.BindProperty<int>(this, Level._LevelNumberProperty, LevelNumberChanged, true);
		}
	}
}
