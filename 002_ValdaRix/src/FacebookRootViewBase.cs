/*
 * Binds a view to a FacebookRootViewModel: it supplies the default identifier and the model type,
 * and exposes the bound model in typed form.
 */
using System;

[DiagramInfo("uFrameObvador")]
public abstract class FacebookRootViewBase : ViewBase
{
    public override string DefaultIdentifier
    {
        get { return "FacebookRoot"; }
    }

    public override Type ViewModelType
    {
        get { return typeof (FacebookRootViewModel); }
    }

    public FacebookRootViewModel FacebookRoot
    {
        get { return (FacebookRootViewModel) ViewModelObject; }
        set { ViewModelObject = value; }
    }
}
