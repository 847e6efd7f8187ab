/*
 * Builds the level grid and scrolls it. Enabling the view runs InitLevels; once game data arrives,
 * it scrolls to the user's current level and hooks joystick selection so that selecting a level
 * scrolls to it. Scroll targets are y offsets in multiples of PageSize, kept in currLevelPage and
 * copied into nextScrollPos, which ScrollByPos eases the content toward each frame. ScrollUp and
 * ScrollDown step one page, with the sign of pageCount giving the direction. A drag stops every
 * coroutine and clears scrollCoroutine.
 */
using ValdaRix.Extensions;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UniRx;
using UnityEngine.Events;
using ValdaRix.Singletons;

public class LevelsRootView : LevelsRootViewViewBase {
	public static bool ScrollerInterupt = false;

	private RectTransform levelContainerRect;
	private GridLayoutGroup levelGrid;
	private Coroutine scrollCoroutine;
	private bool isSelectedListenerAttached;
	private bool isDragListenerAttached;
	private float currLevelPage;
	private int pageCount;

	private Vector3 nextScrollPos;

	public ScrollRect ScrollRect;

	public float AutoScrollSpeed = 10.0f;
	public int NumberOfRows = 2;
	public float ScrollThreashold = 0.001f;

	private GridLayoutGroup LevelGrid {
		get { return levelGrid ?? (levelGrid = _LevelsContainer.GetComponent<GridLayoutGroup>()); }
	}
	private RectTransform LevelContainerRect {
		get { return levelContainerRect ?? (levelContainerRect = _LevelsContainer.GetComponent<RectTransform>()); }
	}
	/// <summary>
	/// Vertical: the local y gap between the first cell and the one at index constraintCount, which
	/// needs at least constraintCount + 1 children. Horizontal: cell width plus 1.5 spacings, as a
	/// fraction of the container width. Otherwise: 0.
	/// </summary>
	private float PageSize {
		get {
			if (ScrollRect.vertical) {
				Vector3 firstItemPosition = LevelGrid.transform.GetChild(0).localPosition;
				Vector3 lastItemPosition = LevelGrid.transform.GetChild(LevelGrid.constraintCount).localPosition;

				return firstItemPosition.y - lastItemPosition.y;
			}
			if (ScrollRect.horizontal) {
				return (LevelGrid.cellSize.x + LevelGrid.spacing.x * 1.5f) / LevelContainerRect.sizeDelta.x;
			}

			return 0.0f;
		}
	}

	/// <summary>
	/// Creating level 1 is treated as a rebuild, so all current children go back to the pool before
	/// the new views are added.
	/// </summary>
	public override ViewBase CreateLevelsView(LevelViewModel item) {
		if (item.LevelNumber == 1) {
			foreach (GameObject gObj in _LevelsContainer.gameObject.GetChildrenObjets()) {
				ObjectPooler.Instance.PoolObject(gObj);
			}
		}

		return _LevelsContainer.InstantiateViewOrGetFromPool(item, Vector3.zero, Quaternion.identity) as LevelView;
	}

	public override void OnDestroy() {
		base.OnDestroy();
		// The joystick manager's selection no longer reaches a destroyed view.
		if (isSelectedListenerAttached) {
			UnitySingleton.DoWithSceneInstance<JoystickManager>(this, joyManager => joyManager.OnSelected -= OnItemSelected);
		}
	}

	private void OnItemSelected(GameObject selectedGameObject) {
		if (gameObject && gameObject.activeSelf && isActiveAndEnabled) {
			LevelView levelView = selectedGameObject.GetComponentInParent<LevelView>();
			if (levelView) {
				ScrollToLevel(levelView.Level.LevelNumber);
			}
		}
	}
	
	public override void OnEnable() {
		base.OnEnable();
		if (isActiveAndEnabled) {
			LevelsRoot.InitLevels.Execute();

			ScrollToLevelWhenReady();

			// Dragging cancels any auto-scroll so it does not fight the user. Added on the first
			// enable only, as the trigger keeps it.
			if (!isDragListenerAttached) {
				ScrollRect.AddListener(EventTriggerType.BeginDrag, _ => {
					StopAllCoroutines();
					scrollCoroutine = null;
				});
				isDragListenerAttached = true;
			}
		}
	}

	private void ScrollToLevelWhenReady() {
		if (gameObject && gameObject.activeSelf && isActiveAndEnabled && LevelsRoot.Levels.Count > 0) {
			ThisObvador.Instance.DoWhenGotGameData(this, (gameData) => {
				if (gameObject && gameObject.activeSelf && isActiveAndEnabled) {
					// The joystick listener is attached once, inside the game-data callback, and
					// is removed in OnDestroy.
					if (!isSelectedListenerAttached) {
						UnitySingleton.DoWithSceneInstance<JoystickManager>(this, (joyManager) => {
							joyManager.OnSelected += OnItemSelected;
							isSelectedListenerAttached = true;
						});
					}

					ScrollToLevel(ThisObvador.Instance.LoggedInUser.UserData.CurrentLevel);
				}
			});
		}
	}

	private void ScrollToLevel(int levelNumber) {
		this.WaitFrameAndDo(() => {
			if (gameObject && gameObject.activeSelf && isActiveAndEnabled && LevelGrid && ScrollRect) {
				// Row of the level, counted from 1: with constraintCount 4, level 10 gives 9 / 4 +
				// 1 = 3, so the target is 3 × PageSize.
				int itemPosition = (levelNumber - 1) / LevelGrid.constraintCount + 1;
				currLevelPage = itemPosition * PageSize;

				scrollCoroutine = StartCoroutine(FastScrollerCorutine());
			}
		});
	}

	private void UpdateCurrLevelPage() {
		// The direction is -1 while scrolling up (pageCount > 0) and +1 otherwise. If the
		// content's whole-page offset d lies more than a page from currLevelPage, the target
		// resyncs to d + direction × PageSize; otherwise it moves by one page. Example: PageSize
		// 200, content y 930, currLevelPage 400 gives d = 800, which is beyond 600, so ScrollUp
		// sets 600.
		currLevelPage += (CalculateDistFromCurrPos() * PageSize > currLevelPage + PageSize || CalculateDistFromCurrPos() * PageSize < currLevelPage - PageSize) ? CalculateDistFromCurrPos() * PageSize - currLevelPage + PageSize * (pageCount > 0 ? -1 : 1) : PageSize * (pageCount > 0 ? -1 : 1);
	}

	private int CalculateDistFromCurrPos() {
		return (int)(ScrollRect.content.localPosition.y / PageSize);
	}

	private IEnumerator ScrollerCorutine() {
		// pageCount is zeroed after one pass, so each run eases only once. Yielding the started
		// coroutine waits for ScrollByPos to finish.
		while (pageCount != 0) {
			if (scrollCoroutine == null) {
				yield return scrollCoroutine = StartCoroutine(ScrollByPos());
			}
			yield return new WaitForEndOfFrame();
			pageCount = 0;
		}

		scrollCoroutine = null;
		yield return null;
	}

	private IEnumerator FastScrollerCorutine() {
		yield return new WaitForEndOfFrame();

		nextScrollPos = new Vector3(ScrollRect.content.localPosition.x, currLevelPage, ScrollRect.content.localPosition.z);

		scrollCoroutine = StartCoroutine(ScrollByPos());

		yield return new WaitForEndOfFrame();

		// This is cleared one frame after starting, even while ScrollByPos may still run, so a
		// later ScrollUp or ScrollDown can start its own loop.
		scrollCoroutine = null;

		yield return null;
	}

	private IEnumerator ScrollByPos() {
		// nextScrollPos is read every frame, so a new press retargets an ease that is already
		// running. The loop stops within 5 units, or at once if currLevelPage is not strictly
		// between 0 and the container height, and then snaps to the target.
		while ((ScrollRect.content.localPosition - nextScrollPos).magnitude > 5.0f && currLevelPage > 0.0f && currLevelPage < LevelContainerRect.rect.height) {
			// Each frame covers AutoScrollSpeed × unscaled frame time of the remaining distance.
			ScrollRect.content.localPosition = Vector3.Lerp(ScrollRect.content.localPosition, nextScrollPos, Time.unscaledDeltaTime * AutoScrollSpeed);
			yield return new WaitForEndOfFrame();
		}

		ScrollRect.content.localPosition = nextScrollPos;
	}

	public void ScrollUp() {
		ScrollRect.StopMovement();

		// A press against the previous direction drops the count to 0 first, and the count is
		// capped at 2.
		pageCount = pageCount >= 0 ? pageCount : 0;

		if (pageCount < 2)
			pageCount++;

		if (currLevelPage > PageSize)
			UpdateCurrLevelPage();

		nextScrollPos = new Vector3(ScrollRect.content.localPosition.x, currLevelPage, ScrollRect.content.localPosition.z);

		if (scrollCoroutine == null)
			StartCoroutine(ScrollerCorutine());
	}

	public void ScrollDown() {
		ScrollRect.StopMovement();

		pageCount = pageCount <= 0 ? pageCount : 0;

		if (pageCount > -2)
			pageCount--;

		if (currLevelPage < LevelContainerRect.rect.height - PageSize)
			UpdateCurrLevelPage();

		nextScrollPos = new Vector3(ScrollRect.content.localPosition.x, currLevelPage, ScrollRect.content.localPosition.z);

		if (scrollCoroutine == null)
			StartCoroutine(ScrollerCorutine());
	}
}
