/*
 * Mirrors the root's Levels collection as child views built by CreateLevelsView and reacts to the
 * InitLevels command. The add and remove hooks let subclasses respond.
 */
using UnityEngine;

public class LevelsRootViewViewBase : LevelsRootViewBase
{
	/// <summary>
	/// Passed with _LevelsContainer to the collection binding in Bind.
	/// </summary>
	[HideInInspector]
	[UFGroup("Levels")]
	public bool _LevelsSceneFirst;

	[UFGroup("Levels")]
	[HideInInspector]
	public Transform _LevelsContainer;

	[UFToggleGroup("Levels")]
	[HideInInspector]
	public bool _BindLevels = true;

	[HideInInspector]
	[UFToggleGroup("InitLevels")]
	public bool _BindInitLevels = true;

	public override ViewModel CreateModel()
	{
		return RequestViewModel(GameManager.Container.Resolve<LevelsRootController>());
	}

	public virtual ViewBase CreateLevelsView(LevelViewModel item)
	{
		return InstantiateView(item);
	}

	public virtual void LevelsAdded(ViewBase item)
	{
	}

	public virtual void LevelsRemoved(ViewBase item)
	{
	}

	public virtual void InitLevelsExecuted()
	{
	}

	public override void Bind()
	{
		base.Bind();
		if (_BindLevels)
		{
			// The factory uses an 'as' cast, so an item that is not a LevelViewModel reaches
			// InstantiateView as null.
			ViewBindings.BindToViewCollection<LevelViewModel>(this, LevelsRoot._LevelsProperty,
				viewModel => CreateLevelsView(viewModel as LevelViewModel),
				LevelsAdded, LevelsRemoved, _LevelsContainer, _LevelsSceneFirst);
		}
		if (_BindInitLevels)
		{
			ViewBindings.BindCommandExecuted(this, LevelsRoot.InitLevels, InitLevelsExecuted);
		}
	}
}
