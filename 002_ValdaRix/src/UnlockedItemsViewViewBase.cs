/*
 * Pause-menu view under the "GameRoot" identifier that mirrors the root's UnlockedItems collection
 * as child views built by CreateUnlockedItemsView and placed via _UnlockedItemsContainer, with
 * overridable add and remove hooks.
 */
using UnityEngine;

public class UnlockedItemsViewViewBase : PauseMenuView
{
	[UFGroup("UnlockedItems")]
	[HideInInspector]
	public bool _UnlockedItemsSceneFirst;

	[UFGroup("UnlockedItems")]
	[HideInInspector]
	public Transform _UnlockedItemsContainer;

	[HideInInspector]
	[UFToggleGroup("UnlockedItems")]
	public bool _BindUnlockedItems = true;

	public override string DefaultIdentifier
	{
		get { return "GameRoot"; }
	}

	public override ViewModel CreateModel()
	{
		return RequestViewModel(GameManager.Container.Resolve<GameRootController>());
	}

	/// <summary>
	/// The default factory instantiates a view for each item; the binding's 'as' cast hands it null
	/// for an item that is not an UnlockedItemViewModel.
	/// </summary>
	public virtual ViewBase CreateUnlockedItemsView(UnlockedItemViewModel item)
	{
		return InstantiateView(item);
	}

	public virtual void UnlockedItemsAdded(ViewBase item)
	{
	}

	public virtual void UnlockedItemsRemoved(ViewBase item)
	{
	}

	public override void Bind()
	{
		base.Bind();
		if (_BindUnlockedItems)
		{
			ViewBindings.BindToViewCollection<UnlockedItemViewModel>(this, GameRoot._UnlockedItemsProperty,
				viewModel => CreateUnlockedItemsView(viewModel as UnlockedItemViewModel),
				UnlockedItemsAdded, UnlockedItemsRemoved, _UnlockedItemsContainer, _UnlockedItemsSceneFirst);
		}
	}
}
