/*
 * Controller for a like item that has an empty initializer and a Select that does nothing.
 */
using UnityEngine;
using Invert.Core;
using Invert.Core.GraphDesigner;
using Invert.Data;
using Invert.IOC;
using Invert.MVVM;
using Invert.StateMachine;
using ObservableExt;

public class LikeItemController : LikeItemControllerBase 
{

    public LikeItemController()
    {

    }

    public override void InitializeLikeItem(LikeItemViewModel likeItem)
    {

    }

    /// <summary>
    /// Empty override that does not call base Select.
    /// </summary>
    public override void Select(PurchasableItemViewModel purchasableItem)
    {

    }
}
