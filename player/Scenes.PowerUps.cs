// The scene table's power-ups and crystals: the prefabs' parts the game's code does not add, and their hide clip.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// The power-up prefabs (their view is not named after their model, and the view's own sphere
    /// is its pick-up trigger) and the crystal (a trigger too); built once a run. Their hide clip.
    /// </summary>
    private static void PowerUps()
    {
        T Prefab<T>(string name) where T : Component
        {
            var prefab = Resources.Load<GameObject>(name);
            return prefab.GetComponents<T>().Length > 0 ? null : prefab.AddComponent<T>();
        }
        void PowerUp<T>(string name) where T : PowerUpView
        {
            var view = Prefab<T>(name);
            if (!view) return;
            view.ThisTransform = view.transform;
            view.ThisCollider = view.gameObject.AddComponent<SphereCollider>();
            view.Animator = view.gameObject.AddComponent<Animator>();
        }
        PowerUp<CoolDownerView>("CoolDownerPowerUp");
        PowerUp<SpeedUpView>("SpeedUpPowerUp");
        PowerUp<SlowDownView>("SlowDownPowerUp");
        PowerUp<DoubleBarrelView>("DoubleBarrelPowerUp");
        PowerUp<ForceFieldView>("ForceFieldPowerUp");
        PowerUp<ShieldView>("ShieldPowerUp");
        PowerUp<HealthPowerUpView>("HealthPowerUp");
        PowerUp<MysteryPowerUpView>("MysteryPowerUp");

        var crystal = Prefab<CrystalView>("Crystal");
        if (crystal)
        {
            crystal.gameObject.AddComponent<SphereCollider>().isTrigger = true;
            crystal.Animator = crystal.gameObject.AddComponent<Animator>();
        }
        EngineHost.AnimatorTriggered -= HideClip;
        EngineHost.AnimatorTriggered += HideClip;
    }

    /// <summary>The power-ups' and crystals' hide clip (the only "Hide" trigger) ends in OnHideAnimationEnd.</summary>
    private static void HideClip(Animator animator, string trigger)
    {
        if (trigger == "Hide" && !animationEvents.ContainsKey((animator, trigger)))
            OnAnimation(animator, trigger, () => animator.SendMessage("OnHideAnimationEnd"));
    }
}
