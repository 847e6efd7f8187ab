/*
 * Holds a player's number as an observable property, a color looked up once and cached, and a
 * reference to a parent game root. Write and Read store the number under the key "PlayerNumber",
 * and FillProperties adds it to the property list; the other overrides only call the base.
 */
using UnityEngine;
using System.Collections.Generic;


public class PlayerViewModel : PlayerViewModelBase
{
    private GameRootViewModel _ParentGameRoot;
    /// <summary>
    /// Color.clear means "not looked up yet".
    /// </summary>
    private Color color = Color.clear;
    public PlayerViewModel(PlayerControllerBase controller, bool initialize = true) : base(controller, initialize)
    {

    }

    public PlayerViewModel()
    {

    }

    public Color PlayerColor
    {
        get
        {
            // If the lookup itself returns Color.clear, nothing is cached and the lookup runs
            // again on every access.
            if (color == Color.clear)
            {
                // The color depends on PlayerNumber at first access; changing the number later
                // does not refresh it.
                color = ThisObvador.Instance.GetPlayerColor(PlayerNumber);
            }
            return color;
        }
    }

    public virtual P<int> PlayerNumberProperty
    {
        get { return _PlayerNumberProperty; }
    }

    public virtual int PlayerNumber
    {
        get { return _PlayerNumberProperty.Value; }
        set { _PlayerNumberProperty.Value = value; }
    }

    public virtual GameRootViewModel ParentGameRoot
    {
        get { return _ParentGameRoot; }
        set { _ParentGameRoot = value; }
    }

    protected override void WireCommands(Controller controller)
    {
        base.WireCommands(controller);
    }

    public override void Write(ISerializerStream stream)
    {
        base.Write(stream);

        stream.SerializeInt("PlayerNumber", PlayerNumber);
    }

    public override void Read(ISerializerStream stream)
    {
        base.Read(stream);

        // The key must match the one used in Write.
        PlayerNumber = stream.DeserializeInt("PlayerNumber");
    }

    public override void Unbind()
    {
        base.Unbind();
    }

    protected override void FillProperties(List<ViewModelPropertyInfo> list)
    {
        base.FillProperties(list);

        list.Add(new ViewModelPropertyInfo(_PlayerNumberProperty, false, false, false, false));
    }

    protected override void FillCommands(List<ViewModelCommandInfo> list)
    {
        base.FillCommands(list);
    }
}
