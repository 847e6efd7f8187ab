/*
 * Static extension helpers. Most spawn pooled effects at a position (pop-up labels, shock waves,
 * sparks, explosions, debris) through ObjectPooler's async call, and some also play a sound.
 * Others handle tag and collision checks, recursive layer assignment and pooled view creation. The
 * view path finds or adds a ViewBase, enables it, then returns or hands on InitializeView's
 * result. Two static fields remember the most recent label and shock wave, so later calls can
 * merge into them instead of spawning more. Those fields are only set inside the pool callbacks.
 */
using System;
using UnityEngine;

public static class Extensions {
    /// <summary>
    /// Separates a label's base text from its repeat count.
    /// </summary>
    private const string LABEL_COUNT = " X ";
    /// <summary>
    /// The last pop-up label spawned, shared by every PopLabel call.
    /// </summary>
    private static TextMesh existingPop;
    private static GameObject existingShock;

    // ~~~~~~~~~~~~~~~~~~~~~~~~~ Labels ~~~~~~~~~~~~~~~~~~~~~~~~~ //
    public static void PopLabel(this Vector3 position, string text) {
        // in case there's an existing pop up label already that's within the position and should be overwritten or counted
        if (existingPop && existingPop.gameObject && existingPop.gameObject.activeSelf && (existingPop.transform.position == position || existingPop.text == text || existingPop.text.StartsWith(text + LABEL_COUNT))) {
            // Reuse needs the last label to be active and either at the same position or showing
            // the same base text. Same text bumps the count, while different text at the same
            // position replaces it.
            if (existingPop.text == text || existingPop.text.StartsWith(text + LABEL_COUNT)) {
                // Strips the leading base text and separator to leave the count: "Coin X 3" gives
                // "3" and becomes "Coin X 4"; a bare "Coin" gives "Coin X 2". If the rest doesn't
                // parse, countValue becomes 0.
                var count = existingPop.text.Substring(text.Length).Replace(LABEL_COUNT, string.Empty);
                var countValue = 1;
                if (!string.IsNullOrEmpty(count)) {
                    int.TryParse(count, out countValue);
                }
                existingPop.text = text + LABEL_COUNT + (countValue + 1);
            }
            else {
                // Overwriting with new text drops any count the old label showed.
                existingPop.text = text;
            }
        }
        else {
#pragma warning disable CS0618 // Type or member is obsolete
            // The label is remembered only once the pool delivers it, so the next call can merge
            // into it.
            ObjectPooler.Instance.InstantiateOrGetPooledObjectAsync("PopUpLabel", (label) => {
                var labelText = label.GetComponent<TextMesh>();
                labelText.text = text;
                existingPop = labelText;
            }, position);
#pragma warning restore CS0618 // Type or member is obsolete
        }
    }

    public static void CreateShockWaveHere(this Vector3 position) {
        // in case there's an existing shock wave already at the position, don't create another one
        if (!existingShock || !existingShock.gameObject || !existingShock.gameObject.activeSelf || existingShock.transform.position != position) {
#pragma warning disable CS0618 // Type or member is obsolete
            // A new shock wave spawns unless an active one sits at this position under Unity's
            // approximate Vector3 equality.
            ObjectPooler.Instance.InstantiateOrGetPooledObjectAsync("CurrencyShockwave", (shock) => {
                existingShock = shock;
            }, position);
#pragma warning restore CS0618 // Type or member is obsolete
        }
    }

    public static void CreateSparksHere(this Vector3 position) {
        // The position is a struct copy, so the caller's vector keeps its own z.
        position.z = -1.5f;
#pragma warning disable CS0618 // Type or member is obsolete
        ObjectPooler.Instance.InstantiateOrGetPooledObjectAsync("Sparks", null, position);
#pragma warning restore CS0618 // Type or member is obsolete
        // The sound starts at call time, independent of when the pooled object arrives.
        AudioPlayer.Instance.PlaySound(AudioPlayer.Instance.Sparks, true);
    }

    public static void CreateExplosionHere(this Vector3 position, float scale = 1) {
#pragma warning disable CS0618 // Type or member is obsolete
        ObjectPooler.Instance.InstantiateOrGetPooledObjectAsync("Explosion", (o) => {
            // Scale sets startSize on the first ParticleSystem found on the object or its
            // children, with 1 as the default.
            o.GetComponentInChildren<ParticleSystem>().startSize = scale;
        }, position);
#pragma warning restore CS0618 // Type or member is obsolete
        AudioPlayer.Instance.PlaySound(AudioPlayer.Instance.Explosion, true);
    }

    public static void CreateDebreeHere(this Vector3 position) {
#pragma warning disable CS0618 // Type or member is obsolete
        ObjectPooler.Instance.InstantiateOrGetPooledObjectAsync("Debree", null, position);
#pragma warning restore CS0618 // Type or member is obsolete
    }

    // ~~~~~~~~~~~~~~~~~~~~~~~~~ Collision ~~~~~~~~~~~~~~~~~~~~~~~~~ //
    public static bool HasTag(this Component component, GameTag tag) {
        // Compares the component's tag with the string held by the GameTag.
        return component.CompareTag(tag.Value);
    }

    public static Vector3 GetContactPoint(this Collision collision) {
        // Returns the other object's transform position, not a point taken from the collision's
        // contacts.
        return collision.transform.position;
    }

    public static Transform GetMainCollisionObject(this Collision collision) {
        return collision.transform;
    }

    public static bool IsHittingOwnParent(this Collision collision, TargeterView parent) {
        // A null or destroyed parent gives false.
        return parent && parent.ThisTransform == collision.GetMainCollisionObject();
    }

    public static bool IsHittingOwnParent(this Collider collider, TargeterView parent) {
        return parent && parent.ThisTransform == collider.transform;
    }

    // ~~~~~~~~~~~~~~~~~~~~~~~~~ Layers ~~~~~~~~~~~~~~~~~~~~~~~~~ //
    public static void SetGameObjectLayerRecursive(this GameObject gobject, int layer) {
        // Sets the layer on this object, then recurses depth-first so every descendant gets it
        // too.
        gobject.layer = layer;
        var gobjectTransform = gobject.transform;

        for (int i = 0; i < gobject.transform.childCount; i++) {
            SetGameObjectLayerRecursive(gobjectTransform.GetChild(i).gameObject, layer);
        }
    }

    public static void SetGameObjectLayerRecursive(this GameObject gobject, string layerName) {
        SetGameObjectLayerRecursive(gobject, LayerMask.NameToLayer(layerName));
    }

    // ~~~~~~~~~~~~~~~~~~~~~~~~~ ViewExtensions ~~~~~~~~~~~~~~~~~~~~~~~~~ //
    public static ViewBase InstantiateViewOrGetFromPool(this Transform parent, ViewModel model, Vector3 position = default(Vector3), Quaternion rotation = default(Quaternion)) {
        // The prefab name comes from the model's type name, so "PlayerViewModel" loads the
        // "Player" pooled object.
        return parent.InstantiateViewOrGetFromPool(model.GetType().Name.Replace("ViewModel", string.Empty), model, position, rotation);
    }

    public static ViewBase InstantiateViewOrGetFromPool(this Transform parent, string viewName, ViewModel model, Vector3 position = default (Vector3), Quaternion rotation = default(Quaternion)) {

        var viewObject = ObjectPooler.Instance.InstantiateOrGetPooledObject(viewName, position, rotation);
        var view = viewObject.GetComponent<ViewBase>();
        if (!view) {
            // the component is expected to exist in the prefab; add it if it's missing
            view = viewObject.AddComponent(Type.GetType(model.GetType().Name.Replace("ViewModel", "View"))) as ViewBase;
        }

        view.enabled = true; // must be done after having a component
        // The result is whatever InitializeView returns for this object, not necessarily the local
        // view.
        return parent.InitializeView(viewName, model, viewObject);
    }

    public static void InstantiateViewOrGetFromPoolAsync(this Transform parent, ViewModel model, Action<ViewBase> onPooledObject, Vector3 position = default(Vector3), Quaternion rotation = default(Quaternion)) {
        // Same name derivation as the synchronous overload, delivered through a callback.
        parent.InstantiateViewOrGetFromPoolAsync(model.GetType().Name.Replace("ViewModel", string.Empty), model, onPooledObject, position, rotation);
    }

    public static void InstantiateViewOrGetFromPoolAsync(this Transform parent, string viewName, ViewModel model, Action<ViewBase> onPooledObject, Vector3 position = default(Vector3), Quaternion rotation = default(Quaternion)) {
        ObjectPooler.Instance.InstantiateOrGetPooledObjectAsync(viewName, (viewObject) => {
            var view = viewObject.GetComponent<ViewBase>();
            if (!view) {
                // the component is expected to exist in the prefab; add it if it's missing
                view = viewObject.AddComponent(Type.GetType(model.GetType().Name.Replace("ViewModel", "View"))) as ViewBase;
            }

            view.enabled = true; // must be done after having a component
            // The callback receives InitializeView's result, and a null callback is allowed.
            view = parent.InitializeView(viewName, model, viewObject);
            if (onPooledObject != null) {
                onPooledObject(view);
            }
        }, position, rotation);
    }
}
