/*
 * Controller for ships, with an empty initializer and no behaviour of its own.
 */
using UnityEngine;
using Invert.Core;
using Invert.Core.GraphDesigner;
using Invert.Data;
using Invert.IOC;
using Invert.MVVM;
using Invert.StateMachine;
using ObservableExt;

public class ShipController : ShipControllerBase 
{

    public ShipController()
    {

    }

    public override void InitializeShip(ShipViewModel ship)
    {

    }
}
