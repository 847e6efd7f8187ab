using UnityEngine;
using UnityEngine.UI;
using Invert.MVP;
using ValdaRix;
using ValdaRix.Extensions;
using UniRx;

/// <summary>
/// Extends the DoubleBarrelView to provide extended behaviour.
/// </summary>
public class DoubleBarrelView : DoubleBarrelViewViewBase
{
}
