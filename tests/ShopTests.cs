using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class ShopTests : GameTest
{
    [Fact]
    public void Probe()
    {
        var root = Root<MainMenuRootViewModel>("MainMenuRoot");
        Console.WriteLine("stage " + root.Stage);
        Type("click Canvas/Main/ShopButton");
        Console.WriteLine("stage " + root.Stage);
        Type("frames 30");
        Console.WriteLine("stage " + root.Stage);
        Console.WriteLine(Game.Show("Canvas"));
    }
}
