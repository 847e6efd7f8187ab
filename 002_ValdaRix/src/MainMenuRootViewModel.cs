/*
 * Holds the main menu's state, which is the current menu stage and a between-stages flag, and
 * exposes six commands. Each command forwards to the matching method of the main menu root
 * controller and passes this view model as sender. Stage and the flag are saved and restored by
 * key through the serializer stream, and both are appended to the property list. The commands are
 * appended to the command list by name, each with its parameter type, after whatever the base
 * classes contribute.
 */
using System.Collections.Generic;
using System;
using Invert.MVVM;
using Invert.Common;

public class MainMenuRootViewModel : MainMenuRootViewModelBase
{
    public MainMenuRootViewModel(MainMenuRootControllerBase controller, bool initialize = true)
        : base(controller, initialize)
    {
    }

    public MainMenuRootViewModel() : base()
    {
    }

    /// <summary>
    /// This is the property object behind Stage, and Stage reads and writes its Value, so changing
    /// either one changes the same stored stage.
    /// </summary>
    public virtual P<MenuStages> StageProperty
    {
        get { return _StageProperty; }
    }

    public virtual MenuStages Stage
    {
        get { return _StageProperty.Value; }
        set { _StageProperty.Value = value; }
    }
    public virtual P<Boolean> IsBetweenStagesProperty
    {
        get { return _IsBetweenStagesProperty; }
    }

    public virtual Boolean IsBetweenStages
    {
        get { return _IsBetweenStagesProperty.Value; }
        set { _IsBetweenStagesProperty.Value = value; }
    }
    public virtual CommandWithSender<MainMenuRootViewModel> Quit { get { return _Quit; } set { _Quit = value; } }
    public virtual CommandWithSender<MainMenuRootViewModel> StartLevel { get { return _StartLevel; } set { _StartLevel = value; } }
    public virtual CommandWithSenderAndArgument<MainMenuRootViewModel, MenuStages> ShowMenu { get { return _ShowMenu; } set { _ShowMenu = value; } }
    public virtual CommandWithSender<MainMenuRootViewModel> GetThePartyStarted { get { return _GetThePartyStarted; } set { _GetThePartyStarted = value; } }
    public virtual CommandWithSenderAndArgument<MainMenuRootViewModel, Int32> CustomizePlayerShip { get { return _CustomizePlayerShip; } set { _CustomizePlayerShip = value; } }
    public virtual CommandWithSender<MainMenuRootViewModel> Init { get { return _Init; } set { _Init = value; } }

    protected override void WireCommands(Controller controller)
    {
        // The controller passed in must be a MainMenuRootControllerBase. With any other type the
        // cast yields null, and building the first command throws when it reads c.Quit.
        var c = controller as MainMenuRootControllerBase;
        Quit = new CommandWithSender<MainMenuRootViewModel>(this, c.Quit);
        StartLevel = new CommandWithSender<MainMenuRootViewModel>(this, c.StartLevel);
        ShowMenu = new CommandWithSenderAndArgument<MainMenuRootViewModel, MenuStages>(this, c.ShowMenu);
        GetThePartyStarted = new CommandWithSender<MainMenuRootViewModel>(this, c.GetThePartyStarted);
        CustomizePlayerShip = new CommandWithSenderAndArgument<MainMenuRootViewModel, Int32>(this, c.CustomizePlayerShip);
        Init = new CommandWithSender<MainMenuRootViewModel>(this, c.Init);
    }

    public override void Write(ISerializerStream stream)
    {
        base.Write(stream);

        // The enum is stored as its integer value, and Read casts the same integer back.
        // Reordering or renumbering the MenuStages members therefore changes which stage saved
        // data maps to.
        stream.SerializeInt("Stage", (int)Stage);
        stream.SerializeBool("IsBetweenStages", IsBetweenStages);
    }

    public override void Read(ISerializerStream stream)
    {
        base.Read(stream);

        // The key must match the one used in Write. An integer with no matching MenuStages member
        // is still cast and becomes Stage unchecked.
        Stage = (MenuStages)stream.DeserializeInt("Stage");
        IsBetweenStages = stream.DeserializeBool("IsBetweenStages");
    }

    public override void Unbind()
    {
        base.Unbind();
    }

    protected override void FillProperties(List<ViewModelPropertyInfo> list)
    {
        base.FillProperties(list);
        // Both properties are appended after the base class's entries. Their flag arguments differ
        // only in the fourth position, which is true for Stage.
        list.Add(new ViewModelPropertyInfo(_StageProperty, false, false, true, false));
        list.Add(new ViewModelPropertyInfo(_IsBetweenStagesProperty, false, false, false, false));
    }

    protected override void FillCommands(List<ViewModelCommandInfo> list)
    {
        base.FillCommands(list);
            list.Add(new ViewModelCommandInfo("Quit", Quit) { ParameterType = typeof(void) });
            list.Add(new ViewModelCommandInfo("StartLevel", StartLevel) { ParameterType = typeof(void) });
            // Only ShowMenu and CustomizePlayerShip declare an argument type, matching their
            // command's generic argument. The other four are sender-only and use typeof(void).
            list.Add(new ViewModelCommandInfo("ShowMenu", ShowMenu) { ParameterType = typeof(MenuStages) });
            list.Add(new ViewModelCommandInfo("GetThePartyStarted", GetThePartyStarted) { ParameterType = typeof(void) });
            list.Add(new ViewModelCommandInfo("CustomizePlayerShip", CustomizePlayerShip) { ParameterType = typeof(Int32) });
            list.Add(new ViewModelCommandInfo("Init", Init) { ParameterType = typeof(void) });
    }


}
