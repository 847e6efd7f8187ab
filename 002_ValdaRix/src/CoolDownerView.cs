using UnityEngine.Advertisements;
using UnityEngine.UI;
using Invert.MVP;
using ValdaRix;
using ValdaRix.Extensions;
using UniRx;
using UnityEngine;
using Invert.StateMachine;
using SmartLocalization;

/// <summary>
/// Extends the CoolDownerView to provide extended behaviour.
/// </summary>
public class CoolDownerView : CoolDownerViewViewBase
{
}
