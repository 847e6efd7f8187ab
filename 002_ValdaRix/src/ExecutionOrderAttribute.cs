/*
 * Attribute that stores one integer order, set once by its constructor.
 */
using System;


public class ExecutionOrderAttribute : Attribute
{
    public readonly int order;

    public ExecutionOrderAttribute(int order)
    {
        this.order = order;
    }
}
